/*
 * Tests the filter page opened from the map or the list. The tests tick type and feature check
 * boxes, drag the two thumbs of the price RangeSlider and step the bedroom count. They then check
 * the tag summary, the query strings sent to /listings and /fast-map, and what the map and list
 * show afterwards. Drag can apply any number of thumb moves before a single CompleteDrag. Last
 * picks the newest request for a path. Slider positions map to prices: lower 8 gives 200 000 $ and
 * price=200000~, and upper 35 is the open top shown as Illimité.
 */
using System.Linq;
using CyreDor.RestApi;
using CyreDor.Views.Filter;
using CyreDor.Views.Map;
using Xamarin.Forms;
using Xunit;
using CheckBox = Plugin.InputKit.Shared.Controls.CheckBox;
using RangeSlider = Xamarin.RangeSlider.Forms.RangeSlider;

namespace CyreDor.Tests
{
    public class FilterTests : AppTest
    {
        // Started with the map zoomed in on Québec (listings 1001–1004), where the map shows listings.
        private void StartInQuebec()
        {
            Start();
            OnMap(map => { map.TorneriaOSMMapLayer.GeoCoordinates = new Point(46.8116, -71.2249); map.ZoomLevel = 15; });
        }

        /// <summary>
        /// The filter button is the tappable StackLayout whose first child is the settings image.
        /// </summary>
        private void OpenFilters() => Tap(Find<StackLayout>(s => s.GestureRecognizers.Count > 0
            && s.Children.FirstOrDefault() is Image i && (i.Source as FileImageSource)?.File == "settings"));

        private void Tick(string box) => Tap(Find<CheckBox>(c => c.Text == box));

        /// <summary>
        /// A tag is removed through its ImageButton, whose parent layout holds the tag Label as its
        /// first child. Single throws unless exactly one tag has that text.
        /// </summary>
        private void RemoveTag(string tag) => Phone.Run(() => ((IButtonController)All(Phone.CurrentPage).OfType<ImageButton>()
            .Single(b => ((Label)((Layout<View>)b.Parent).Children[0]).Text == tag)).SendClicked());

        private void Drag(params (bool upper, float value)[] moves)
        {
            var slider = Find<RangeSlider>();
            Phone.Run(() =>
            {
                // Each move sets one thumb, with upper true for the maximum. CompleteDrag runs
                // once after all moves, and the Price theory relies on this because only the final
                // pair shows in labels and query.
                foreach (var (upper, value) in moves)
                    slider.MoveThumb(upper, value);
                slider.CompleteDrag();
            });
        }

        /// <summary>
        /// Reset and Back live in the NavigationPage title view, not in the page content, so the
        /// search starts from GetTitleView and matches a Button or Label by text.
        /// </summary>
        private void TapInNavBar(string text) => Tap(Phone.Run(() => All(NavigationPage.GetTitleView(Phone.CurrentPage))
            .OfType<View>().First(v => (v as Button)?.Text == text || (v as Label)?.Text == text)));

        private void DisplayResults() => Tap(Find<Button>(b => b.Text == "Afficher les résultats"));

        /// <summary>
        /// The appended '?' keeps a path such as /listings from matching /listings/1001 detail
        /// requests.
        /// </summary>
        private static string Last(string path) => ApiServer.Requests.Last(r => r.StartsWith("GET " + path + "?"));

