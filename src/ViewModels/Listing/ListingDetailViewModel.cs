/*
 * Drives the listing detail screen. OnAppearing fetches the listing by id and moves the primary
 * photo to the front. It sets the star icon from the saved starred list and builds carousel items
 * from 1024-format photos. User actions arrive as commands that toggle the starred state, share
 * the listing URL, or open maps, links, the virtual tour, a contact popup, or a fullscreen viewer
 * built from 1600-format photos. Most commands read Listing, so they need OnAppearing to have
 * loaded it first. The view model is also the owner of the animations that fade the photo
 * description in and out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using CyreDor.Models.Api;
using CyreDor.Models.Api.Listing;
using CyreDor.Models.Enums;
using CyreDor.Services.Listing;
using CyreDor.Services.Navigation;
using CyreDor.Services.StarredListing;
using CyreDor.Views.Listing;
using System.Collections.ObjectModel;
using CyreDor.Services.Application;
using CyreDor.ViewModels.Base;
using Rg.Plugins.Popup.Services;
using CyreDor.Services.GoogleAnalytics;

namespace CyreDor.ViewModels.Listing
{
    public class ListingDetailViewModel : ViewModelBase, IAnimatable
    {
        private readonly IListingService _listingService;
        private readonly INavigationService _navigationService;
        private readonly IStarredListingService _starredListingService;
        private readonly IApplicationService _applicationService;
        private readonly IGoogleAnalyticsService _googleAnalyticsService;

        private double _imageHeight;
        public double ImageHeight
        {
            get => _imageHeight;
            set => this.RaiseAndSetIfChanged(ref _imageHeight, value);
        }

        private string _AdUnit;
        public string AdUnit
        {
            get => _AdUnit;
            set => this.RaiseAndSetIfChanged(ref _AdUnit, value);
        }

        private string _listingId;
        public string ListingId
        {
            get => _listingId;
            set => this.RaiseAndSetIfChanged(ref _listingId, value);
        }

        private ObservableCollection<CarouselItem> _carouselItems;
        public ObservableCollection<CarouselItem> CarouselItems
        {
            get => _carouselItems;
            set => this.RaiseAndSetIfChanged(ref _carouselItems, value);
        }

        private string _starredImage;
        public string StarredImage
        {
            get => _starredImage;
            set => this.RaiseAndSetIfChanged(ref _starredImage, value);
        }

        private double _descriptionOpacity;
        public double DescriptionOpacity
        {
            get => _descriptionOpacity;
            set => this.RaiseAndSetIfChanged(ref _descriptionOpacity, value);
        }

        private double _descriptionArrowOpacity;
        public double DescriptionArrowOpacity
        {
            get => _descriptionArrowOpacity;
            set => this.RaiseAndSetIfChanged(ref _descriptionArrowOpacity, value);
        }

        /// <summary>
        /// Holds the text "True" or "False" rather than a bool. OnAppearing, ShowDescription and
        /// CloseDescription switch it between the two.
        /// </summary>
        private string _descriptionInputTransparent;
        public string DescriptionInputTransparent
        {
            get => _descriptionInputTransparent;
            set => this.RaiseAndSetIfChanged(ref _descriptionInputTransparent, value);
        }

        private string _itemSelectedDescription;
        public string ItemSelectedDescription
        {
            get => _itemSelectedDescription;
            set => this.RaiseAndSetIfChanged(ref _itemSelectedDescription, value);
        }

        private bool _hasVirtualTour;
        public bool HasVirtualTour 
        { 
            get => _hasVirtualTour; 
            set => this.RaiseAndSetIfChanged(ref _hasVirtualTour, value);
        }

        private ListingDetailModel _listing;
        public ListingDetailModel Listing
        {
            get => _listing;
            set => this.RaiseAndSetIfChanged(ref _listing, value);
        }

        private string _inventoryType;
        public string InventoryType
        {
            get => _inventoryType;
            set => this.RaiseAndSetIfChanged(ref _inventoryType, value);
        }

        /// <summary>
        /// Last position reported through CarouselPositionChangedCommand, and the start index that
        /// GoToFullScreenViewer passes to the viewer.
        /// </summary>
        private int CarouselCurrentIndex { get; set; }

        public ICommand OpenInMapCommand { get; set; }

        public ICommand GoBackToListingCommand { get; set; }

        public ICommand AddToFavoriteCommand { get; set; }

        public ICommand ShareCommand { get; set; }

        public ICommand GoToFullScreenViewerCommand { get; set; }

        public ICommand CarouselPositionChangedCommand { get; set; }

        public ICommand ContactCommand { get; set; }

        public ICommand ShowDescriptionCommand { get; set; }

        public ICommand CloseDescriptionCommand { get; set; }

        public ICommand VirtualTourTapCommand { get; set; }

        public ICommand OpenUriCommand { get; set; }

        public ListingDetailViewModel(IListingService listingService, INavigationService navigationService, IStarredListingService starredListingService,
            IApplicationService applicationService, IGoogleAnalyticsService googleAnalyticsService)
        {
            _listingService = listingService;
            _navigationService = navigationService;
            _starredListingService = starredListingService;
            _applicationService = applicationService;
            _googleAnalyticsService = googleAnalyticsService;

            CarouselItems = new ObservableCollection<CarouselItem>();

            OpenInMapCommand = new Command(OpenInMap);
            GoBackToListingCommand = new Command(GoBackToListing);
            AddToFavoriteCommand = new Command(async () => await AddToFavorite());
            ShareCommand = new Command(async () => await Share());
            GoToFullScreenViewerCommand = new Command<int>(async index => await GoToFullScreenViewer(index));
            CarouselPositionChangedCommand = new Command<PositionChangedEventArgs>(CarouselPositionChanged);
            ContactCommand = new Command(async () => await OpenContactPopup());
            CloseDescriptionCommand = new Command(CloseDescription);
            ShowDescriptionCommand = new Command<string>((description) => ShowDescription(description));
            VirtualTourTapCommand = new Command(async () => await OpenVirtualTour());
            OpenUriCommand = new Command<string>(OpenLink);
        }

        /// <summary>
        /// The description state and ImageHeight are set before the fetch, so they hold even when
        /// the listing comes back null.
        /// </summary>
        public async Task OnAppearing(string listingId)
        {
            TrackScreen(ScreenName.Listing);

            DescriptionInputTransparent = "True";
            DescriptionArrowOpacity = 1;

            double width = _applicationService.ScreenWidth();
            // Keeps a 4:3 aspect ratio from the screen width; for example, a width of 400 gives a
            // height of 300.
            ImageHeight = width * 3 / 4;

            Listing = await _listingService.GetListingAs<ListingDetailModel>(listingId);

            // Inventory type params
            InventoryType = Listing?.IsNew == true ? "DPCFnew" : "DPCFresale";
            // Banner params 
            _AdUnit = "/AD_NETWORK_CODE/APP_QC_Listing_Description_Smart";

            // When the fetch returns null, InventoryType has already fallen back to the non-new
            // value. The method stops here and leaves HasVirtualTour, the star icon and the
            // carousel unchanged.
            if (Listing == null)
            {
                return;
            }

            HasVirtualTour = Listing.HasVirtualTour;

            // Taken before reordering; moving and sorting the photos keeps the same number of
            // items, so the count still matches the list.
            int count = Listing.Photos.Count;

            // Put main photo at first index
            if (Listing.Photos.FirstOrDefault()?.IsPrimary == false)
            {
                // SingleOrDefault throws if more than one photo is flagged primary. The
                // OrderByDescending that follows is stable, so the primary photo stays first and
                // the other photos keep their relative order.
                var mainPhoto = Listing.Photos.SingleOrDefault(x => x.IsPrimary);
                if (mainPhoto != null)
                {
                    Listing.Photos.Remove(mainPhoto);
                    Listing.Photos.Insert(0, mainPhoto);
                }
            }

            // Order
            Listing.Photos = Listing.Photos.OrderByDescending(x => x.IsPrimary).ToList();

            var starred = _starredListingService.Get();
            // The icon file name also serves as the starred state. AddToFavorite compares against
            // it to decide whether to add or remove the listing.
            StarredImage = starred.Contains(Listing.Id) ? "favoris_active.png" : "favoris.png";

            var carouselItems = new ObservableCollection<CarouselItem>();
            // Each item gets a 1-based label and a 0-based Index; for example, the third of five
            // photos shows "3/5" with Index 2.
            for (int i = 0; i < count; i++)
            {
                var photo = Listing.Photos[i];
                var uri = _listingService.GetPhotoUrl(photo, Listing.PhotoBaseUrls, Listing.Source, PhotoFormat.Format1024);
                var carouselItem = new CarouselItem
                {
                    Source = uri,
                    ItemDescription = photo.Description,
                    ItemIndex = $"{i + 1}/{count}",
                    Index = i
                };

                carouselItems.Add(carouselItem);
            }
            // Built in a local collection and assigned at the end, so the bound property changes
            // in one notification.
            CarouselItems = carouselItems; 
        }

        public async Task OnRotateView()
        {
            // Reloads by Listing.Id, so it needs a listing that has already loaded.
            await _navigationService.ReloadListing(Listing.Id);
        }

        public async Task OpenVirtualTour()
        {
            // Only the first tour's URL is used. A null list, an empty list or a null URL all
            // return without navigating.
            var virtualTourUrl = Listing.VirtualTour?.FirstOrDefault()?.Url;

            if (virtualTourUrl == null)
            {
                return;
            }

            await _navigationService.PushModalAsync(new VirtualTourPage(virtualTourUrl));
        }

        public void CarouselPositionChanged(PositionChangedEventArgs e)
        {
            // A null event argument leaves the tracked index unchanged.
            if (e == null)
            {
                return;
            }
            CarouselCurrentIndex = e.CurrentPosition;

        }

        public async Task GoToFullScreenViewer(int currentIndex)
        {
            ObservableCollection<CarouselItem> carouselItems = new ObservableCollection<CarouselItem>();
            for (int i = 0; i < Listing.Photos.Count; i++)
            {
                var photo = Listing.Photos[i];
                // Rebuilds the items on each call, using the larger 1600 format instead of the
                // 1024 format used by the inline carousel.
                var uri = _listingService.GetPhotoUrl(photo, Listing.PhotoBaseUrls, Listing.Source, PhotoFormat.Format1600);
                carouselItems.Add(new CarouselItem
                {
                    Source = uri,
                    ItemDescription = photo.Description,
                    ItemIndex = $"{i + 1}/{Listing.Photos.Count}",
                    Index = i
                });
            }

            // The start position is CarouselCurrentIndex, which CarouselPositionChanged keeps up
            // to date.
            await _navigationService.PushModalAsync(new FullscreenImageViewer(carouselItems, CarouselCurrentIndex));
        }

        public async Task AddToFavorite()
        {
            var starred = _starredListingService.Get();
            // The current state is read from StarredImage, not from the stored list. When
            // removing, RemoveAll drops every copy of the id.
            if (StarredImage == "favoris_active.png")
            {
                // Remove from starred
                StarredImage = "favoris.png";
                starred.RemoveAll(x => x == Listing.Id);
            }
            else
            {
                // Add to starred
                StarredImage = "favoris_active.png";
                starred.Add(Listing.Id);
            }
            // The whole list is written back after each toggle.
            await _starredListingService.Set(starred);
        }

        public void TrackScreen(ScreenName screenName)
        {
            _googleAnalyticsService.TrackScreen(screenName);
        }

        private async Task Share()
        {
            // Shares only the listing URL through the platform share sheet.
            await Xamarin.Essentials.Share.RequestAsync(new ShareTextRequest
            {
                Uri = Listing.Url
            });
        }

        private void GoBackToListing()
        {
            _navigationService.PopModalAsync(animated: true);
        }

        private async Task OpenContactPopup()
        {
            // The contact page gets the current Listing and is shown on the Rg.Plugins popup stack
            // rather than through the navigation service.
            var popup = new ContactPage().SetModel(Listing);
            await PopupNavigation.Instance.PushAsync(popup);
        }

        private void ShowDescription(string description)
        {
            // Blank or whitespace-only descriptions are ignored, so photos without text never show
            // the overlay.
            if (string.IsNullOrWhiteSpace(description))
            {
                return;
            }

            ItemSelectedDescription = description;
            // The description fades in while the arrow fades out. CloseDescription runs the mirror
            // image of these two animations under different names.
            var animation = new Animation(v => DescriptionOpacity = v, 0, 1, Easing.Linear);
            animation.Commit(this, "Appear", 350, 250);

            var animationArrow = new Animation(v => DescriptionArrowOpacity = v, 1, 0, Easing.Linear);
            animationArrow.Commit(this, "Disappear arrow", 350, 250);

            DescriptionInputTransparent = "False";
        }

        private void CloseDescription()
        {
            var animation = new Animation(v => DescriptionOpacity = v, 1, 0, Easing.Linear);
            animation.Commit(this, "Disappear", 350, 250);

            var animationArrow = new Animation(v => DescriptionArrowOpacity = v, 0, 1, Easing.Linear);
            animationArrow.Commit(this, "Appear arrow", 350, 250);

            DescriptionInputTransparent = "True";
        }

        private async void OpenInMap()
        {
            var link = string.Empty;
            // ToString uses the current culture, so any decimal comma is swapped for a point; for
            // example, 45,5 and -73,6 become "45.5,-73.6".
            var geoLocation = $"{Listing.Latitude.ToString().Replace(',', '.')},{Listing.Longitude.ToString().Replace(',', '.')}";
            // On platforms other than iOS and Android the link stays empty.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    link = $"http://maps.apple.com/?q={geoLocation}";
                    break;

                case Device.Android:
                    link = $"https://www.google.com/maps/search/?api=1&query={geoLocation}";
                    break;
            }

            await Launcher.OpenAsync(link);
        }

        private async void OpenLink(string link)
        {
            // Encoded ampersands (%26) are decoded before the click is tracked and the link is
            // opened.
            link = link.Replace("%26", "&");
            _googleAnalyticsService.TrackClick(Event.ZaldeFen_Listing_Click, link);
            await Launcher.OpenAsync(link);
        }

        /// <summary>
        /// These batch methods of IAnimatable are left empty, so starting or committing a batch has
        /// no effect on this owner.
        /// </summary>
        public void BatchBegin()
        {
        }

        public void BatchCommit()
        {
        }
    }

    /// <summary>
    /// One photo entry for both carousels: Source is the sized photo URL, ItemIndex the "n/total"
    /// label, and Index the 0-based position.
    /// </summary>
    public class CarouselItem
    {
        public string Source { get; set; }
        public string ItemIndex { get; set; }
        public string ItemDescription { get; set; }
        public int Index { get; set; }
    }
}
