/*
 * Drives the listing detail page through the app harness inherited from AppTest. Each test calls
 * Start and opens a detail modal, either from the list or by pushing a ListingDetailPage with
 * Open. It then asserts on the text returned by Screen, on the recorded API requests and on the
 * Output log of device actions. The private helpers find controls by their content, such as an
 * image file name or a label text, so they depend on the page layout. UI changes go through
 * Phone.Run, and the test that edits listing data puts it back in a finally block.
 */
using System.Linq;
using Autofac;
using CyreDor.Controls;
using CyreDor.Models.Api.Listing;
using CyreDor.RestApi;
using CyreDor.Services.Navigation;
using CyreDor.ViewModels.Listing;
using CyreDor.Views.Listing;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace CyreDor.Tests
{
    public class DetailTests : AppTest
    {
        /// <summary>
        /// Resolves the navigation service from the Autofac container and pushes the detail page
        /// for the given id as a modal, wrapped in a NavigationPage. Like the other UI changes in
        /// these tests, it runs inside Phone.Run.
        /// </summary>
        private void Open(string id) => Phone.Run(() =>
            IoC.Container.Resolve<INavigationService>().PushModalAsync(new NavigationPage(new ListingDetailPage(id))));

        /// <summary>A finger on the text: the nearest view around it that takes taps.</summary>
        private void TapText(string text)
        {
            Element view = Label(text);
            // Climbs through Parent until it reaches a View with at least one gesture recognizer.
            // Elements that are not Views fail the as-cast and keep the climb going. If no
            // ancestor qualifies, view ends as null and that null is what the cast below hands to
            // Tap.
            while (view != null && !((view as View)?.GestureRecognizers.Any() ?? false))
                view = view.Parent;
            Tap((View)view);
        }

        /// <summary>Swipes the photo carousel to the photo and gives its view.</summary>
        private Grid Photo(int index)
        {
            var carousel = Find<CarouselView>();
            // The carousel is moved first and Screen is called before the search. The search
            // matches only a Grid that is a direct child of the carousel and whose CarouselItem
            // Index equals the requested one. For example, index 1 is the item whose counter the
            // first test reads as 2/3.
            Phone.Run(() => carousel.Position = index);
            Screen();
            return Find<Grid>(g => g.Parent == carousel && ((CarouselItem)g.BindingContext).Index == index);
        }

        /// <summary>
        /// The back control is recognised by its content: a StackLayout whose parent is a Grid and
        /// whose first child is the back_arrow_white.png image.
        /// </summary>
        private void TapBack() => Tap(Find<StackLayout>(s => s.Parent is Grid && s.Children.FirstOrDefault() is Image i && ((FileImageSource)i.Source).File == "back_arrow_white.png"));

        /// <summary>
        /// The page can hold several AdViews. The one whose grandparent View is visible belongs to
        /// the section on screen, so its AdUnitId tells which section is showing.
        /// </summary>
        private string ShownAdUnit() => Find<AdView>(a => ((View)a.Parent.Parent).IsVisible).AdUnitId;

        [Fact]
        public void OpeningAListingFromTheList_ShowsItsPhotosPriceTitleAndTags()
        {
            Start();
            // Switches to the list and opens the detail by selecting listing 1002 there, instead
            // of calling Open.
            Tap(Find<StackLayout>(s => s.ClassId == "MapListToggle"));
            var list = Find<ListView>();
            Phone.Run(() => list.SelectedItem = list.ItemsSource.OfType<ListingListItemModel>().Single(l => l.Id == "1002"));

            var screen = Screen();
            // The request log proves the detail was fetched. The first carousel item shows file
            // 1_1024 with counter 1/3.
            Assert.Contains(ApiServer.Requests, r => r.StartsWith("GET /listings/1002 "));
            Assert.Contains("/photos/dp/1002/1_1024.jpg]\n[img ico_photos.png]\n1/3\n", screen);
            Assert.Contains("259 000 $\nN° 1002\nCondo à vendre à Québec\n275 rue Saint-Joseph Est, app. 402 Québec Capitale-Nationale\nDescription\n", screen);
            // Listing 1002 shows no virtual tour entry, while the VirtualTour test shows it for
            // 1005.
            Assert.DoesNotContain("Visite virtuelle", screen);
            Assert.Equal("2/3", Photo(1).Children.OfType<StackLayout>().Single().Children.OfType<Label>().Single().Text);
        }

        [Fact]
        public void PricePrecisionTag_Star_ReflectsAndTogglesTheSavedFavourites_ShareHandsOverTheUrl()
        {
            Start();
            Open("1001");
            Assert.Contains("\nNÉGOCIABLE\n", Screen());
            // The star is the parent view of the favoris.png image. Tapping it saves the id under
            // Constants.StarredListingKey in the app properties.
            Tap(Find<Image>(i => i.Source is FileImageSource f && f.File == "favoris.png").Parent as View);
            Assert.Equal("1001", Phone.App.Properties[Constants.StarredListingKey]);

            TapBack();
            // After Back the detail is gone. Reopening then checks that the saved star is read
            // back as the active icon.
            Assert.DoesNotContain("N° 1001", Screen());
            Open("1001");
            Assert.Contains("[img favoris_active.png]", Screen());
            Tap(Find<Image>(i => i.Source is FileImageSource f && f.File == "favoris_active.png").Parent as View);
            // Unstarring the only starred listing leaves an empty string under the key rather than
            // removing it.
            Assert.Equal("", Phone.App.Properties[Constants.StarredListingKey]);
            Assert.Contains("[img favoris.png]", Screen());

            Tap(Find<Image>(i => i.Source is FileImageSource f && f.File == "fiche_share.png").Parent as View);
            // Sharing is checked through Output, which records the listing URL handed to the share
            // action.
            Assert.Contains("share https://homesale.example/fr/1001", Output);
        }

        [Fact]
        public void PhotoStrip_ShowsTheDescriptionOverThePhoto_ATapClosesIt()
        {
            Start();
            Open("1002");
            // Children[1] of a photo's Grid is its description strip. Tapping it on photo 0 shows
            // the overlay text Vue.
            Tap(Photo(0).Children[1] as View);
            Assert.Contains("\nVue\n", Screen());
            // The overlay closes through the tappable StackLayout whose first child is a
            // StackLayout with a non-transparent background.
            Tap(Find<StackLayout>(s => s.GestureRecognizers.Any() && s.Children.FirstOrDefault() is StackLayout overlay && overlay.BackgroundColor.A > 0));
            Assert.DoesNotContain("\nVue\n", Screen());

            var strip = Photo(2).Children[1] as View;
            var before = Screen();
            Tap(strip);
            // On the third photo, a tap on the strip must leave the rendered screen identical to
            // before.
            Assert.Equal(before, Screen());
        }

        [Fact]
        public void TappingAPhoto_OpensTheFullScreenViewerAtIt_BackClosesIt()
        {
            Start();
            Open("1002");
            // Tapping the second photo's Grid opens the full-screen viewer at that photo, so both
            // the carousel line and the counter read 2/3 and the caption is Salon.
            Tap(Photo(1));
            var screen = Screen();
            Assert.Contains("carousel 2/3:\n", screen);
            Assert.Contains("/photos/dp/1002/0_1600.jpg]\n[img back_arrow_white.png]\n[img ico_photos.png]\n2/3\nSalon\n", screen);

            // The tappable StackLayout in the viewer is its close control. Afterwards the detail's
            // N° 1002 line is visible again.
            Tap(Find<StackLayout>(s => s.GestureRecognizers.Any()));
            Assert.Contains("N° 1002", Screen());
        }

        [Fact]
        public void Detail_OfAListingWithoutPhotos_ShowsItsText()
        {
            // Data.Find gives the JObject for listing 1004, which is edited in place. Its photos
            // are replaced by an empty array to show that the detail still renders its text
            // without any photo.
            var listing = Data.Find("1004");
            var photos = listing["photos"];
            listing["photos"] = new JArray();
            try
            {
                Start();
                Open("1004");
                Assert.Contains("N° 1004", Screen());
            }
            finally
            {
                // The original array is restored even when an assertion throws, because the edit
                // was made on the very object Data.Find returned.
                listing["photos"] = photos;
            }
        }

        [Fact]
        public void DescriptionSection_ShowsTheFiguresFeaturesAndRoomsByStorey()
        {
            Start();
            Open("1001");
            var screen = Screen();
            // Each figure appears as a label, an icon and a value, as in bathrooms 1+1. The
            // owner's note is rendered in a WebView, and its Html is checked on the next line.
            Assert.Contains("Chambres\n[img listing_chambres.png]\n3\nSalles de bain\n[img listing_salles_de_bain.png]\n1+1\n"
                + "Superficie du terrain\n[img listing_terrain_vert.png]\n3 200 pi²\nÉtages\n[img listing_aire_habitable.png]\n2\n"
                + "Aire habitable\n[img listing_etages.png]\n1 450 pi²\nMot du propriétaire\n[web html]\n", screen);
            Assert.Contains("à deux pas de la rue Saint-Jean", ((HtmlWebViewSource)Find<WebView>().Source).Html);
            Assert.Contains("Caractéristiques\nPrix demandé\n389 000 $\nÉvaluation municipale\n352 000 $\nAnnée de construction\n1925\n", screen);
            // Rooms are grouped under their storey title, each with its name, its dimensions and
            // its floor covering.
            Assert.Contains("Dimensions des pièces\nRez-de-chaussée\nSalon\n14'0\" x 16'0\"\nBois\nCuisine\n11'0\" x 12'6\"\nCéramique\n"
                + "2e étage\nChambre principale\n", screen);
            Assert.Contains("\nSous-sol\nSalle familiale\n", screen);

            // The toggle text changes from VOIR to MASQUER after expanding, so TapText gets the
            // current text each time. Collapsing removes detailed features such as Îlot.
            TapText("VOIR TOUTES LES CARACTÉRISTIQUES");
            Assert.Contains("\nÉlectricité\nBois\nCuisine\nÎlot\n", Screen());
            TapText("MASQUER LES CARACTÉRISTIQUES DÉTAILLÉES");
            Assert.DoesNotContain("Îlot", Screen());
        }

        [Fact]
        public void DescriptionSection_WithoutDetailedFeaturesOrRooms_HidesTheToggleAndTheRoomsTitle()
        {
            Start();
            Open("1004");
            // Listing 1004 has rooms but no detailed features, so it shows no toggle. Listing 1011
            // is the reverse and hides the rooms title.
            Assert.DoesNotContain("VOIR TOUTES LES CARACTÉRISTIQUES", Screen());
            Assert.Contains("Dimensions des pièces", Screen());

            TapBack();
            Open("1011");
            Assert.Contains("VOIR TOUTES LES CARACTÉRISTIQUES", Screen());
            Assert.DoesNotContain("Dimensions des pièces", Screen());
        }

        [Fact]
        public void CostsSection_ShowsEachCostTheTotalsAndIncomes_PartnerLinksOpenTheBrowser()
        {
            Start();
            Open("1003");
            TapText("Coûts");
            var screen = Screen();
            // Each cost shows a monthly and an annual amount. For example, 385 $ a month gives 385
            // × 12 = 4 620 $ a year.
            Assert.Contains("Dépenses\nTaxes municipales\nMensuel\n385 $\nAnnuel\n4 620 $\nTaxes scolaires\n", screen);
            Assert.Contains("Total des coûts connus\nMensuel\n620,00 $\nAnnuel\n7\u00a0440,00 $\n", screen);
            Assert.Contains("Revenus de la propriété\nRevenus\nLogement 1\nMensuel\n1 050 $\nAnnuel\n12 600 $\n", screen);
            // The visible ad unit follows the section: Cost here, while the map test sees
            // Description on opening and Map after switching.
            Assert.Equal("/AD_NETWORK_CODE/APP_QC_Listing_Cost_Smart", ShownAdUnit());

            TapText("Obtenir une soumission d'assurance habitation");
            // The partner link both logs an analytics click and opens the browser with source and
            // lang in the query.
            Assert.Contains("analytics: Click ZaldeFen_Listing_Click", Output);
            Assert.Contains("open https://www.zaldefen.example/fr/assurance-habitation?source=app&lang=fr", Output);
        }

        [Fact]
        public void MapSection_ShowsTheListingsMarker_ItAndOpenInMapOpenTheMapsLink()
        {
            Start();
            Open("1001");
            Assert.Equal("/AD_NETWORK_CODE/APP_QC_Listing_Description_Smart", ShownAdUnit());
            TapText("Carte");
            // The marker line renders the coordinates with decimal commas, while the zoom line
            // uses dots, so both are asserted as rendered.
            Assert.Contains("[Ouvrir dans Plans]\n[map zoom 15 at 46.8112,-71.2252]\nmarker  46,8112,-71,2252 (ResidentialMarker)\n", Screen());
            Assert.Equal("/AD_NETWORK_CODE/APP_QC_Listing_Map_Smart", ShownAdUnit());
            Assert.Contains("analytics: Screen ZaldeFen_Listing_View", Output);

            Tap(Find<Syncfusion.SfMaps.XForms.SfMaps>().Parent as View);
            Tap(Find<Button>(b => b.Text == "Ouvrir dans Plans"));
            // Tapping the map's parent view and tapping the Ouvrir dans Plans button each open the
            // same maps URL. Split yields occurrences + 1 pieces, so the subtraction gives exactly
            // 2.
            Assert.Equal(2, Output.Split("open https://www.google.com/maps/search/?api=1&query=46.8112,-71.2252").Length - 1);
        }

        [Fact]
        public void ContactOwner_DialsTheNumbersAndEmailsTheSeller()
        {
            Start();
            Open("1001");
            Tap(Find<Button>(b => b.Text == "Contacter le propriétaire"));
            // The popup lists the phone, mobile and email entries of listing 1001.
            Assert.Contains("popup:\nContacter le propriétaire\nTéléphone\n418-555-0101\nCellulaire\n418-555-0111\nCourriel\n", Screen());

            TapText("Téléphone");
            TapText("Cellulaire");
            TapText("Courriel");
            Assert.Contains("dial 418-555-0101", Output);
            Assert.Contains("dial 418-555-0111", Output);
            // The email action is logged with the seller address and the listing title.
            Assert.Contains("email seller@mail.example Maison à vendre à Québec", Output);
        }

        [Fact]
        public void ContactOwner_WithoutAMobileNumber_AlertsThatNoNumberIsAvailable()
        {
            Start();
            Open("1002");
            Tap(Find<Button>(b => b.Text == "Contacter le propriétaire"));
            TapText("Cellulaire");
            // Listing 1002 has no mobile number. Tapping Cellulaire raises exactly one alert with
            // an empty title, and no dial reaches Output.
            Assert.Equal(new[] { "alert:  | Aucun numéro de téléphone n'est disponible. | OK" }, Phone.Alerts);
            Assert.DoesNotContain("dial", Output);
        }

        [Fact]
        public void VirtualTour_ShowsTheTourInAWebView_BackClosesIt()
        {
            Start();
            Open("1005");
            Assert.Contains("\nVisite virtuelle\n", Screen());
            TapText("Visite virtuelle");
            Assert.Contains("[web https://tour.homesale.example/1005]", Screen());
            // Retour closes the tour view and returns to the detail.
            TapText("Retour");
            Assert.Contains("N° 1005", Screen());
        }

        [Fact]
        public void Detail_BackClosesIt_ANewSizeReloadsIt()
        {
            Start();
            Open("1001");
            var loads = ApiServer.Requests.Count(r => r.StartsWith("GET /listings/1001 "));
            // Resizing to 823 by 411 must refetch the listing exactly once more, counted against
            // the total taken right after opening.
            Phone.Resize(823, 411);
            Assert.Equal(loads + 1, ApiServer.Requests.Count(r => r.StartsWith("GET /listings/1001 ")));
            Assert.Contains("N° 1001", Screen());

            TapBack();
            // Closing the detail returns to the tabbed main page with the Carte tab selected.
            Assert.Contains("tabs: [Carte]", Screen());
        }
    }
}
