/*
 * One-way binding converter that maps a result code to a brush from the application resources: "W"
 * gives GreenBrush, "D" gives SemiDarkBrush, and anything else gives RedBrush.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows;

namespace ScoreTracker.FifaClient.Converters
{
    public class ResultToColorConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Matching uses the value's text and is case-sensitive, so "w" gets red; a null value
            // cannot be converted.
            switch (value.ToString())
            {
                case "W":
                    return Application.Current.Resources["GreenBrush"];
                case "D":
                    return Application.Current.Resources["SemiDarkBrush"];
                default:
                    return Application.Current.Resources["RedBrush"];
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
