using System;
using System.Globalization;
using Xamarin.Forms;

namespace CyreDor.Converters
{
    /// <summary>
    /// A search result's text without the parentheses the API puts around details.
    /// </summary>
    public class SearchFormatedTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as string)?.Replace("(", "").Replace(")", "");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
