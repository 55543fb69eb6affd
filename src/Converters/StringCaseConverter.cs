using System;
using System.Globalization;
using Xamarin.Forms;

namespace CyreDor.Converters
{
    /// <summary>
    /// The parameter "u" upper-cases the text; any other leaves it as it is.
    /// </summary>
    public class StringCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            return text != null && "u".Equals(parameter) ? text.ToUpper(culture) : text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
