/*
 * Shows starred listings and hands user actions to its view model. The view model's OnAppearing
 * runs when the page appears and again through WakeUp. Selecting a row opens its detail by id, and
 * a context-menu delete passes the row's listing on.
 */
using Xamarin.Forms;
using System;
using Xamarin.Forms.Xaml;
using CyreDor.Controls;
using CyreDor.ViewModels.StarredListing;
using CyreDor.Converters;
using CyreDor.Models.Api.Listing;
using CyreDor.Views.Base;
using System.Threading.Tasks;

namespace CyreDor.Views.StarredListing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StarredListingsPage : PageBase<StarredListingsViewModel>
    {
        public StarredListingsPage()
        {
            InitializeComponent();
            BindingContext = ViewModel;
            
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.OnAppearing();
        }

        /// <summary>
        /// Lets callers rerun the appearing logic when the page is not shown again.
        /// </summary>
        public async Task WakeUp()
        {
            await ViewModel.OnAppearing();
        }

        async void ListingSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // A null selection or one of another type is ignored.
            if (!(args.SelectedItem is ListingListItemModel listing))
            {
                return;
            }

            ViewModel.GoToDetailCommand.Execute(listing.Id);

        }

        public void OnDelete(object sender, EventArgs e)
        {
            // The `as` cast leaves null when the menu item's parameter is not a listing, so
            // nothing is deleted.
            var listing = ((MenuItem)sender).CommandParameter as ListingListItemModel;
            if (listing == null)
            {
                return;
            }

            ViewModel.OnDelete(listing);
        }

    }
}
