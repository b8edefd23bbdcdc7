// Stand-in for the Silverlight runtime of Windows Phone 7.1 (System.Windows): the members the app and its XAML use.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Resources;
using System.Windows.Threading;
using PhoneEmulator;

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs { }

    public class DependencyPropertyChangedEventArgs
    {
        public object OldValue { get; internal set; }
        public object NewValue { get; internal set; }
    }

    public class PropertyMetadata
    {
        internal readonly object DefaultValue;
        internal readonly PropertyChangedCallback Callback;

        public PropertyMetadata(object defaultValue, PropertyChangedCallback callback = null)
        {
            DefaultValue = defaultValue;
            Callback = callback;
        }
    }

    public class DependencyProperty
    {
        internal PropertyMetadata Metadata;

        /// <summary>
        /// The name, property type and owner type are ignored and only the metadata is kept, so no
        /// type check or name lookup happens as in Silverlight.
        /// </summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata metadata)
        {
            return new DependencyProperty { Metadata = metadata };
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        public Dispatcher Dispatcher { get { return Dispatcher.Instance; } }

        public object GetValue(DependencyProperty property)
        {
            object value;
            return _values.TryGetValue(property, out value) ? value : property.Metadata.DefaultValue;
        }

        /// <summary>
        /// The change callback runs on every set, even when the value is unchanged, whereas
        /// Silverlight calls it only when the effective value changes.
        /// </summary>
        public void SetValue(DependencyProperty property, object value)
        {
            var old = GetValue(property);
            _values[property] = value;
            if (property.Metadata.Callback != null)
                property.Metadata.Callback(this, new DependencyPropertyChangedEventArgs { OldValue = old, NewValue = value });
        }
    }

    /// <summary>An element of the tree: its children, name, inherited DataContext and bindings.</summary>
    public class FrameworkElement : DependencyObject
    {
        private object _dataContext;
        private bool _hasDataContext;
        internal readonly List<FrameworkElement> Children = new List<FrameworkElement>();
        internal readonly List<Binding> Bindings = new List<Binding>();

        public string Name { get; set; }
        public object Tag { get; set; }
        public FrameworkElement Parent { get; private set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        public event RoutedEventHandler Loaded;
        public event EventHandler LayoutUpdated;
        public event Input.KeyEventHandler KeyDown;

        public object DataContext
        {
            get { return _hasDataContext ? _dataContext : Parent?.DataContext; }
            set
            {
                _dataContext = value;
                _hasDataContext = true;
                Refresh();
            }
        }

        public object FindName(string name)
        {
            return Descendants().FirstOrDefault(e => e.Name == name);
        }

        internal IEnumerable<FrameworkElement> Descendants()
        {
            return Children.SelectMany(c => new[] { c }.Concat(c.Descendants()));
        }

        internal void Add(FrameworkElement child)
        {
            child.Parent = this;
            Children.Add(child);
            child.Refresh();
        }

        internal void Refresh()
        {
            foreach (var binding in Bindings.ToList())
                binding.Refresh();
            foreach (var child in Children.Where(c => !c._hasDataContext).ToList())
                child.Refresh();
        }

        internal void Changed(string property)
        {
            foreach (var binding in Bindings.Where(b => b.Property.Name == property))
                binding.Push();
        }

        internal void RaiseLoaded() { Loaded?.Invoke(this, new RoutedEventArgs()); }
        internal void RaiseLayoutUpdated() { LayoutUpdated?.Invoke(this, EventArgs.Empty); }
        internal void RaiseKeyDown(Input.KeyEventArgs e) { KeyDown?.Invoke(this, e); }
    }

    public class ResourceDictionary : Dictionary<object, object> { }

    public class DataTemplate
    {
        internal System.Xml.Linq.XElement Body;
        internal object Root;

        internal FrameworkElement LoadContent(object item)
        {
            var element = (FrameworkElement)Xaml.Create(Body, Root);
            element.DataContext = item;
            return element;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; internal set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public FrameworkElement RootVisual { get; set; }
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Xaml.Load(component, resourceLocator);
        }

        /// <summary>Opens a content file that ships beside the app's assembly.</summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            // Reads a file next to the assembly and throws if it is missing, while the phone reads
            // from the app package and returns null.
            var folder = Path.GetDirectoryName(Current.GetType().Assembly.Location);
            return new StreamResourceInfo { Stream = File.OpenRead(Path.Combine(folder, uriResource.OriginalString)) };
        }

        internal void RaiseUnhandledException(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
            UnhandledException?.Invoke(this, args);
            if (!args.Handled)
                throw exception;
        }
    }

    public enum MessageBoxButton { OK }

    public enum MessageBoxResult { OK }

    public static class MessageBox
    {
        /// <summary>
        /// Prints the message and returns OK at once; the phone shows a dialog and blocks until it
        /// is dismissed.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Emulator.Print("message: " + caption + ": " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public Stream Stream { get; internal set; }
    }
}

namespace System.Windows.Threading
{
    using System.Collections.Concurrent;
    using System.Threading;

    /// <summary>
    /// The UI thread's queue. It is also the SynchronizationContext that brings WebClient answers
    /// back, and it counts the requests still pending.
    /// </summary>
    public class Dispatcher : SynchronizationContext
    {
        internal static readonly Dispatcher Instance = new Dispatcher();
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private int _pending;

        public void BeginInvoke(Action a)
        {
            _queue.Add(a);
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            _queue.Add(() => d(state));
        }

        public override void OperationStarted() { Interlocked.Increment(ref _pending); }

        public override void OperationCompleted() { Interlocked.Decrement(ref _pending); }

        /// <summary>Runs queued work until the queue is empty and no request is pending.</summary>
        internal void Pump()
        {
            Action action;
            while (_queue.TryTake(out action, _pending > 0 ? 15000 : 0))
                Run(action);
        }

        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Application.Current.RaiseUnhandledException(e is Reflection.TargetInvocationException ? e.InnerException : e);
            }
        }
    }
}
