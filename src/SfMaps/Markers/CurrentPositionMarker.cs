/*
 * Marker for the current position, whose shared PinTemplate shows the map_pin image centered;
 * InputTransparent lets taps on that image pass through to what lies beneath.
 */
using Syncfusion.SfMaps.XForms;
using Xamarin.Forms;

namespace CyreDor.SfMaps.Markers
{
    public class CurrentPositionMarker : BaseMapMarker
    {
        public static DataTemplate PinTemplate = new DataTemplate(() =>
        {
            return new Image
            {
                Source = "map_pin",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                InputTransparent = true
            };
        });

        public CurrentPositionMarker() : base()
        {

        }
    }
}
