/*
 * Builds the listing description section in code once the binding context becomes a
 * ListingDetailViewModel: a label pair for each feature, then room blocks grouped by storey.
 * OnBindingContextChanged fills the Features and RoomDetails containers, and it hides
 * ShowDetailedFeaturesLabel when the listing has no detailed features. The event handler
 * ShowDetailedFeatures relies on the view model stored by that method, and it alternately builds
 * and clears the DetailedFeatures container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyreDor.Resources;
using CyreDor.ViewModels.Listing;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyreDor.Views.Listing.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Description : ContentView
    {
        /// <summary>
        /// Set on each binding context change; ShowDetailedFeatures reads Listing from it.
        /// </summary>
        private ListingDetailViewModel Viewmodel;

        public Description()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The as-cast yields null for any other context type, so nothing is built.
            Viewmodel = this.BindingContext as ListingDetailViewModel;

            if (Viewmodel == null || Viewmodel.Listing == null)
            {
                return;
            }

            // New stacks are appended to the existing children, and nothing here clears Features
            // or RoomDetails first.
            foreach (var feature in Viewmodel.Listing.Features)
            {
                var stack = new StackLayout { Padding = new Thickness(0, 10, 0, 10)};
                var title = new Label() { Style = (Style)Xamarin.Forms.Application.Current.Resources["default"], Text = feature.Key };
                var description = new Label() { Style = (Style)Xamarin.Forms.Application.Current.Resources["H3"], Text = feature.Value };
                stack.Children.Add(title);
                stack.Children.Add(description);
                Features.Children.Add(stack);
            }

            // GroupBy keeps storeys in order of first appearance and rooms in their original
            // order, so rooms on storeys A, B, A give block A with two rooms, then block B.
            foreach (var storey in Viewmodel.Listing.RoomDetails.GroupBy(x => x.Storey))
            {
                var storeyStack = new StackLayout { Padding = new Thickness(0, 10, 0, 10) };
                var separator = new BoxView { Style = (Style)Xamarin.Forms.Application.Current.Resources["separator"] };
                var title = new Label() { Style = (Style)Xamarin.Forms.Application.Current.Resources["H2.5"], Text = storey.Key };
                
                storeyStack.Children.Add(title);
                storeyStack.Children.Add(separator);

                foreach (var room in storey)
                {
                    var stack = new StackLayout { Padding = new Thickness(0, 10, 0, 10) };
                    var roomName = new Label() { Style = (Style)Xamarin.Forms.Application.Current.Resources["H3"], Text = room.Room };
                    var roomDimensions = new Label() { Style = (Style)Xamarin.Forms.Application.Current.Resources["default"], Text = room.Dimensions.DisplayLong };
                    var roomFlooring = new Label() { Style = (Style)Xamarin.Forms.Application.Current.Resources["default"], Text = room.Flooring };

                    stack.Children.Add(roomName);
                    stack.Children.Add(roomDimensions);
                    stack.Children.Add(roomFlooring);

                    storeyStack.Children.Add(stack);
                }

                RoomDetails.Children.Add(storeyStack);
            }

            // With no rooms, the heading is blanked by emptying its text rather than hidden.
            if(!RoomDetails.Children.Any())
            {
                RoomDetailsTitle.Text = "";
            }

            // The check uses the string form, so an empty JSON array, which prints as "[]", also
            // hides the toggle.
            if (Viewmodel.Listing.DetailedFeatures == null || Viewmodel.Listing.DetailedFeatures.ToString() == "[]")
            {
                ShowDetailedFeaturesLabel.IsVisible = false;
                return;
            }
        }

        private void ShowDetailedFeatures(object sender, EventArgs e)
        {
            // An empty container means the details are collapsed. Each JSON key becomes a stack
            // with its name label, followed by one label per string in its list.
            if (DetailedFeatures.Children.Count == 0)
            {
                foreach (var feature in JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(Viewmodel.Listing.DetailedFeatures.ToString()))
                {
                    var stack = new StackLayout { Padding = new Thickness(0, 10, 0, 10) };
                    var title = new Label() { Style = (Style)Xamarin.Forms.Application.Current.Resources["default"], Text = feature.Key };
                    stack.Children.Add(title);

                    foreach (var description in feature.Value)
                    {
                        var featureLabel = new Label() { Style = (Style)Xamarin.Forms.Application.Current.Resources["H3"], Text = description };
                        stack.Children.Add(featureLabel);
                    }

                    DetailedFeatures.Children.Add(stack);
                }

                ShowDetailedFeaturesLabel.Text = Strings.ListingDetail_HideDetailedFeatures.ToUpper();
            }
            else
            {
                // Collapsing discards the labels, so the next expand deserializes and rebuilds
                // them again.
                DetailedFeatures.Children.Clear();
                ShowDetailedFeaturesLabel.Text = Strings.ListingDetail_ShowAllFeatures.ToUpper();
            }
        }
    }
}
