// Stand-in for the Silverlight controls, input, media, data and navigation types of Windows Phone 7.1: the members the app and its XAML use.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace System.Windows.Controls
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public IList AddedItems { get; internal set; }
    }

    public class StackPanel : FrameworkElement { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public Media.Brush Foreground { get; set; }
    }

    public class Image : FrameworkElement
    {
        public object Source { get; set; }
    }

    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;
    }

    public class TextBox : Control
    {
        private string _text = "";

        public string Text
        {
            get { return _text; }
            set { _text = value; Changed("Text"); }
        }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        internal virtual void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Button : ButtonBase { }

    public class HyperlinkButton : ButtonBase { }

    /// <summary>
    /// Tapping a CheckBox or other ToggleButton in this stub only raises Click and leaves IsChecked
    /// unchanged, unlike Silverlight, where a click toggles it.
    /// </summary>
    public class ToggleButton : ButtonBase
    {
        private bool? _isChecked = false;

        public bool? IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; Changed("IsChecked"); }
        }
    }

    public class CheckBox : ToggleButton { }

    /// <summary>A radio button; the buttons of one parent panel are one group.</summary>
    public class RadioButton : ToggleButton
    {
        /// <summary>
        /// Unlike Silverlight, this override does not call the base, so a radio button's Click
        /// event never fires. It only checks this button and unchecks the others in its parent.
        /// </summary>
        internal override void OnClick()
        {
            IsChecked = true;
            foreach (var other in Parent.Children.OfType<RadioButton>().Where(r => r != this))
                other.IsChecked = false;
        }
    }

    /// <summary>Shows one element made from ItemTemplate for each item of ItemsSource, kept in step with the collection.</summary>
    public class ItemsControl : Control
    {
        private IEnumerable _itemsSource;

        public DataTemplate ItemTemplate { get; set; }

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                if (_itemsSource is INotifyCollectionChanged)
                    ((INotifyCollectionChanged)_itemsSource).CollectionChanged -= ItemsChanged;
                _itemsSource = value;
                if (value is INotifyCollectionChanged)
                    ((INotifyCollectionChanged)value).CollectionChanged += ItemsChanged;
                ItemsChanged(null, null);
            }
        }

        private void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Children.Clear();
            // Without an ItemTemplate this stub throws, unlike Silverlight, which shows each
            // item's ToString.
            foreach (var item in _itemsSource ?? new object[0])
                Add(ItemTemplate.LoadContent(item));
        }
    }

    public class ListBox : ItemsControl
    {
        /// <summary>
        /// Setting SelectedItem directly raises no SelectionChanged here, unlike Silverlight; only
        /// Select raises it.
        /// </summary>
        public object SelectedItem { get; set; }
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// This raises SelectionChanged even when the item is already selected, and gives no
        /// RemovedItems, unlike Silverlight.
        /// </summary>
        internal void Select(object item)
        {
            SelectedItem = item;
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs { AddedItems = new List<object> { item } });
        }
    }

    public class UserControl : Control { }

    public class Page : UserControl
    {
        public Navigation.NavigationService NavigationService { get; internal set; }
        public Navigation.NavigationContext NavigationContext { get; internal set; }
    }

    public class Frame : ContentControl { }
}

namespace System.Windows.Navigation
{
    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);
    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    public class NavigationEventArgs : EventArgs
    {
        public Uri Uri { get; internal set; }
    }

    public class NavigatingCancelEventArgs : EventArgs { }

    public class NavigationFailedEventArgs : EventArgs
    {
        public Uri Uri { get; internal set; }
        public Exception Exception { get; internal set; }
    }

    public sealed class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; internal set; }
    }

    public sealed class NavigationService
    {
        internal PhoneApplicationFrame Frame;

        public bool Navigate(Uri source)
        {
            return Frame.Navigate(source);
        }

        public void GoBack()
        {
            Frame.GoBack();
        }
    }
}

namespace System.Windows.Input
{
    public enum Key { Enter }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; internal set; }
    }
}

namespace System.Windows.Media
{
    public class Brush { }

    public class SolidColorBrush : Brush
    {
        public string Color { get; set; }
    }
}

namespace System.Windows.Media.Imaging
{
    /// <summary>A picture by address; the stand-in keeps the address and downloads nothing.</summary>
    public class BitmapImage
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
