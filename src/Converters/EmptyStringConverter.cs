/*
 * Turns any bound value into its text for display and substitutes a dash when there is nothing to
 * show; conversion works one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CyreDor.Converters
{
    /// <summary>
    /// Shows a dash for a missing or blank value.
    /// </summary>
    public class EmptyStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value?.ToString();
            // Whitespace counts as blank, so "  " shows "-", while 0 shows "0" because only the
            // text is tested.
            return string.IsNullOrWhiteSpace(text) ? "-" : text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
