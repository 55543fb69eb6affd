/*
 * Loads listing search results for the list screen and pages through them using the next link
 * stored in the session search parameters. A first load replaces Listings, and a load-more call
 * appends to it. Both choose a photo URL for each listing and insert null entries into each page.
 * Reloads happen on appearing, on the filter screen's "Refresh" message, and on region or city
 * messages from the search screen, which first move Session.Instance.CurrentCenterPositionOnMap. A
 * counter lets only the newest first-page load publish its results.
 */
using CyreDor.Core;
using CyreDor.Helpers;
using CyreDor.Models.Api;
using CyreDor.Models.Api.Listing;
using CyreDor.Models.Enums;
using CyreDor.Services.Application;
using CyreDor.Services.GoogleAnalytics;
using CyreDor.Services.Listing;
using CyreDor.Services.Messaging;
using CyreDor.Services.Navigation;
using CyreDor.Services.Region;
using CyreDor.ViewModels.Base;
using CyreDor.ViewModels.Filter;
using CyreDor.ViewModels.Search;
using DynamicData;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ListingDetailPage = CyreDor.Views.Listing.ListingDetailPage;

namespace CyreDor.ViewModels.Listing
{
    public class ListingsViewModel : ViewModelBase
    {
        #region Private Properties
        private readonly IListingService _listingService;
        private readonly IRegionService _regionService;
        private readonly INavigationService _navigationService;
        private readonly IMessagingService _messagingService;
        private readonly IGoogleAnalyticsService _googleAnalyticsService;
        private readonly IApplicationService _applicationService;
        /// <summary>
        /// Counts the first-page loads started. Each LoadListings call keeps its own number and
        /// drops its result if a newer load has begun since.
        /// </summary>
        private int _loads;
        #endregion

        #region Public Properties
        public Xamarin.Forms.Command LoadListingsCommand { get; set; }
        public Xamarin.Forms.Command LoadMoreCommand { get; set; }
        public Xamarin.Forms.Command GoToDetailCommand { get; set; }
        public Xamarin.Forms.Command ToggleMapViewCommand { get; set; }

        private ObservableCollection<ListingListItemModel> _listings;
        public ObservableCollection<ListingListItemModel> Listings
        {
            get => _listings;
            set => this.RaiseAndSetIfChanged(ref _listings, value);
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set => this.RaiseAndSetIfChanged(ref _isBusy, value);
        }

        private bool _isVisible;
        public bool IsVisible
        {
            get => _isVisible;
            set => this.RaiseAndSetIfChanged(ref _isVisible, value);
        }

        private double _imageHeight;
        public double ImageHeight
        {
            get => _imageHeight;
            set => this.RaiseAndSetIfChanged(ref _imageHeight, value);
        }
        #endregion

        #region Constructor
        public ListingsViewModel(IListingService listingService,
                                 INavigationService navigationService,
                                 IRegionService regionService,
                                 IMessagingService messagingService,
                                 IGoogleAnalyticsService googleAnalyticsService,
                                 IApplicationService applicationService)
        {
            _listingService = listingService;
            _regionService = regionService;
            _navigationService = navigationService;
            _messagingService = messagingService;
            _googleAnalyticsService = googleAnalyticsService;
            _applicationService = applicationService;
            Listings = new ObservableCollection<ListingListItemModel>();

            // Subscriptions are made once in the constructor. FilterViewModel sends "Refresh"
            // after it applies filters, and the region and city messages carry an id or a
            // free-text result.
            _messagingService.Subscribe<FilterViewModel>(this, "Refresh", async sender =>
                                                         {
                                                             await this.LoadListings();
                                                         });

            _messagingService.Subscribe<SearchViewModel, string>(this, "GoToRegion", async (sender, id) =>
                                                                 {
                                                                     await this.UpdateRegionLocation(id);
                                                                 });

            _messagingService.Subscribe<SearchViewModel, FreeTextResult>(this, "GoToCity", async (sender, freeTextResult) =>
                                                                         {
                                                                             await this.UpdateCityLocation(freeTextResult);
                                                                         });

            this.LoadListingsCommand = new Command(async () => await LoadListings());
            this.LoadMoreCommand = new Command(async () => await LoadMore());
            this.ToggleMapViewCommand = new Command(async () => await ToggleMapView());
            GoToDetailCommand = new Command<string>(GoToDetail);

            double screenWidth = _applicationService.ScreenWidth();
            int imageXMargins = 40;

            // Keeps a 4:3 ratio on the screen width minus 40 units of margin. For a width of 400
            // this gives (400 - 40) * 3 / 4 = 270.
            ImageHeight = ((screenWidth - imageXMargins) * 3) / 4;
        }
        #endregion

        #region Public Methods
        public async Task OnAppearing()
        {
            _googleAnalyticsService.TrackScreen(ScreenName.SearchList);
            await this.LoadListings();
        }

