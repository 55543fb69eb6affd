/*
 * Tests the list toggled from the map and the free-text search page. The list loads from /listings
 * at the map's centre and fetches the next page when its last row appears. Its rows open the
 * listing detail. Search sends /freetext once three characters are typed, and its region and city
 * rows re-centre the map or list. _mark holds the request count taken before an action, so
 * NewRequests returns only what that action sent. Type sets _mark itself, while other tests set it
 * by hand.
 */
using System.Linq;
using CyreDor.Controls;
using CyreDor.Core;
using CyreDor.RestApi;
using CyreDor.Views.Listing;
using CyreDor.Views.Map;
using Xamarin.Forms;
using Xunit;
using RangeSlider = Xamarin.RangeSlider.Forms.RangeSlider;

namespace CyreDor.Tests
{
    public class ListSearchTests : AppTest
    {
        /// <summary>
        /// Index into ApiServer.Requests from which NewRequests starts reading.
        /// </summary>
        private int _mark;

        private void MoveMap(double lat, double lon) => OnMap(map => map.TorneriaOSMMapLayer.GeoCoordinates = new Point(lat, lon));

        private void ToggleList() => Tap(Find<StackLayout>(s => s.ClassId == "MapListToggle"));

        private void OpenSearch() => Tap((View)Label("Ville, région ou no d'annonce").Parent);

        private void Type(string text)
        {
            // Taken before the text changes, so a search sent because of the change is among
            // NewRequests.
            _mark = ApiServer.Requests.Count;
            var entry = Find<Entry>();
            Phone.Run(() => entry.Text = text);
        }

        private void TapRow<T>(int index) where T : ListView
        {
            var list = Find<T>();
            // Calls NotifyRowTapped with the row's templated cell, standing in for a finger tap.
            Phone.Run(() => list.NotifyRowTapped(index, list.TemplatedItems[index]));
        }

        /// <summary>
        /// List rows are the screen lines that start with "- ".
        /// </summary>
        private string[] Rows() => Screen().Split('\n').Where(l => l.StartsWith("- ")).ToArray();

        /// <summary>
        /// The path is matched as a prefix, so "/listings" also matches "/listings?cities[]="
        /// requests.
        /// </summary>
        private string[] NewRequests(string path) => ApiServer.Requests.Skip(_mark).Where(r => r.StartsWith("GET " + path)).ToArray();

        [Fact]
        public void List_ShowsListingsNearTheMapCentreWithAds_RowOpensDetail_ToggleBackToMap()
        {
            Start();
            MoveMap(46.81, -71.225);
            _mark = ApiServer.Requests.Count;

            ToggleList();

            // Toggling sends exactly one /listings request, carrying the map centre as a position
            // parameter and no latitude field.
            var request = Assert.Single(NewRequests("/listings"));
            Assert.Contains("position=46.81,-71.225&", request);
            Assert.DoesNotContain("latitude", request);
            var rows = Rows();
            Assert.StartsWith("- [img http://127.0.0.1:", rows[0]);
            Assert.EndsWith("/photos/dp/1001/0_1024.jpg] | 389 000 $ | [img preview_chambres_small.png] | 3 | [img preview_salles_de_bain_small.png] | 1 | "
                + "[img preview_aire_habitable_small.png] | 1 450 pi² | Maison à vendre à Québec | Québec 512 rue Saint-Jean", rows[0]);
            Assert.Contains("/photos/dp/1002/1_1024.jpg]", rows[3]);
            var list = Find<InfiniteListView>();
            // Finds which rows contain an AdView. With these listings, ads sit at rows 2 and 8.
            var ads = Phone.Run(() => Enumerable.Range(0, rows.Length).Where(i => All(((ViewCell)list.TemplatedItems[i]).View).OfType<AdView>().Any()).ToArray());
            Assert.Equal(new[] { 2, 8 }, ads);

            TapRow<InfiniteListView>(0);
            Assert.Contains("N° 1001", Screen());
            Assert.IsType<ListingDetailPage>(Phone.Run(() => Phone.App.MainPage.Navigation.ModalStack.Last()));

            // The detail is closed by popping the modal directly. The parent of the Carte label
            // then toggles back to the map.
            Phone.Run(() => Phone.App.MainPage.Navigation.PopModalAsync());
            Tap((View)Label("Carte").Parent);
            Assert.IsType<MapPage>(Phone.CurrentPage);
        }

        [Fact]
        public void List_FilterMatchingNothing_ShowsNoPropertyFound()
        {
            Start();
            ToggleList();
            Tap(Find<StackLayout>(s => s.GestureRecognizers.Count > 0 && s.Children.FirstOrDefault() is Image i && (i.Source as FileImageSource)?.File == "settings"));
            var slider = Find<RangeSlider>();
            // Lower thumb 34 sets a minimum of 5 000 000 $, which no listing matches.
            Phone.Run(() => { slider.MoveThumb(false, 34); slider.CompleteDrag(); });

            Tap(Find<Button>(b => b.Text == "Afficher les résultats"));

            Assert.Contains("Aucune propriété trouvée", Screen());
            Assert.Empty(Rows());
            // The empty result must also stop the refreshing indicator.
            Assert.False(Find<InfiniteListView>().IsRefreshing);
            Assert.Contains("price=5000000~&", ApiServer.Requests.Last(r => r.StartsWith("GET /listings?")));
        }

