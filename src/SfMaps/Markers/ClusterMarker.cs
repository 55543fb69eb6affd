/*
 * Marker for a region cluster, drawn with an embedded image 30 wide and 40 high. It derives from
 * MapMarker rather than BaseMapMarker, so it has no ListingId. MapFrom copies the region's
 * latitude, longitude and name into the marker's position and label.
 */
using CyreDor.Models.Api;
using Region = CyreDor.Models.Api.Region;
using Syncfusion.SfMaps.XForms;
using Xamarin.Forms;

namespace CyreDor.SfMaps.Markers
{
    public class ClusterMarker : MapMarker
    {
        /// <summary>
        /// Static and shared by every instance; each time the template is applied, the lambda
        /// builds a new Image.
        /// </summary>
        public static DataTemplate PinTemplate = new DataTemplate(() =>
        {
            return new Image
            {
                Source = ImageSource.FromResource("CyreDor.EmbeddedImages.marker-cluster.png", typeof(ClusterMarker)),
                Scale = 1,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                WidthRequest = 30
            };
        });

        public ClusterMarker() : base()
        {

        }

        public ClusterMarker(Region region) : base()
        {
            MapFrom(region);
        }

        public void MapFrom(Region region)
        {
            Latitude = region.Attributes.Latitude.ToString();
            Longitude = region.Attributes.Longitude.ToString();
            Label = region.Attributes.Name;
        }
    }
}