        public async Task LoadListings()
        {
            // The number is taken before the first await. A load started during this request, for
            // example by a message, then increments _loads and makes this one stale.
            int load = ++_loads;
            IsBusy = true;
            IsVisible = false;

            // Cleared before the request so that, if the answer is empty or null, LoadMore finds
            // no link and does nothing.
            Session.Instance.SearchParameters.next_url = null;
            Session.Instance.SearchParameters.SkipGeoLocationBoundaryProperties = true;

            ListingListModel model = await _listingService.GetListingsAs<ListingListModel>(null);
            // The answer to an older load is dropped.
            if (load != _loads)
                return;
            // When there are no results, IsVisible, which was set to false above, is flipped to
            // true by ToggleNoItemLabel, and Listings keeps its previous contents.
            if (model == null || model.Listings.Count == 0)
            {
                this.ToggleNoItemLabel();
                IsBusy = false;
                return;
            }

            Session.Instance.SearchParameters.next_url = model.Links.Next;

            foreach (ListingListItemModel item in model.Listings.Where(x => x.Photos != null && x.Photos.Any()))
            {
                // Uses the one photo flagged primary, or else the first photo. SingleOrDefault
                // throws if more than one photo is flagged primary. Listings without photos keep
                // their PrimaryPhotoUrl.
                Photo photo = item.Photos.SingleOrDefault(x => x.IsPrimary)
                            ?? item.Photos.First();

                item.PrimaryPhotoUrl = _listingService.GetPhotoUrl(photo,
                                                                   model.PhotoBaseUrls,
                                                                   item.Source,
                                                                   PhotoFormat.Format1024);
            }

            AddAds(model.Listings);
            Listings = new ObservableCollection<ListingListItemModel>(model.Listings);

            IsBusy = false;
        }

        /// <summary>
        /// Inserts null entries into the page in place. With more than 7 items it inserts at index
        /// 7 and then at index 2; with 3 to 7 items only at index 2; with 2 or fewer, none.
        /// Inserting at 7 first keeps that index relative to the original order: for 10 items the
        /// nulls land before original items 2 and 7, at positions 2 and 8.
        /// </summary>
        private void AddAds(IList<ListingListItemModel> listings)
        {
            if (listings.Count > 7)
            {
                listings.Insert(7, null);
                listings.Insert(2, null);
            }
            else if (listings.Count > 2)
            {
                listings.Insert(2, null);
            }
        }

        /// <summary>
        /// Uses no load counter, unlike LoadListings. AddAds runs on each page separately, so null
        /// entries repeat at the same offsets within every appended page.
        /// </summary>
        public async Task LoadMore()
        {
            // If next_url is null, all of the listing have been retrieved
            if (string.IsNullOrEmpty(Session.Instance.SearchParameters.next_url))
                return;

            // IsBusy is changed only on Android during paging; on other platforms it keeps its
            // current value.
            if (Device.RuntimePlatform == Device.Android)
                IsBusy = true;

            ListingListModel model = await _listingService.GetListingsAs<ListingListModel>(Session.Instance.SearchParameters.next_url);
            if (model == null || model.Listings.Count == 0)
            {
                if (Device.RuntimePlatform == Device.Android)
                    IsBusy = false;
                return;
            }

            // The new link is stored before the page is processed, so the next LoadMore continues
            // from here. A null link stops paging at the check above.
            Session.Instance.SearchParameters.next_url = model.Links.Next;

            foreach (ListingListItemModel item in model.Listings.Where(x => x.Photos != null && x.Photos.Any()))
            {
                Photo photo = item.Photos.SingleOrDefault(x => x.IsPrimary)
                            ?? item.Photos.First();

                item.PrimaryPhotoUrl = _listingService.GetPhotoUrl(photo,
                                                                   model.PhotoBaseUrls,
                                                                   item.Source,
                                                                   PhotoFormat.Format1024);
            }

            AddAds(model.Listings);
            Listings.AddRange(model.Listings);

            if (Device.RuntimePlatform == Device.Android)
                IsBusy = false;
        }
        #endregion

        #region Private Methods
        private void GoToDetail(string id)
        {
            _navigationService.PushModalAsync(new ListingDetailPage(id),
                                              animated: true);
        }

        private async Task ToggleMapView()
        {
            await _navigationService.PopToRoot(true);
        }

        /// <summary>
        /// Flips IsVisible rather than setting it, so the result depends on the current value.
        /// LoadListings sets it to false just before calling, which makes it true.
        /// </summary>
        public void ToggleNoItemLabel()
        {
            IsVisible = !IsVisible;
        }

        /// <summary>
        /// Acts only when the listings page is on top of the navigation stack. Last throws on an
        /// empty stack, and Single throws unless exactly one region has the id. The map centre is
        /// stored as a Point with longitude as X and latitude as Y, then the listings reload.
        /// </summary>
        private async Task UpdateRegionLocation(string regionId)
        {
            if (!(_navigationService.NavigationStack.Last() is Views.Listing.ListingsPage))
                return;

            IsBusy = true;
            Models.Api.Region region = _regionService.Regions.Data.Single(x => x.Id == regionId);
            Session.Instance.CurrentCenterPositionOnMap = new Point(region.Attributes.Longitude,
                                                                    region.Attributes.Latitude);

            await this.LoadListings();
        }

        /// <summary>
        /// Centres the map on the first listing returned for the city. If the city has none, it
        /// falls back to the region given in the free-text result through UpdateRegionLocation.
        /// </summary>
        private async Task UpdateCityLocation(FreeTextResult freeTextResult)
        {
            if (!(_navigationService.NavigationStack.Last() is Views.Listing.ListingsPage))
                return;

            IsBusy = true;
            string cityId = freeTextResult.Id;
            ListingsResponse listingResponse = await this._listingService.GetListingByCity(cityId);

            if (!listingResponse.Data.Any())
            {
                await UpdateRegionLocation(freeTextResult.Attributes.RegionId.ToString());
            }
            else
            {
                Datum item = listingResponse.Data.First();
                Session.Instance.CurrentCenterPositionOnMap = new Point(item.Attributes.Longitude,
                                                                        item.Attributes.Latitude);
            }

            await this.LoadListings();
        }
        #endregion
    }
}
