/*
 * Maps a search result's resource kind to an image source name for its row; conversion is one way
 * only, since converting back throws.
 */
using System;
using System.Globalization;
using CyreDor.Models.Enums;
using Xamarin.Forms;

namespace CyreDor.Converters
{
    /// <summary>
    /// The icon of a search result, by its kind of resource.
    /// </summary>
    public class ListingTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The boxed enum is matched directly. A value of any other type, or null, falls to
            // default and yields null, so no image name is given.
            switch (value)
            {
                case TypeOfResource.listings:
                    return "search_listing";
                case TypeOfResource.regions:
                    return "search_region";
                case TypeOfResource.cities:
                    return "search_city";
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
