/*
 * Code-behind for a Xamarin.Forms page that shows listings and sends a tapped listing's Id to its
 * view model's detail command.
 */
using System;

using CyreDor.Models.Api.Listing;
using CyreDor.ViewModels.Listing;
using CyreDor.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyreDor.Views.Listing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListingsPage : PageBase<ListingsViewModel>
    {

        public ListingsPage()
        {
            InitializeComponent();

            // Bindings declared in the XAML resolve against the view model supplied by PageBase.
            BindingContext = ViewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.OnAppearing();
        }

        async public void ListingSelected(object sender, SelectedItemChangedEventArgs args)
        {
            ListingListItemModel listing = args.SelectedItem as ListingListItemModel;
            // Returns early when the selection is cleared, including the null assigned below, or
            // is not a listing item.
            if (listing == null)
            {
                return;

            }

            ViewModel.GoToDetailCommand.Execute(listing.Id);

            // Clearing the selection lets the same row be tapped again later.
            ItemsListView.SelectedItem = null;
        }
    }
}