        [Fact]
        public void DisplayResults_SendsTheChoicesToTheApi_NarrowsListAndMap_AndReopensWithThem()
        {
            StartInQuebec();
            Assert.Contains("marker 1002 ", Screen());
            Tap(Find<StackLayout>(s => s.ClassId == "MapListToggle"));
            Assert.Contains("Condo à vendre", Screen());

            OpenFilters();
            Tick("Maison");
            Tick("Foyer");
            // Lower thumb 8 gives 200 000 $. Two + taps from no minimum give 2+ bedrooms.
            Drag((false, 8));
            Tap(Find<Button>(b => b.Text == "+"));
            Tap(Find<Button>(b => b.Text == "+"));
            var screen = Screen();
            // Each choice becomes a tag followed by its clear button, here in the order types,
            // features, price, bedrooms.
            Assert.Contains("Critères de recherche\nMAISON\n[btn clear_filter]\nFOYER\n[btn clear_filter]\n200 000 $ - Illimité\n[btn clear_filter]\n2+ CHAMBRES\n", screen);
            Assert.Contains("Prix\n200 000 $\nIllimité\nchambres\n[−]\n2+\n[+]", screen);
            DisplayResults();

            Assert.IsNotType<FilterPage>(Phone.CurrentPage);
            screen = Screen();
            // The search bar shows 4 in green, one per active choice (Maison, Foyer, price,
            // bedrooms), in place of the settings icon.
            Assert.Contains("Ville, région ou no d'annonce\n4\n", screen);
            Assert.DoesNotContain("[img settings]", screen);
            Assert.Equal(Color.FromHex("#58bf26"), Find<Label>(l => l.Text == "4").TextColor);
            Assert.Single(screen.Split('\n'), l => l.StartsWith("- [img"));
            Assert.Contains("Maison à vendre à Québec", screen);
            // Both endpoints get the same price, type and rooms parameters. The fireplace flag is
            // checked on /fast-map.
            foreach (var query in new[] { Last("/listings"), Last("/fast-map") })
                Assert.Contains("&price=200000~&type[]=house&rooms=2~&", query);
            Assert.Contains("&has_fireplace=1&", Last("/fast-map"));

            Tap(Find<StackLayout>(s => s.GestureRecognizers.Count > 0 && s.Children.OfType<Label>().Any(l => l.Text == "Carte")));
            screen = Screen();
            Assert.Contains("marker 1001 ", screen);
            Assert.DoesNotContain("marker 1002 ", screen);
            Assert.DoesNotContain("marker 1003 ", screen);

            // Reopening must restore the applied choices in the tags, check boxes, price labels
            // and bedroom counter.
            OpenFilters();
            screen = Screen();
            Assert.Contains("Critères de recherche\nMAISON\n[btn clear_filter]\nFOYER\n[btn clear_filter]\n200 000 $ - Illimité\n[btn clear_filter]\n2+ CHAMBRES\n", screen);
            Assert.Contains("[x] Maison\n[ ] Condo", screen);
            Assert.Contains("[x] Foyer\n[ ] Garage", screen);
            Assert.Contains("Prix\n200 000 $\nIllimité\nchambres\n[−]\n2+\n[+]", screen);
        }

        [Fact]
        public void UntickingOrATagsRemoveButton_DropsTheTagAndTheChoice()
        {
            StartInQuebec();
            OpenFilters();
            Tick("Maison");
            Tick("Condo");
            // A second tick unticks Condo, so no CONDO tag remains.
            Tick("Condo");
            Assert.DoesNotContain("\nCONDO\n", Screen());
            Assert.Contains("\nMAISON\n", Screen());

            RemoveTag("MAISON");
            Drag((false, 4), (true, 30));
            // Lower 4 and upper 30 give 100 000 $ to 1 000 000 $. Removing that tag puts both
            // thumbs back to the open ends.
            RemoveTag("100 000 $ - 1 000 000 $");
            Tap(Find<Button>(b => b.Text == "+"));
            RemoveTag("1+ CHAMBRES");

            var screen = Screen();
            Assert.Contains("Critères de recherche\nTypes\n[ ] Maison\n[ ] Condo", screen);
            Assert.Contains("Prix\n0 $\nIllimité\nchambres\n[−]\nAucun minimum\n[+]", screen);
            DisplayResults();
            var query = Last("/fast-map");
            // Cleared ranges are sent as a bare ~ with NumberOfFilters=0, and no type[] parameter
            // is sent.
            Assert.Contains("&price=~&", query);
            Assert.Contains("&rooms=~&NumberOfFilters=0&", query);
            Assert.DoesNotContain("type[]", query);
            Assert.Contains("[img settings]", Screen());
        }

