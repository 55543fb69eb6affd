/*
 * Listing marker for new listings, whose shared static PinTemplate shows the map_neuve image
 * centered and aspect-fit; the map's selector applies it to this type.
 */
using Syncfusion.SfMaps.XForms;
using Xamarin.Forms;

namespace CyreDor.SfMaps.Markers
{
    public class NewMarker : BaseMapMarker
    {
        public static DataTemplate PinTemplate = new DataTemplate(() =>
        {
            return new Image
            {
                Source = "map_neuve",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
        });

        public NewMarker() : base()
        {

        }
    }
}
