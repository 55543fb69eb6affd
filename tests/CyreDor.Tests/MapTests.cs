/*
 * Drives the app's map tab through a simulated phone and checks what it shows and what it sends to
 * a local API server. StartAt launches the app, takes the map page's view model and sets zoom and
 * centre; the tests then read the rendered screen text, the recorded API requests and the popup
 * and modal stacks. Covered are marker kinds by listing type, zoom limits and region clusters, the
 * 120-listing cap, the position and legend buttons, the listing preview with its star, filters,
 * and the map, listing and navigation services called directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using CyreDor.Core;
using CyreDor.Models.Enums;
using CyreDor.RestApi;
using CyreDor.Services.Listing;
using CyreDor.Services.Map;
using CyreDor.Services.Navigation;
using CyreDor.SfMaps.Map;
using CyreDor.SfMaps.Markers;
using CyreDor.ViewModels.Map;
using CyreDor.Views.Map;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfMaps.XForms;
using Xamarin.Forms;
using Xunit;

namespace CyreDor.Tests
{
    public class MapTests : AppTest
    {
        /// <summary>
        /// Here X is latitude and Y is longitude, which is how the map layer's GeoCoordinates and
        /// the search bounds are compared; MapBoundary and the session's centre further down take
        /// the opposite order.
        /// </summary>
        private static readonly Point Quebec = new Point(46.81, -71.225), Estrie = new Point(45.33, -72.02);

        /// <summary>
        /// Set by StartAt, or in MyPositionAndLegendButtons, before any helper that reads Map is
        /// used.
        /// </summary>
        private MapViewModel _vm;

        private TorneRiaMap Map => _vm.TorneRiaMap;

        // Starts the app on the map tab, zoomed in on the given centre.
        private void StartAt(Point centre, double zoom = 13, IoC ioc = null)
        {
            Start(ioc: ioc);
            _vm = Phone.Run(() => ((MapPage)Phone.CurrentPage).ViewModel);
            Zoom(zoom);
            MoveTo(centre);
        }

        private void Zoom(double level) => OnMap(map => map.ZoomLevel = level);

        private void MoveTo(Point centre) => OnMap(map => map.TorneriaOSMMapLayer.GeoCoordinates = centre);

        /// <summary>
        /// Returns the first marker on the layer with this label, and throws
        /// InvalidOperationException if the current view has none, so a missing marker fails the
        /// test at once.
        /// </summary>
        private MapMarker Marker(string label) => Phone.Run(() => Map.TorneriaOSMMapLayer.Markers.First(m => m.Label == label));

        private void Select(string label)
        {
            var marker = Marker(label);
            Phone.Run(() => Map.TorneriaOSMMapLayer.SelectMarker(marker));
        }

        /// <summary>
        /// Images whose source is not a file source give null from the cast and never match.
        /// </summary>
        private Image Icon(string file) => Find<Image>(i => (i.Source as FileImageSource)?.File == file);

        /// <summary>
        /// The starred listing ids kept in the app properties as one comma-joined string; an empty
        /// string means none are starred.
        /// </summary>
        private string Starred => Phone.Run(() => (string)Phone.App.Properties["STARRED_LISTINGS"]);

        [Fact]
        public void ZoomingIn_ShowsTheListingsInViewAsMarkersOfTheirKind()
        {
            // Zoom 10 is above the region-cluster range, so individual listing markers are
            // expected around Estrie.
            StartAt(Estrie, 10);

            var p = Session.Instance.SearchParameters;
            // The search bounds taken from the view must enclose the centre the map was moved to.
            Assert.True(p.min_latitude < Estrie.X && Estrie.X < p.max_latitude && p.min_longitude < Estrie.Y && Estrie.Y < p.max_longitude);
            // Invariant formatting puts a decimal point in the expected query whatever the test's
            // culture is, as the app does when it builds the /fast-map URL.
            Assert.Contains(ApiServer.Requests, r => r.StartsWith("GET /fast-map?") && r.Contains(FormattableString.Invariant($"min_latitude={p.min_latitude}&min_longitude={p.min_longitude}&max_latitude={p.max_latitude}&max_longitude={p.max_longitude}")));
            var screen = Screen();
            // Screen text writes marker coordinates with a decimal comma, while the map's zoom
            // line uses a point.
            Assert.Contains("marker 1009 45,4005,-71,8895 (CommercialMarker)", screen);
            Assert.Contains("marker 1010 45,382,-71,942 (NewMarker)", screen);
            Assert.Contains("marker 1011 45,2655,-72,1475 (LotMarker)", screen);
            Assert.DoesNotContain("CurrentPositionMarker", screen);
            Assert.DoesNotContain("ClusterMarker", screen);

            // The marker object is kept so the next assertion can check it is reused, not rebuilt,
            // after the map pans while 1009 stays in view.
            var commercial = Marker("1009");
            MoveTo(new Point(45.33, -71.8));
            Assert.Same(commercial, Marker("1009"));
            // Centring on -71.8 puts listing 1011 at -72.1475 outside the view, so its marker is
            // dropped.
            Assert.DoesNotContain("marker 1011", Screen());

            MoveTo(Quebec);
            screen = Screen();
            Assert.Contains("marker 1001 46,8112,-71,2252 (ResidentialMarker)", screen);
            Assert.Contains("marker 1003 46,8126,-71,2263 (MultiplexMarker)", screen);
            // After the jump to Québec the Estrie listing is gone and the Québec listings are
            // shown with their own marker kinds.
            Assert.DoesNotContain("marker 1009", screen);
        }

        [Fact]
        public void ZoomRules_UnderSixIsRefused_EightOrLessBringsTheRegionsBack()
        {
            StartAt(Quebec, 5);
            // A start zoom of 5 is raised to 6 rather than kept.
            Assert.Contains("[map zoom 6 at", Screen());

            Zoom(13);
            Zoom(5);
            // Once the map sits at 13, a change to 5 is refused outright and the previous zoom and
            // listing markers stay.
            Assert.Contains("[map zoom 13 at", Screen());
            Assert.Contains("marker 1001", Screen());

            Zoom(8);
            var screen = Screen();
            // At zoom 8 the listing markers are replaced by the 5 region clusters, counted line by
            // line from the screen text.
            Assert.Equal(5, screen.Split('\n').Count(l => l.EndsWith("(ClusterMarker)")));
            Assert.DoesNotContain("marker 1001", screen);
            Select("Capitale-Nationale");
            // Selecting a region cluster opens no popup, unlike a listing marker.
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public void MoreThan120ListingsInView_ClearsTheMarkersAndAsksToZoomIn()
        {
            // The service is swapped in through CrowdedIoC; Count is read on every GetItems call,
            // so changing it later alters the next reload.
            var fastMap = new CrowdedFastMap { Count = 121 };
            StartAt(Quebec, ioc: new CrowdedIoC(fastMap));

            var screen = Screen();
            Assert.Contains("Zoomez pour voir les propriétés", screen);
            // With 121 listings in view no marker is kept at all; the trailing space in "marker "
            // stops it matching other words.
            Assert.DoesNotContain("marker ", screen);

            fastMap.Count = 120;
            // The centre is moved so that the markers are loaded again, now with exactly 120
            // listings.
            MoveTo(new Point(46.82, -71.225));
            screen = Screen();
            Assert.DoesNotContain("Zoomez pour voir les propriétés", screen);
            // 120 is still accepted: the prompt disappears and each listing gets its own marker.
            Assert.Equal(120, screen.Split('\n').Count(l => l.EndsWith("(ResidentialMarker)")));
        }

        [Fact]
        public void MyPositionAndLegendButtons()
        {
            // The device location is supplied through this environment variable; the finally block
            // clears it so later tests in the same process start without it.
            Environment.SetEnvironmentVariable("CYREDOR_DEVICE_LOCATION", "45.48,-75.70");
            try
            {
                Start();
                _vm = Phone.Run(() => ((MapPage)Phone.CurrentPage).ViewModel);
                OnMap(_ => { });
                var screen = Screen();
                // With a known position the map starts at zoom 15 on that point, and a position
                // marker is added.
                Assert.Contains("[map zoom 15 at 45.48,-75.7]", screen);
                Assert.Contains("marker Position 45,48,-75,7 (CurrentPositionMarker)", screen);
                Select("Position");
                // Selecting the position marker opens no listing preview.
                Assert.Empty(PopupNavigation.Instance.PopupStack);

                MoveTo(Quebec);
                Assert.Contains("[map zoom 15 at 46.81,-71.225]", Screen());
                // After panning away, the proximity button brings the map back to the device
                // position at the same zoom.
                Tap(Icon("ico_proximit"));
                OnMap(_ => { });
                Assert.Contains("[map zoom 15 at 45.48,-75.7]", Screen());
            }
            finally
            {
                Environment.SetEnvironmentVariable("CYREDOR_DEVICE_LOCATION", null);
            }

            // The legend button opens a popup titled "Légende" that lists the marker kinds.
            Tap(Icon("legende.png"));
            Assert.StartsWith("popup:\nLégende\n", Screen());
            Assert.Contains("Maison neuve", Screen());
        }

        [Fact]
        public void SelectingAListing_ShowsItsPreview_StarCloseAndOpenTheDetail()
        {
            StartAt(Quebec);

            Select("1002");
            var screen = Screen();
            // Selecting a listing marker fetches the full listing before the preview popup is
            // shown.
            Assert.Contains(ApiServer.Requests, r => r.StartsWith("GET /listings/1002 "));
            // The photo URL carries the local server's port, hence the regex, and uses the
            // 1024-wide format.
            Assert.Matches(@"popup:\ncarousel 1/1:\n\[img http://127\.0\.0\.1:\d+/photos/dp/1002/1_1024\.jpg\]\n", screen);
            Assert.Contains("[img favoris]\n259 000 $\n[img preview_chambres_small.png]\n2\n[img preview_salles_de_bain_small.png]\n1\n" +
                "[img preview_aire_habitable_small.png]\n880 pi²\nCondo à vendre à Québec\nQuébec 275 rue Saint-Joseph Est, app. 402\n", screen);

            // The star's tap lands on the icon's parent view; starring puts the id in the
            // properties, and a second tap below clears it to an empty string.
            Tap((View)Icon("favoris").Parent);
            Assert.Equal("1002", Starred);
            Tap((View)Icon("close_icon.png").Parent);
            Assert.Empty(PopupNavigation.Instance.PopupStack);

            Select("1002");
            // The preview reopened after starring shows the active star icon.
            Assert.Contains("[img favoris_active]", Screen());
            Tap((View)Icon("favoris_active").Parent);
            Assert.Equal("", Starred);
            Tap((View)Icon("close_icon.png").Parent);

            MoveTo(new Point(45.2655, -72.1475));
            Select("1011");
            // A lot listing shows its land area instead of rooms, bathrooms and living area.
            Assert.Contains("[img preview_terrain_vert_small.png]\n45 000 pi²\n", Screen());

            // The only Frame with a gesture recognizer is taken to be the preview card; tapping it
            // closes the popup and pushes the listing detail as the single modal page.
            Tap(Find<Frame>(f => f.GestureRecognizers.Any()));
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.Contains("N° 1011", Screen());
            Assert.Single(Phone.App.MainPage.Navigation.ModalStack);
        }

        [Fact]
        public void AppliedFilters_ReloadTheMarkers()
        {
            StartAt(Quebec);

            Tap((View)Icon("settings").Parent);
            Tap(Find<Plugin.InputKit.Shared.Controls.CheckBox>(c => c.Text == "Maison"));
            // Ticking "Maison" and applying the filters reloads the map with only house listings.
            Tap(Find<Button>(b => b.Text == "Afficher les résultats"));

            var screen = Screen();
            Assert.Contains("marker 1001", screen);
            Assert.DoesNotContain("marker 1002", screen);
            Assert.DoesNotContain("marker 1003", screen);
            // The latest request with the house type filter must be a /fast-map call, so the
            // filter travels in the map query itself.
            Assert.StartsWith("GET /fast-map?", ApiServer.Requests.Last(r => r.Contains("type[]=house")));
        }

        [Fact]
        public async Task ServicesNoScreenCalls_WorkThroughTheirInterfaces()
        {
            Start();
            var mapService = IoC.Container.Resolve<IMapService>();
            var listingService = IoC.Container.Resolve<IListingService>();
            // Here X is longitude and Y is latitude: the bottom-left corner is longitude -71.23,
            // latitude 46.80.
            var quebec = new MapBoundary { BottomLeft = new Point(-71.23, 46.80), TopRight = new Point(-71.22, 46.82) };

            var markers = await mapService.GetItems(quebec);
            Assert.Equal(new[] { "1001", "1002", "1003", "1004" }, markers.Select(m => m.ListingId));
            // GetItems calls /map, not /fast-map, with the boundary turned back into latitude and
            // longitude order.
            Assert.Contains(ApiServer.Requests, r => r.StartsWith("GET /map?") && r.Contains("min_latitude=46.8&min_longitude=-71.23&max_latitude=46.82&max_longitude=-71.22"));
            var region = Assert.Single(mapService.GetRegionsClusterMarker());
            Assert.Equal(("46.829853", "-71.254028"), (region.Latitude, region.Longitude));
            // CreateMarker copies the listing id into the label and keeps the coordinates as given
            // strings.
            var lot = mapService.CreateMarker<LotMarker>("1011", "45.2655", "-72.1475");
            Assert.Equal(("1011", "1011", "45.2655", "-72.1475"), (lot.ListingId, lot.Label, lot.Latitude, lot.Longitude));

            var listings = await listingService.GetListings(quebec);
            Assert.Equal(new[] { "1001", "1002", "1003", "1004" }, listings.Select(m => m.ListingId));
            var listing = await listingService.GetListing("1002");
            Assert.Equal("1002", listing.Data.Id);
            var urls = listingService.GetPhotosUrls(listing.Data.Attributes.Photos, listing.Meta.PhotoBaseUrls, listing.Data.Attributes.Source, PhotoFormat.Format320);
            // Photos are returned in the order 1, 0, 2 for listing 1002, each in the 320 format;
            // only the path is compared because the host and port change between runs.
            Assert.Equal(new[] { 1, 0, 2 }.Select(i => $"/photos/dp/1002/{i}_320.jpg"), urls.Select(u => new Uri(u).AbsolutePath));

            Session.Instance.CurrentCenterPositionOnMap = new Point(-71.225, 46.81);
            // Setting the centre with X as longitude yields a position parameter of latitude then
            // longitude, its comma URL-encoded as %2C.
            Assert.Equal("46.81%2C-71.225", Session.Instance.SearchParameters.position);

            var page = new ContentPage();
            Phone.Run(() => IoC.Container.Resolve<INavigationService>().ResetStack(page));
            // ResetStack makes the given page the application's main page.
            Assert.Same(page, Phone.App.MainPage);
        }

        /// <summary>
        /// Returns Count residential markers with ids 0 to Count - 1, all on the same Québec point,
        /// to push the number of listings in view past or onto the limit.
        /// </summary>
        private sealed class CrowdedFastMap : IFastMapService
        {
            public int Count;

            public Task<List<BaseMapMarker>> GetItems() => Task.FromResult(Enumerable.Range(0, Count)
                .Select(i => (BaseMapMarker)new ResidentialMarker { ListingId = $"{i}", Label = $"{i}", Latitude = "46.81", Longitude = "-71.225" }).ToList());
        }

        /// <summary>
        /// Registers the given fast-map service after the app's own registrations; in Autofac the
        /// last registration of a service is the one resolved, so it replaces the default.
        /// </summary>
        private sealed class CrowdedIoC : IoC
        {
            private readonly IFastMapService _fastMap;

            public CrowdedIoC(IFastMapService fastMap) => _fastMap = fastMap;

            public override void RegisterCoreDependencies(ContainerBuilder builder)
            {
                base.RegisterCoreDependencies(builder);
                builder.RegisterInstance(_fastMap).As<IFastMapService>();
            }
        }
    }
}