        [Fact]
        public void Reset_ClearsEveryChoice()
        {
            StartInQuebec();
            OpenFilters();
            Tick("Plex");
            Tick("Piscine");
            Tick("Visites libres");
            Drag((false, 2), (true, 20));
            Tap(Find<Button>(b => b.Text == "+"));
            Assert.Contains("[Réinitialiser]", Screen());

            TapInNavBar("Réinitialiser");

            var screen = Screen();
            Assert.Contains("Critères de recherche\nTypes\n", screen);
            Assert.DoesNotContain("[x]", screen);
            Assert.Contains("Prix\n0 $\nIllimité\nchambres\n[−]\nAucun minimum\n[+]", screen);
            var slider = Find<RangeSlider>();
            // Reset puts the thumbs back at 0 and 35, the two ends of the slider.
            Assert.Equal((0f, 35f), (slider.LowerValue, slider.UpperValue));
            DisplayResults();
            var query = Last("/fast-map");
            Assert.Contains("&price=~&", query);
            Assert.Contains("&rooms=~&NumberOfFilters=0&", query);
            Assert.DoesNotContain("type[]", query);
            // Unticked features are still sent, as 0, with is_open_house=0 closing the query
            // before the language suffix.
            Assert.Contains("&has_pool=0&", query);
            Assert.EndsWith("&is_open_house=0 lang=fr", query);
        }

        [Fact]
        public void Back_ClosesWithoutApplyingTheCheckBoxes()
        {
            StartInQuebec();
            OpenFilters();
            Tick("Maison");
            var requests = ApiServer.Requests.Count;

            // Back leaves the filter page without any new request, and the ticked Maison is gone
            // on reopening.
            TapInNavBar("Retour");

            Assert.IsType<MapPage>(Phone.CurrentPage);
            Assert.Contains("[img settings]", Screen());
            Assert.Equal(requests, ApiServer.Requests.Count);
            OpenFilters();
            Assert.Contains("Critères de recherche\nTypes\n[ ] Maison\n", Screen());
        }

        [Theory]
        [InlineData(0f, 20f, "0 $\n500 000 $", "0~500000")]
        [InlineData(8f, 35f, "200 000 $\nIllimité", "200000~")]
        [InlineData(0f, 35f, "0 $\nIllimité", "~")]
        public void Price_ThumbsAtTheEnds_GiveOpenEnds(float lower, float upper, string labels, string price)
        {
            StartInQuebec();
            OpenFilters();
            // The moves to 10 and 25 are overridden before CompleteDrag. For example, 8 and 35
            // give 200000~, 0 and 20 give 0~500000, and 0 and 35 give just ~.
            Drag((false, 10), (true, 25), (false, lower), (true, upper));
            Assert.Contains("Prix\n" + labels + "\n", Screen());
            DisplayResults();
            Assert.Contains("&price=" + price + "&", Last("/fast-map"));
        }

        [Theory]
        [InlineData("−", 1, "Aucun minimum", "~")]
        [InlineData("+", 7, "5+", "5~")]
        public void Bedrooms_StopAtNoneAndAtTheMaximum(string button, int taps, string label, string rooms)
        {
            StartInQuebec();
            OpenFilters();
            // The counter stops at its ends. One − from no minimum stays at Aucun minimum, and
            // seven + taps stop at 5+, the only case expecting a 5+ CHAMBRES tag.
            for (var i = 0; i < taps; i++)
                Tap(Find<Button>(b => b.Text == button));
            var screen = Screen();
            Assert.Contains("[−]\n" + label + "\n[+]", screen);
            Assert.Equal(label == "5+", screen.Contains("\n5+ CHAMBRES\n"));
            DisplayResults();
            Assert.Contains("&rooms=" + rooms + "&", Last("/fast-map"));
        }
    }
}
