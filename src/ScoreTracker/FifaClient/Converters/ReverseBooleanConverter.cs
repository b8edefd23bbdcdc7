/*
 * Binding converter that negates a bool in both directions, so a two-way binding writes the
 * inverse back to its source; the value must be a bool, as the cast rejects anything else.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ScoreTracker.FifaClient.Converters
{
    public class ReverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool) value)
                return false;

            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool)value)
                return false;

            return true;
        }
    }
}
