/*
 * Drives a map page that shows region clusters at low zoom and listing markers at higher zoom,
 * with a listing preview popup. OnAppearing loads the region cluster markers once and centres the
 * map on the user. Map pan events are debounced by a one-shot timer, which writes the visible
 * bounds into the shared Session.Instance search parameters and then reloads listings by diffing
 * them against the markers already shown. Selecting a listing marker fetches its details into a
 * carousel popup, and messages from the filter, search and preview view models trigger reloads,
 * recentring, closing and reopening of that popup. A recentre request that arrives while another
 * page is on top is deferred through a flag until the next OnAppearing.
 */
using CyreDor.Core;
using CyreDor.Models.Api;
using CyreDor.Models.Api.Listing;
using CyreDor.Models.Enums;
using CyreDor.Services.Application;
using CyreDor.Services.GoogleAnalytics;
using CyreDor.Services.Listing;
using CyreDor.Services.Map;
using CyreDor.Services.Messaging;
using CyreDor.Services.Navigation;
using CyreDor.Services.Region;
using CyreDor.Services.StarredListing;
using CyreDor.SfMaps.Map;
using CyreDor.SfMaps.Markers;
using CyreDor.ViewModels.Base;
using CyreDor.ViewModels.Filter;
using CyreDor.ViewModels.Search;
using CyreDor.Views.Listing;
using CyreDor.Views.Map;
using DynamicData;
using ReactiveUI;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfMaps.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyreDor.ViewModels.Map
{
    public class MapViewModel : ViewModelBase
    {
        #region Private variables & Properties

        public TorneRiaMap TorneRiaMap { get; set; }
        
        public RelativeLayout Layout { get; set; }
        /// <summary>
        /// Bounds from the latest coordinate change. OnTimedEvent reads it, so the timer must only
        /// be started after GeoCoordinateChangedEvent has set it.
        /// </summary>
        private GeoCoordinateChangedEventArgs _lastGeoCoordinateEvent { get; set; }

        /// <summary>
        /// One-shot 200 ms debounce timer. Each coordinate change restarts it, so a burst of pan
        /// events leads to a single reload. Elapsed fires on a worker thread, which is why
        /// OnTimedEvent dispatches to the main thread.
        /// </summary>
        public System.Timers.Timer timer;

        /// <summary>
        /// Loaded once in OnAppearing. Null means not loaded yet, so OnAppearing retries and
        /// ReloadItems returns early.
        /// </summary>
        public IEnumerable<ClusterMarker> RegionMarkers { get; set; }

        /// <summary>
        /// Level from the last accepted zoom change. It is compared with REGION_ZOOM_LEVEL to
        /// decide between region clusters and listing markers.
        /// </summary>
        public int CurrentZoomLevel;

        /// <summary>
        /// At or below this zoom, region clusters are shown. Above it, listings are fetched for the
        /// visible bounds.
        /// </summary>
        public const int REGION_ZOOM_LEVEL = 8;

        public ICommand ToggleListViewCommand { get; set; }
        public ICommand ShowLegendCommand { get; set; }
        public ICommand MoveToCurrentPositionCommand { get; set; }

        private bool _tooManyMarkers;
        /// <summary>
        /// True after a fetch returned more than 120 markers and the layer was cleared instead of
        /// filled.
        /// </summary>
        public bool TooManyMarkers
        {
            get { return _tooManyMarkers; }
            set { this.RaiseAndSetIfChanged(ref _tooManyMarkers, value); }
        }

        private bool _activityIndicatorVisible;
        public bool ActivityIndicatorVisible
        {
            get { return _activityIndicatorVisible; }
            set { this.RaiseAndSetIfChanged(ref _activityIndicatorVisible, value); }
        }

        private readonly INavigationService _navigationService;
        private readonly IFastMapService _fastMapService;
        private readonly IRegionService _regionService;
        private readonly IStarredListingService _starredListingService;
        private readonly IMessagingService _messagingService;
        private readonly IListingService _listingService;
        private readonly IGeolocationService _geolocationService;
        private readonly ISfMapsService _sfMapsService;
        private readonly IGoogleAnalyticsService _googleAnalyticsService;
        private readonly IApplicationService _applicationService;

        /// <summary>
        /// Listings in the preview carousel, in the order they were opened. The whole collection is
        /// handed to the preview page each time an item is added.
        /// </summary>
        private ObservableCollection<ListingDetailModel> _carouselItems;
        private PreviewListingPage _previewListingPage { get; set; }
        /// <summary>
        /// Set when a region or city move arrives while another page is on top. OnAppearing then
        /// recentres on the session's stored centre and clears the flag.
        /// </summary>
        private bool _updateMap { get; set; }

        /// <summary>
        /// True while the preview popup is pushed, so selecting further markers adds to the
        /// carousel instead of pushing the page again.
        /// </summary>
        public bool PreviewModeActive { get; set; }

        #endregion

        public MapViewModel(IFastMapService fastMapService,
                            IRegionService regionService,
                            INavigationService navigationService,
                            IListingService listingService,
                            IGeolocationService geolocationService,
                            IStarredListingService starredListingService,
                            IMessagingService messagingService,
                            ISfMapsService sfMapsService,
                            IGoogleAnalyticsService googleAnalyticsService,
                            IApplicationService applicationService)
        {
            // Services
            this._fastMapService = fastMapService;
            this._regionService = regionService;
            this._listingService = listingService;
            this._navigationService = navigationService;
            this._geolocationService = geolocationService;
            this._starredListingService = starredListingService;
            this._messagingService = messagingService;
            this._sfMapsService = sfMapsService;
            this._googleAnalyticsService = googleAnalyticsService;
            this._applicationService = applicationService;

            // Commands
            ToggleListViewCommand = new Command(async () => await ToggleListView());
            ShowLegendCommand = new Command(async () => await ShowLegend());
            MoveToCurrentPositionCommand = new Command(async () => await MoveToCurrentPosition());

            // Collections
            _carouselItems = new ObservableCollection<ListingDetailModel>();

            // init
            this.TorneRiaMap = this._sfMapsService.InitMap(ZoomLevelChangingEvent, GeoCoordinateChangedEvent, MarkerSelectedEvent);

            // Message subscriptions
            this._messagingService.Subscribe<FilterViewModel>(this, "Refresh", async (sender) => await this.ReloadItems());

            this._messagingService.Subscribe<SearchViewModel, string>(this, "GoToRegion", (sender, id) => this.UpdateRegionLocation(id));

            this._messagingService.Subscribe<SearchViewModel, FreeTextResult>(this, "GoToCity", async (sender, freeTextResult) => await this.UpdateCityLocation(freeTextResult));

            // The id is a listing id. When it is non-empty, the detail page opens after the popup
            // closes.
            this._messagingService.Subscribe<PreviewListingViewModel, string>(this, "ClosePopup", async (sender, id) => await ClosePopup(id));

            this._messagingService.Subscribe<PreviewListingViewModel, int>(this, "ReloadPopup", async (sender, position) => await ReloadPopup(position));

            this.timer = new System.Timers.Timer(200);
            // With AutoReset off, the timer fires once per restart and does not repeat.
            this.timer.AutoReset = false;
            this.timer.Elapsed += OnTimedEvent;
        }

        public async Task OnAppearing()
        {
            this._googleAnalyticsService.TrackScreen(ScreenName.SearchMap);

            if(RegionMarkers == null)
            {
                // Captured before any zoom event arrives, so that OnTimedEvent compares against
                // the real starting level.
                this.CurrentZoomLevel = (int)this.TorneRiaMap.ZoomLevel;

                ActivityIndicatorVisible = true;

                this.RegionMarkers = await this._regionService.GetRegionClusterMarkers();

                // Leaving RegionMarkers null makes the next appearance retry the load.
                if (this.RegionMarkers == null)
                {
                    ActivityIndicatorVisible = false;
                    return;
                }

                TorneRiaMap.TorneriaOSMMapLayer.Markers.AddRange(this.RegionMarkers);

                Session.Instance.UserLocation = await this._geolocationService.GetUserLocation();

                // Recentres only when a location is known and differs from the map's default in
                // both coordinates. If either coordinate equals the default, the map stays where
                // it is.
                if(Session.Instance.UserLocation != null && !Session.Instance.UserLocation.Latitude.Equals(TorneRiaMap.DefaultLatitude) && !Session.Instance.UserLocation.Longitude.Equals(TorneRiaMap.DefaultLongitude))
                {
                    TorneRiaMap.TorneriaOSMMapLayer.GeoCoordinates = new Point(Session.Instance.UserLocation.Latitude, Session.Instance.UserLocation.Longitude);
                    this.TorneRiaMap.ZoomLevel = 15;
                }
                ActivityIndicatorVisible = false;

            } 
            else if (this._updateMap)
            {
                ActivityIndicatorVisible = true;
                // A centre recorded by GeoCoordinateChangedEvent has latitude in Y, so the
                // components are swapped into the latitude-first order used for GeoCoordinates.
                this.TorneRiaMap.TorneriaOSMMapLayer.GeoCoordinates = new Point(Session.Instance.CurrentCenterPositionOnMap.Y, Session.Instance.CurrentCenterPositionOnMap.X);
                this.TorneRiaMap.SetZoom(14);

                this._updateMap = false;
                ActivityIndicatorVisible = false;
            }
        }

        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            // Y is latitude and X is longitude. The bottom-left corner gives the minimums and the
            // top-right corner gives the maximums.
            Session.Instance.SearchParameters.min_latitude = this._lastGeoCoordinateEvent.BottomLeft.Y;
            Session.Instance.SearchParameters.min_longitude = this._lastGeoCoordinateEvent.BottomLeft.X;
            Session.Instance.SearchParameters.max_latitude = this._lastGeoCoordinateEvent.TopRight.Y;
            Session.Instance.SearchParameters.max_longitude = this._lastGeoCoordinateEvent.TopRight.X;

            // The bounds are always saved, but listings reload only above the region zoom. At zoom
            // 8, for example, the clusters stay on screen.
            if (this.CurrentZoomLevel > REGION_ZOOM_LEVEL)
            {
                // ReloadItems changes map markers and bound properties, so it must run on the UI
                // thread rather than on the timer's thread.
                Device.BeginInvokeOnMainThread(async () => await ReloadItems());
            }
        }

        private async Task ToggleListView()
        {
            ListingsPage listingsPage = new ListingsPage();
            await _navigationService.Push(listingsPage);
        }

        private async Task ShowLegend()
        {
            await PopupNavigation.Instance.PushAsync(new LegendPage(), true);
        }

        private async Task MoveToCurrentPosition()
        {
            ActivityIndicatorVisible = true;
            Session.Instance.UserLocation = await this._geolocationService.GetUserLocation();

            if (Session.Instance.UserLocation == null)
            {
                ActivityIndicatorVisible = false;
                return;
            }

            TorneRiaMap.TorneriaOSMMapLayer.GeoCoordinates = new Point(Session.Instance.UserLocation.Latitude, Session.Instance.UserLocation.Longitude);
            this.TorneRiaMap.SetZoom(15);
            ActivityIndicatorVisible = false;
        }


        private void ZoomLevelChangingEvent(object sender, ZoomLevelChangingEventArgs e)
        {
            // Cancelling stops the user from zooming out below level 6.
            if (e.CurrentLevel < 6)
            {
                e.Cancel = true;
            }
            else
            {
                this.CurrentZoomLevel = e.CurrentLevel;

                // Dropping to 8 or below swaps in the region clusters. Going above 8 leaves the
                // markers untouched until the next bounds change reloads listings.
                if (e.CurrentLevel <= REGION_ZOOM_LEVEL)
                {
                    TorneRiaMap.TorneriaOSMMapLayer.Markers.Clear();
                    TorneRiaMap.TorneriaOSMMapLayer.Markers.AddRange(this.RegionMarkers);
                }
            }
        }

        private void GeoCoordinateChangedEvent(object sender, GeoCoordinateChangedEventArgs args)
        {
            //If the coordinates are the same, there is no reason to reload
            if (Session.Instance.SearchParameters.min_latitude.Equals(args.BottomLeft.Y) && Session.Instance.SearchParameters.min_longitude.Equals(args.BottomLeft.X))
            {
                // Only the bottom-left corner is compared, and only against the values the timer
                // last wrote, so a change still waiting on the timer is not detected.
                return;
            }

            _lastGeoCoordinateEvent = args;
            // The centre is stored immediately, without waiting for the timer, so OnAppearing can
            // restore it later.
            Session.Instance.CurrentCenterPositionOnMap = this._lastGeoCoordinateEvent.Center;
            // Disabling and then re-enabling restarts the 200 ms countdown from zero.
            this.timer.Enabled = false;
            this.timer.Enabled = true;

        }

        private async void MarkerSelectedEvent(object sender, MarkerSelectedEventArgs args)
        {
            // Markers that are not BaseMapMarker, or that have no listing id (such as region
            // clusters), are ignored.
            if ((args.MapMarker as BaseMapMarker)?.ListingId == null)
            {
                return;
            }

            await OpenPopup((args.MapMarker as BaseMapMarker).ListingId);
        }

        private async Task OpenPopup(string id, int position = 0)
        {
            ActivityIndicatorVisible = true;
            ListingDetailModel listingDetailModel = await this._listingService.GetListingAs<ListingDetailModel>(id);

            //Get the primary image
            if (listingDetailModel.Photos != null && listingDetailModel.Photos.Any())
            {
                // Uses the photo flagged as primary, otherwise the first photo.
                Photo photo = listingDetailModel.Photos.SingleOrDefault(x => x.IsPrimary) ?? listingDetailModel.Photos.First();
                PhotoFormat photoFormat = PhotoFormat.Format1024;

                // Tablets get the 1600 format and every other idiom gets 1024.
                if (Device.Idiom.ToString() == "Tablet")
                { 
                    photoFormat = PhotoFormat.Format1600;
                }

                listingDetailModel.PrimaryPhotoUrl = this._listingService.GetPhotoUrl(photo, listingDetailModel.PhotoBaseUrls, listingDetailModel.Source, photoFormat);
            }

            //Square Footage
            string livingSquareFoot = listingDetailModel.LivingSquareFoot;
            // Shows the living area when it is present. Otherwise it shows the lot size, with an
            // icon that matches whichever value is used.
            if (string.IsNullOrEmpty(livingSquareFoot))
            {
                listingDetailModel.LotOrLivingSpaceSize = listingDetailModel.LotSizeSquareFoot;
                listingDetailModel.LotOrLivingSpaceSource = "preview_terrain_vert_small.png";
            }
            else
            {
                listingDetailModel.LotOrLivingSpaceSize =  livingSquareFoot;
                listingDetailModel.LotOrLivingSpaceSource = "preview_aire_habitable_small.png";
            }

            //Is favorite
            List<string> starredListings = this._starredListingService.Get();
            // The star state is read from the ids returned by the starred listing service.
            listingDetailModel.StarredImage = starredListings.Contains(listingDetailModel.Id) ? "favoris_active" : "favoris";



            // Each selection appends an item, so picking several markers while the popup is open
            // builds up the carousel.
            _carouselItems.Add(listingDetailModel);

            if (this._previewListingPage == null)
                this._previewListingPage = new PreviewListingPage();

            _previewListingPage.SetCarouselItems(_carouselItems);

            if (!PreviewModeActive)
            {
                PreviewModeActive = true;
                await PopupNavigation.Instance.PushAsync(_previewListingPage);
            }

            // Set after the items, since the position indexes into the carousel. It defaults to 0,
            // and ReloadPopup passes its own value.
            _previewListingPage.SetPosition(position);
            // Removing and then re-adding keeps exactly one subscription, however many times a
            // popup is opened.
            PopupNavigation.Instance.Popping -= OnPoppingEvent;
            PopupNavigation.Instance.Popping += OnPoppingEvent;
            ActivityIndicatorVisible = false;

        }

        private async void OnPoppingEvent(object sender, PopupNavigationEventArgs e) => await OnPopping(sender, e);

        private async Task OnPopping(object sender, PopupNavigationEventArgs e)
        {
            // A popup dismissed by the user closes through ClosePopup with no id, so no detail
            // page opens.
            if (this._previewListingPage != null)
            {
                await this.ClosePopup(null);
            }
        }

        private async Task ReloadPopup(int position)
        {
            // The ids are copied first because ClosePopup clears the carousel.
            var ids = this._carouselItems.Select(x => x.Id).ToList();

            await ClosePopup(null);

            // Reopens the listings in their original order, each with the same position. The first
            // call pushes the popup and later calls only add items, and every listing's details
            // are fetched again.
            foreach (var id in ids)
            {
                await OpenPopup(id, position);
            }
        }

        private async Task ClosePopup(string id)
        {
            ActivityIndicatorVisible = true;
            // Cleared before PopAllAsync, so the Popping event raised by that call finds null and
            // does not re-enter ClosePopup.
            _previewListingPage = null;
            // Pops every popup on the stack, not only the preview page.
            await PopupNavigation.Instance.PopAllAsync();
            _carouselItems.Clear();
            PreviewModeActive = false;

            if (!string.IsNullOrWhiteSpace(id))
            {
                var navigationPage = new NavigationPage(new ListingDetailPage(id));
                await this._navigationService.PushModalAsync(navigationPage);
            }

            ActivityIndicatorVisible = false;
        }

        private async Task ReloadItems()
        {
            // Does nothing until OnAppearing has loaded the region markers.
            if (this.RegionMarkers == null)
                return;

            this.ActivityIndicatorVisible = true;
            // Makes the fetch use the bounds that OnTimedEvent wrote into the session.
            Session.Instance.SearchParameters.SkipGeoLocationBoundaryProperties = false;

            List<BaseMapMarker> baseMapMarkers = await this._fastMapService.GetItems();

            // More than 120 results clears the layer and raises the flag. Exactly 120 are still
            // displayed.
            if(baseMapMarkers.Count > 120)
            {
                TorneRiaMap.TorneriaOSMMapLayer.Markers.Clear();
                TooManyMarkers = true;
                ActivityIndicatorVisible = false;
                return;
            }
            else
            {
                TooManyMarkers = false;
            }

            var mapMarkersToAdd = new List<BaseMapMarker>();
            var mapMarkersToRemove = new List<MapMarker>();

            var markers = TorneRiaMap.TorneriaOSMMapLayer.Markers;

            //Verify if any listings are already displayed on the map. If so, remove the duplicates in "data"
            if (TorneRiaMap.TorneriaOSMMapLayer.Markers.Count > 0)
            {
                foreach (var marker in markers)
                {
                    if (!baseMapMarkers.Select(x => x.ListingId).Contains(marker.Label))
                    {
                        mapMarkersToRemove.Add(marker);
                    }
                }

                foreach (var baseMapMarker in baseMapMarkers)
                {
                    if (!markers.Select(x => x.Label).Contains(baseMapMarker.ListingId))
                    {
                        mapMarkersToAdd.Add(baseMapMarker);
                    }
                }

                TorneRiaMap.TorneriaOSMMapLayer.Markers.RemoveMany(mapMarkersToRemove);
                TorneRiaMap.TorneriaOSMMapLayer.Markers.AddRange(mapMarkersToAdd);
            }
            else
            {
                // An empty layer takes the whole fetched list.
                TorneRiaMap.TorneriaOSMMapLayer.Markers.AddRange(baseMapMarkers);
            }


            ActivityIndicatorVisible = false;

        }

        private void UpdateRegionLocation(string regionId)
        {
            // Acts only when MapPage is on top of the stack. Otherwise it sets the flag so that
            // OnAppearing recentres later.
            if(!(_navigationService.NavigationStack.Last() is MapPage))
            {
                _updateMap = true;
                return;
            }

            ActivityIndicatorVisible = true;

            // Single requires exactly one loaded region with this id.
            CyreDor.Models.Api.Region region = this._regionService.Regions.Data.Single(x => x.Id == regionId);
            Session.Instance.CurrentCenterPositionOnMap = new Point(region.Attributes.Latitude, region.Attributes.Longitude);
            TorneRiaMap.TorneriaOSMMapLayer.GeoCoordinates = Session.Instance.CurrentCenterPositionOnMap;
            this.TorneRiaMap.SetZoom(14);

            ActivityIndicatorVisible = false;
        }

        private async Task UpdateCityLocation(FreeTextResult freeTextResult)
        {
            if (!(_navigationService.NavigationStack.Last() is MapPage))
            {
                _updateMap = true;
                return;
            }
            ActivityIndicatorVisible = true;

            string cityId = freeTextResult.Id;
            ListingsResponse listings = await this._listingService.GetListingByCity(cityId);

            // A city with no listings falls back to its region's centre, found through its
            // RegionId.
            if(!listings.Data.Any())
            {
                UpdateRegionLocation(freeTextResult.Attributes.RegionId.ToString());
                return;
            }

            // Centres on the first listing returned for the city, at zoom 14.
            var listing = listings.Data.First();
            Session.Instance.CurrentCenterPositionOnMap = new Point(listing.Attributes.Latitude, listing.Attributes.Longitude);
            
            TorneRiaMap.TorneriaOSMMapLayer.GeoCoordinates = Session.Instance.CurrentCenterPositionOnMap;
            this.TorneRiaMap.SetZoom(14);

            ActivityIndicatorVisible = false;

        }
    }
}
