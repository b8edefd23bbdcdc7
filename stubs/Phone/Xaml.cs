// Stand-in for the Silverlight XAML reader and data binding of Windows Phone 7.1.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    /// <summary>
    /// Reads a page's embedded XAML: creates its elements, names them, wires events to the page's
    /// methods, fills property elements and resources, and binds {StaticResource} and {Binding}.
    /// </summary>
    internal static class Xaml
    {
        private const string X = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static readonly Dictionary<string, Type> StockTypes = typeof(Xaml).Assembly.GetTypes()
            .Where(t => t.IsPublic).GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

        internal static XElement Read(Assembly assembly, string path)
        {
            using (var stream = assembly.GetManifestResourceStream(path) ?? throw new ArgumentException("No page at " + path))
                return XElement.Load(stream);
        }

        internal static Type ClassOf(Assembly assembly, string path)
        {
            return assembly.GetType((string)Read(assembly, path).Attribute(XName.Get("Class", X)), true);
        }

        internal static void Load(object component, Uri uri)
        {
            var path = uri.OriginalString.Substring(uri.OriginalString.IndexOf(";component/") + 11);
            Apply(component, Read(component.GetType().Assembly, path), component);
        }

        internal static object Create(XElement e, object root)
        {
            if (e.Name.LocalName == "DataTemplate")
                return new DataTemplate { Body = e.Elements().Single(), Root = root };
            // Where the Silverlight parser throws a XamlParseException for an element type it
            // cannot resolve, this one falls back as below.
            var ns = e.Name.NamespaceName;
            Type type;
            if (ns.StartsWith("clr-namespace:"))
            {
                var name = ns.Substring(14).Split(';')[0] + "." + e.Name.LocalName;
                type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
            }
            else if (!StockTypes.TryGetValue(e.Name.LocalName, out type))
            {
                // An element that no code touches loads as a plain container.
                type = typeof(Controls.StackPanel);
            }
            var o = Activator.CreateInstance(type);
            Apply(o, e, root);
            return o;
        }

        private static void Apply(object o, XElement e, object root)
        {
            foreach (var a in e.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (a.Name == XName.Get("Name", X))
                    ((FrameworkElement)o).Name = a.Value;
                // Attached properties such as Grid.Row and namespaced attributes other than x:Name
                // are dropped. So are attributes that name no event or property, where Silverlight
                // sets the former and rejects the latter.
                if (a.Name.Namespace != XNamespace.None || a.Name.LocalName.Contains('.'))
                    continue;
                var handler = o.GetType().GetEvent(a.Name.LocalName);
                var property = o.GetType().GetProperty(a.Name.LocalName);
                if (handler != null)
                {
                    var method = root.GetType().GetMethod(a.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    handler.AddEventHandler(o, Delegate.CreateDelegate(handler.EventHandlerType, root, method));
                }
                else if (property == null)
                    continue;
                else if (a.Value.StartsWith("{Binding"))
                    ((FrameworkElement)o).Bindings.Add(new Binding((FrameworkElement)o, property, a.Value, root));
                else
                    property.SetValue(o, Value(a.Value, property.PropertyType, root));
            }
            foreach (var c in e.Elements())
            {
                var dot = c.Name.LocalName.IndexOf('.');
                var property = dot < 0 ? null : o.GetType().GetProperty(c.Name.LocalName.Substring(dot + 1));
                var target = property?.GetValue(o);
                foreach (var child in dot < 0 ? new[] { c } : c.Elements())
                {
                    var value = Create(child, root);
                    if (target is ResourceDictionary)
                        ((ResourceDictionary)target)[(string)child.Attribute(XName.Get("Key", X))] = value;
                    else if (target is IList)
                        ((IList)target).Add(value);
                    else if (property != null)
                        property.SetValue(o, value);
                    else
                        ((FrameworkElement)o).Add((FrameworkElement)value);
                }
            }
        }

        internal static object Value(string text, Type type, object root)
        {
            if (text.StartsWith("{StaticResource"))
            {
                var key = text.Substring(15).Trim(' ', '}');
                var page = root as FrameworkElement;
                // Only the root's and the application's resources are searched, not those of the
                // elements in between as in Silverlight.
                return page != null && page.Resources.ContainsKey(key) ? page.Resources[key] : Application.Current.Resources[key];
            }
            if (type == typeof(string) || type == typeof(object))
                return text;
            type = Nullable.GetUnderlyingType(type) ?? type;
            // Only enums and convertible primitives parse here; Silverlight's type converters for
            // values such as brushes or thicknesses are absent.
            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// {Binding Path, Mode=TwoWay, Converter=..., StringFormat=...} from a property of the
    /// element's DataContext to a property of the element; follows property change notices.
    /// </summary>
    internal class Binding
    {
        internal readonly PropertyInfo Property;
        private readonly FrameworkElement _target;
        private readonly string[] _path = new string[0];
        private readonly bool _twoWay;
        private readonly IValueConverter _converter;
        private readonly string _format;
        private readonly List<INotifyPropertyChanged> _sources = new List<INotifyPropertyChanged>();
        private bool _updating;

        public Binding(FrameworkElement target, PropertyInfo property, string markup, object root)
        {
            _target = target;
            Property = property;
            foreach (var part in markup.Substring(8, markup.Length - 9).Split(',').Select(p => p.Trim()).Where(p => p != ""))
            {
                var pair = part.Split('=', 2);
                // Keys other than Path, Mode, Converter and StringFormat, such as
                // ConverterParameter, ElementName or FallbackValue, are ignored, and Mode OneTime
                // behaves as OneWay.
                if (pair.Length == 1 || pair[0] == "Path")
                    _path = pair[pair.Length - 1].Split('.');
                else if (pair[0] == "Mode")
                    _twoWay = pair[1] == "TwoWay";
                else if (pair[0] == "Converter")
                    _converter = (IValueConverter)Xaml.Value(pair[1], typeof(object), root);
                else if (pair[0] == "StringFormat")
                    _format = pair[1].Trim('\'');
            }
            Refresh();
        }

        internal void Refresh()
        {
            foreach (var source in _sources)
                source.PropertyChanged -= SourceChanged;
            _sources.Clear();
            var value = _target.DataContext;
            foreach (var name in _path)
            {
                if (value == null)
                    return;
                if (value is INotifyPropertyChanged)
                {
                    ((INotifyPropertyChanged)value).PropertyChanged += SourceChanged;
                    _sources.Add((INotifyPropertyChanged)value);
                }
                // A path segment that names no property throws here, where a Silverlight binding
                // fails silently and leaves the target unset.
                value = value.GetType().GetProperty(name).GetValue(value);
            }
            if (_converter != null)
                value = _converter.Convert(value, Property.PropertyType, null, CultureInfo.CurrentCulture);
            if (_format != null)
                value = string.Format(CultureInfo.CurrentCulture, _format, value);
            if (Property.PropertyType == typeof(string) && value != null)
                value = value.ToString();
            _updating = true;
            Property.SetValue(_target, value);
            _updating = false;
        }

        /// <summary>A two-way binding writes the element's new value back to its source.</summary>
        internal void Push()
        {
            if (!_twoWay || _updating || _path.Length == 0)
                return;
            var source = _target.DataContext;
            foreach (var name in _path.Take(_path.Length - 1))
                source = source.GetType().GetProperty(name).GetValue(source);
            var value = Property.GetValue(_target);
            if (_converter != null)
                value = _converter.ConvertBack(value, Property.PropertyType, null, CultureInfo.CurrentCulture);
            source.GetType().GetProperty(_path.Last()).SetValue(source, value);
        }

        private void SourceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || _path.Contains(e.PropertyName))
                Refresh();
        }
    }
}