        [Fact]
        public void List_LastRowAppearing_AddsTheNextPageUntilThereIsNoNextLink()
        {
            Start();
            MoveMap(46.81, -71.225);
            ToggleList();
            var list = Find<InfiniteListView>();
            ApiServer.Maintenance = true;
            // With the server in maintenance, row 11 appearing must leave the list not refreshing.
            // The same appearance afterwards loads page 2.
            Phone.Run(() => list.SendCellAppearing(list.TemplatedItems[11]));
            Assert.False(list.IsRefreshing);
            ApiServer.Maintenance = false;
            _mark = ApiServer.Requests.Count;

            Phone.Run(() => list.SendCellAppearing(list.TemplatedItems[11]));

            var request = Assert.Single(NewRequests("/listings"));
            Assert.Contains("page[number]=2", request);
            // The next page request carries a single '?', so its query is not appended twice.
            Assert.Single(request, '?');
            var rows = Rows();
            // Page 2 brings the list to 16 rows, with rows 12 to 15 being new.
            Assert.Equal(16, rows.Length);
            Assert.Contains("Montréal 4521 rue Saint-Denis", rows[12]);
            Assert.Contains("Rimouski rue des Vétérans, lot 7", rows[15]);

            _mark = ApiServer.Requests.Count;
            // Row 15 is now last. Without a next link no request is sent and the count stays at
            // 16.
            Phone.Run(() => list.SendCellAppearing(list.TemplatedItems[15]));
            Assert.Empty(NewRequests("/listings"));
            Assert.Equal(16, Rows().Length);
        }

        [Fact]
        public void Search_ShowsResultsWithIcons_ListingOpensDetail_ClearAndCancel()
        {
            Start();
            OpenSearch();

            Type("qué");

            // Three characters send exactly one /freetext call with the text and the province.
            Assert.Equal("GET /freetext?search=qué&province=qc lang=fr", Assert.Single(NewRequests("/freetext")));
            var rows = Rows();
            Assert.Equal(5, rows.Length);
            // City rows show the search_city icon and listing rows the search_listing icon.
            Assert.Equal("- [img search_city] | Québec | Capitale-Nationale | [img right_arrow]", rows[0]);
            Assert.Equal("- [img search_listing] | 512 rue Saint-Jean, Québec | Maison à vendre à Québec | [img right_arrow]", rows[1]);

            TapRow<ListView>(1);
            Assert.Contains("N° 1001", Screen());
            Phone.Run(() => Phone.App.MainPage.Navigation.PopModalAsync());

            // Clearing empties the entry back to its placeholder and removes the results. Annuler
            // then returns to the map.
            Tap(Find<Image>(i => i.Source is FileImageSource f && f.File == "search_clear"));
            Assert.Contains("[entry (Ville, région ou no d'annonce)]", Screen());
            Assert.Empty(Rows());

            Tap(Label("Annuler"));
            Assert.IsType<MapPage>(Phone.CurrentPage);
        }

        [Fact]
        public void Search_UnderThreeCharacters_ShowsTheHelperTextAndCallsNothing()
        {
            Start();
            OpenSearch();
            Type("qué");

            // Dropping from three characters to two sends nothing, clears the rows and shows the
            // helper text.
            Type("qu");

            Assert.Empty(NewRequests("/freetext"));
            Assert.Empty(Rows());
            Assert.Contains("Entrez au moins 3 caractères pour lancer la recherche.", Screen());
        }

        [Fact]
        public void Search_NothingFound_ShowsNoResult()
        {
            Start();
            OpenSearch();

            Type("xyzw");

            Assert.Single(NewRequests("/freetext"));
            Assert.Contains("Aucun résultat", Screen());
            Assert.Empty(Rows());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Search_Region_ClosesAndMovesTheMapOrTheList(bool listOnTop)
        {
            Start();
            if (listOnTop)
                ToggleList();
            OpenSearch();
            Type("capitale");

            // A region row closes search and re-centres. On the map this is at zoom 14, and the
            // list reloads at the same position.
            TapRow<ListView>(0);

            if (!listOnTop)
            {
                Assert.Contains("[map zoom 14 at 46.814,-71.208]", Screen());
                ToggleList();
            }
            Assert.Contains(NewRequests("/listings"), r => r.Contains("position=46.814,-71.208&"));
            Assert.Contains("à vendre à Québec", Rows()[0]);
        }

        [Theory]
        [InlineData("québec", false, "46.8112,-71.2252", "Maison à vendre à Québec")]
        [InlineData("shaw", false, "46.55,-72.75", "Fermette à vendre à Trois-Rivières")]
        [InlineData("québec", true, "46.8112,-71.2252", "Maison à vendre à Québec")]
        [InlineData("shaw", true, "46.55,-72.75", "Fermette à vendre à Trois-Rivières")]
        public void Search_City_MovesToItsFirstListingElseItsRegion(string text, bool listOnTop, string place, string firstRow)
        {
            Start();
            if (listOnTop)
                ToggleList();
            OpenSearch();
            Type(text);

            TapRow<ListView>(0);

            // A city row first asks /listings for that city with page size 1. The map zoom and the
            // list's position then use the place given in each case, such as 46.8112,-71.2252 for
            // québec.
            Assert.Contains(NewRequests("/listings?cities[]="), r => r.Contains("&page[size]=1&"));
            if (!listOnTop)
            {
                Assert.Contains($"[map zoom 14 at {place}]", Screen());
                ToggleList();
            }
            Assert.Contains(NewRequests("/listings"), r => r.Contains($"position={place}&"));
            Assert.Contains(firstRow, Rows()[0]);
        }
    }
}
