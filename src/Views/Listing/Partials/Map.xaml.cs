/*
 * Shows a listing's position on a fixed, non-interactive map. When a ListingDetailViewModel with a
 * Listing becomes the binding context, it builds a map, centers it on the listing and adds a
 * group-specific marker.
 */
using CyreDor.Helpers;
using CyreDor.SfMaps.Map;
using CyreDor.ViewModels.Listing;
using Timer = System.Timers.Timer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyreDor.ViewModels;
using CyreDor.Resources;

namespace CyreDor.Views.Listing.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Map : ContentView
    {
        ListingDetailViewModel Viewmodel;

        public Map()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The cast yields null for any other binding context type, and the method then returns
            // before building a map.
            Viewmodel = BindingContext as ListingDetailViewModel;

            if (Viewmodel is null || Viewmodel.Listing is null)
                return;

            // Init map
            TorneRiaMap mapView = new TorneRiaMap()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 400,
                ZoomLevel = 15,
                IsEnabled = false
            };

            var marker = MarkerHelper.GetMarkerBasedOnGroup(Viewmodel.Listing.Group, Viewmodel.Listing.IsBuilder);
            marker.Latitude = Viewmodel.Listing.Latitude.ToString();
            // The marker gets its coordinates as strings, while the map center below takes the
            // numeric values.
            marker.Longitude = Viewmodel.Listing.Longitude.ToString();

            mapView.SetManualLatLong(Viewmodel.Listing.Latitude, Viewmodel.Listing.Longitude);
            mapView.TorneriaOSMMapLayer.Markers.Add(marker);

            // Each qualifying binding context change adds another map to MapContainer, and maps
            // added earlier stay.
            MapContainer.Children.Add(mapView);
        }
    }
}
