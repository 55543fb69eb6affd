/*
 * Covers the Favourites, Sell and About tabs through the same app harness. Favourites are created
 * only from the map: StarOnTheMap centres the map near Québec, selects a listing's marker on the
 * map layer and taps the star in the preview. The saved ids are then checked in the app
 * properties, in the persisted properties.json file and in the Favourites list. The Sell and About
 * tests check that phone and email links reach the device through the Output log.
 */
using System.IO;
using System.Linq;
using CyreDor.RestApi;
using CyreDor.SfMaps.Markers;
using CyreDor.Views.Listing;
using CyreDor.Views.Map;
using Xamarin.Forms;
using Xunit;

namespace CyreDor.Tests
{
    public class FavouritesSellAboutTests : AppTest
    {
        /// <summary>
        /// Text the Favourites tab shows when no listing is starred.
        /// </summary>
        private const string EmptyText = "Aucune propriété dans vos favoris";

        // On the map tab, near the Québec listings: taps a listing's marker, then the preview's star and close.
        private void StarOnTheMap(string id)
        {
            SelectTab(0);
            OnMap(map => { map.ZoomLevel = 14; map.TorneriaOSMMapLayer.GeoCoordinates = new Point(46.8112, -71.2252); });
            var map = MapViewModel.TorneRiaMap;
            // The marker is picked by ListingId among the layer's BaseMapMarkers. First throws if
            // that listing has no marker in view, so the map is moved first.
            Phone.Run(() => map.TorneriaOSMMapLayer.SelectMarker(map.TorneriaOSMMapLayer.Markers.OfType<BaseMapMarker>().First(m => m.ListingId == id)));
            // The preview's images are named favoris and favoris_active without an extension,
            // unlike the detail page's favoris.png.
            Assert.Contains("[img favoris]", Screen());
            Tap((View)Find<Image>(i => (i.Source as FileImageSource)?.File == "favoris").Parent);
            Assert.Contains("[img favoris_active]", Screen());
            Tap((View)Find<Image>(i => (i.Source as FileImageSource)?.File == "close_icon.png").Parent);
        }

        private ListView FavouritesList() => Find<ListView>();

        [Fact]
        public void Favourites_StarredOnTheMap_ShowsLoadedWithItsPhoto()
        {
            Start();
            StarOnTheMap("1001");
            // Counted before the tab is selected, so the Skip below keeps only what the Favourites
            // tab sent: a French detail fetch of 1001.
            var before = ApiServer.Requests.Count;

            SelectTab(1);

            var screen = Screen();
            Assert.Contains("tabs: Carte | [Favoris] | Vendre | À propos", screen);
            // The local server's port varies, so the photo URL is matched with a regex.
            Assert.Matches(@"- \[img http://127\.0\.0\.1:\d+/photos/dp/1001/0_1024\.jpg\] \| 389 000 \$ .*\| Maison à vendre à Québec \| Québec 512 rue Saint-Jean", screen);
            Assert.DoesNotContain(EmptyText, screen);
            Assert.Contains("GET /listings/1001 lang=fr", ApiServer.Requests.Skip(before));
            Assert.Contains("analytics: Screen Favourites", Output);
        }

        [Fact]
        public void Favourites_NoneStarred_ShowsTheEmptyText_ThenReselectingAfterStarringShowsTheNewList()
        {
            Start();
            SelectTab(1);
            Assert.Contains(EmptyText, Screen());
            // With nothing starred, the list must not be left in its refreshing state.
            Assert.False(FavouritesList().IsRefreshing);

            StarOnTheMap("1003");
            // Selecting the tab again must reload the list with the listing starred in between.
            SelectTab(1);

            var screen = Screen();
            Assert.DoesNotContain(EmptyText, screen);
            Assert.Contains("845 rue De La Salle", screen);
        }

        [Fact]
        public void Favourites_DeleteContextAction_RemovesFromTheListAndTheSavedFavourites()
        {
            Start();
            StarOnTheMap("1001");
            StarOnTheMap("1002");
            SelectTab(1);
            var list = FavouritesList();
            Assert.Equal(2, Phone.Run(() => list.TemplatedItems.Count));
            // Activates a row's first context action, the delete, directly through
            // IMenuItemController.
            void Delete(int row) => Phone.Run(() => ((IMenuItemController)((ViewCell)list.TemplatedItems[row]).ContextActions[0]).Activate());
            Delete(0);
            Assert.DoesNotContain("512 rue Saint-Jean", Screen());
            // After deleting 1001 the saved value holds only 1002. After the second delete it is
            // an empty string, which is also written to properties.json in DataDir.
            Assert.Equal("1002", Phone.App.Properties["STARRED_LISTINGS"]);
            Delete(0);
            Assert.Contains(EmptyText, Screen());
            Assert.Contains("\"STARRED_LISTINGS\":\"\"", File.ReadAllText(Path.Combine(DataDir, "properties.json")));
        }

        [Fact]
        public void Favourites_TappingARow_OpensTheListingDetail()
        {
            Start();
            StarOnTheMap("1001");
            SelectTab(1);

            var list = FavouritesList();
            // Setting SelectedItem to the first row's context stands in for a tap. The detail page
            // must then be on top of the modal stack.
            Phone.Run(() => list.SelectedItem = list.TemplatedItems[0].BindingContext);

            Assert.IsType<ListingDetailPage>(Phone.Run(() => Phone.App.MainPage.Navigation.ModalStack.Last()));
            Assert.Contains("N° 1001", Screen());
        }

        [Fact]
        public void Favourites_StayAcrossARestart()
        {
            Start();
            StarOnTheMap("1004");

            // A second Start begins a new app run, and the starred 1004 must still be listed.
            Start();
            SelectTab(1);

            Assert.Contains("120 boulevard Charest Ouest, app. 301", Screen());
        }

        [Fact]
        public void Sell_OpensTheSellPage_AndItsPhoneAndEmailLinksGoToTheDevice()
        {
            Start();
            SelectTab(2);
            Assert.Contains("[web https://www.homesale.example/vendre]", Screen());
            Assert.Contains("analytics: Screen Sell", Output);

            var web = Find<WebView>();
            // Raises the WebView's Navigating event for a URL as if the page followed a link. The
            // tel: and mailto: links must become dial and email entries in Output.
            void Follow(string url) => Phone.Run(() => ((IWebViewController)web).SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url)));
            Follow("tel:+14185550142");
            Follow("mailto:vendre@homesale.example");

            Assert.Contains("dial +14185550142", Output);
            Assert.Contains("email vendre@homesale.example", Output);
        }

        [Fact]
        public void About_CallAndEmailEntries_DialAndCompose()
        {
            Start();
            SelectTab(3);
            Assert.Contains("analytics: Screen AboutUs", Output);

            // The phone and email labels themselves are tapped.
            Tap(Label("418 555-0142"));
            Tap(Label("info@homesale.example"));

            Assert.Contains("dial 418 555-0142", Output);
            Assert.Contains("email info@homesale.example", Output);
        }
    }
}
