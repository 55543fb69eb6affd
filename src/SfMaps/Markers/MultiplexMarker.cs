/*
 * Listing marker for multiplexes, whose shared static PinTemplate shows map_multiplex.png centered
 * and aspect-fit; the map's selector applies it to markers of exactly this type.
 */
using Syncfusion.SfMaps.XForms;
using Xamarin.Forms;

namespace CyreDor.SfMaps.Markers
{
    public class MultiplexMarker : BaseMapMarker
    {
        public static DataTemplate PinTemplate = new DataTemplate(() =>
        {
            return new Image
            {
                Source = "map_multiplex.png",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
        });

        public MultiplexMarker() : base()
        {

        }
    }
}
