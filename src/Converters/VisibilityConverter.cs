using System;
using System.Globalization;
using Xamarin.Forms;

namespace CyreDor.Converters
{
    /// <summary>
    /// A bool gives its inverse; any other value is visible when its text is not empty.
    /// </summary>
    public class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool visible)
            {
                return !visible;
            }

            return !string.IsNullOrEmpty(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
