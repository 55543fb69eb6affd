/*
 * Loads the user's starred listings for display: the id string stored under
 * Constants.StarredListingKey in Application.Current.Properties is passed to IListingService, and
 * each returned listing with photos gets a primary photo URL before the collection is replaced.
 * IsBusy covers the load, and IsVisible drives the no-items label. Deleting removes the id through
 * IStarredListingService and the item from Listings, and commands lead to a listing's detail page
 * or to the map page.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CyreDor.ViewModels.Base;
using CyreDor.Services.Listing;
using CyreDor.Services.Navigation;
using CyreDor.Services.StarredListing;
using CyreDor.Services.Messaging;
using CyreDor.Models.Api.Listing;
using CyreDor.Services.GoogleAnalytics;
using CyreDor.Views.Listing;
using Xamarin.Forms;
using CyreDor.Services.Application;
using CyreDor.Models.Enums;
using CyreDor.Views.Map;

namespace CyreDor.ViewModels.StarredListing
{
    public class StarredListingsViewModel : ViewModelBase
    {
        private readonly IListingService _listingService;
        private readonly INavigationService _navigationService;
        private readonly IStarredListingService _starredListingService;
        private readonly IMessagingService _messagingService;
        private readonly IGoogleAnalyticsService _googleAnalyticsService;
        private readonly IApplicationService _applicationService;
        private double _imageHeight;
        public double ImageHeight
        {
            get { return _imageHeight; }
            set { RaiseAndSetIfChanged(ref _imageHeight, value); }
        }
        private ObservableCollection<ListingListItemModel> _listings;
        public ObservableCollection<ListingListItemModel> Listings
        {
            get { return _listings; }
            set { RaiseAndSetIfChanged(ref _listings, value); }
        }
        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { RaiseAndSetIfChanged(ref _isBusy, value); }
        }
        /// <summary>
        /// Flipped, not set, by ToggleNoItemLabel; OnAppearing resets it to false first, so each
        /// flip that follows shows the label.
        /// </summary>
        private bool _isVisible;
        public bool IsVisible
        {
            get { return _isVisible; }
            set { RaiseAndSetIfChanged(ref _isVisible, value); }
        }

        public Command GoToDetailCommand { get; set; }
        public Command ToggleMapViewCommand { get; set; }

        public StarredListingsViewModel(IListingService listingService,
            INavigationService navigationService,
            IStarredListingService starredListingService,
            IMessagingService messagingService,
            IGoogleAnalyticsService googleAnalyticsService,
            IApplicationService applicationService)
        {
            _listingService = listingService;
            _navigationService = navigationService;
            _starredListingService = starredListingService;
            _messagingService = messagingService;
            _googleAnalyticsService = googleAnalyticsService;
            _applicationService = applicationService;

            Listings = new ObservableCollection<ListingListItemModel>();

            ToggleMapViewCommand = new Command(async () => await ToggleMapView());
            GoToDetailCommand = new Command<string>(GoToDetail);
        }
        public async Task OnAppearing()
        {
            _googleAnalyticsService.TrackScreen(ScreenName.Favourites);

            IsBusy = true;
            IsVisible = false;
            double width = _applicationService.ScreenWidth();
            const int padding = 40;
            // Photos keep a 4:3 ratio inside 40 units of padding; a width of 400 gives (400 - 40)
            // * 3 / 4 = 270. The arithmetic is in double, so nothing is truncated.
            ImageHeight = (width - padding) * 3 / 4;

            var ids = Application.Current.Properties[Constants.StarredListingKey] as string;
            // An empty id string has no characters, so it counts as no starred listings and the
            // request is skipped.
            if (!ids.Any())
            {
                ToggleNoItemLabel();
                IsBusy = false;
                return;
            }

            var listings = await _listingService.GetStarredListings<ListingListModel>(ids);

            // A null reply only ends the busy state: the label stays hidden and the previous
            // Listings remain.
            if (listings == null)
            {
                IsBusy = false;
                return;
            }

            if(listings.Listings.Count == 0)
            {
                ToggleNoItemLabel();
                IsBusy = false;
                return;
            }
            
            // Listings without photos are skipped and keep PrimaryPhotoUrl as returned. The photo
            // marked primary is preferred, falling back to the first; SingleOrDefault expects at
            // most one photo marked primary.
            foreach (var listing in listings.Listings.Where(x => x.Photos != null && x.Photos.Any()))
            {
                var photo = listing.Photos.SingleOrDefault(x => x.IsPrimary) ?? listing.Photos.First();
                listing.PrimaryPhotoUrl = _listingService.GetPhotoUrl(photo, listings.PhotoBaseUrls, listing.Source, PhotoFormat.Format1024);
            }
            // Assigning a new collection goes through the setter, which raises one change for the
            // whole list.
            Listings = new ObservableCollection<ListingListItemModel>(listings.Listings);
            IsBusy = false;
        }
        private void GoToDetail(string id)
        {
            // The push is not awaited, so the command returns before the detail page is shown.
            _navigationService.PushModalAsync(new ListingDetailPage(id), true);
        }
        public void OnDelete(ListingListItemModel listing)
        {
            _starredListingService.Remove(listing.Id);
            Listings.Remove(listing);

            // Removing the last item shows the no-items label; this relies on IsVisible still
            // being false from the load.
            if (!Listings.Any())
            {
                ToggleNoItemLabel();
            }
        }
        private async Task ToggleMapView()
        {
            await _navigationService.PushPageThenPopLastOne(new MapPage(), true);
        }
        private void ToggleNoItemLabel()
        {
            IsVisible = !IsVisible;
        }
    }
}
