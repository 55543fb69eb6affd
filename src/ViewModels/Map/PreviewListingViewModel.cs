/*
 * Backs a map popup that previews a collection of listings in a carousel. The constructor sizes
 * the images and frame once from the screen dimensions and picks a stack orientation. The items
 * are supplied later through SetCarouselItems. Opening details, closing and rotating are not
 * handled here; they are sent as messages for a subscriber to act on. "ClosePopup" carries a
 * listing id or an empty string, and "ReloadPopup" carries the carousel position. Starring toggles
 * each model's own StarredImage and rewrites the stored starred list.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using CyreDor.Models.Api.Listing;
using System.Collections.ObjectModel;
using CyreDor.Services.Listing;
using CyreDor.Services.Messaging;
using CyreDor.Services.StarredListing;
using CyreDor.Services.Application;
using CyreDor.ViewModels.Base;

namespace CyreDor.ViewModels.Map
{
    public class PreviewListingViewModel : ViewModelBase
    {
        private readonly IListingService _listingService;
        private readonly IStarredListingService _starredListingService;
        private readonly IMessagingService _messagingService;
        private readonly IApplicationService _applicationService;

        /// <summary>
        /// Set by the first request to open details and never reset in this class, so later taps on
        /// the same instance are ignored.
        /// </summary>
        private bool _exiting = false;
        private ObservableCollection<ListingDetailModel> _carouselItems;
        public ObservableCollection<ListingDetailModel> CarouselItems
        {
            get => _carouselItems;
            set => this.RaiseAndSetIfChanged(ref _carouselItems, value);
        }

        private int _position;
        public int Position
        {
            get => _position;
            set => this.RaiseAndSetIfChanged(ref _position, value);
        }

        private readonly ICommand _openItemDetailsCommand;
        public ICommand OpenItemDetailsCommand => _openItemDetailsCommand;

        private readonly ICommand _closePreviewCommand;
        public ICommand ClosePreviewCommand => _closePreviewCommand;

        private readonly ICommand _starredCommand;
        public ICommand StarredCommand => _starredCommand;

        private ListingDetailModel _listing;
        public ListingDetailModel Listing
        {
            get => _listing;
            set => this.RaiseAndSetIfChanged(ref _listing, value);
        }

        private double _frameHeight;
        public double FrameHeight => _frameHeight;

        private double _imageHeight;
        public double ImageHeight
        {
            get => _imageHeight;
            set => this.RaiseAndSetIfChanged(ref _imageHeight, value);
        }

        private double _imageWidth;
        public double ImageWidth
        {
            get => _imageWidth;
            set => this.RaiseAndSetIfChanged(ref _imageWidth, value);
        }

        private double _frameWidth;
        public double FrameWidth
        {
            get => _frameWidth;
            set => this.RaiseAndSetIfChanged(ref _frameWidth, value);
        }

        private StackOrientation _orientation;
        public StackOrientation Orientation
        {
            get => _orientation;
            set => this.RaiseAndSetIfChanged(ref _orientation, value);
        }

        private LayoutOptions _verticalOptions;
        public LayoutOptions VerticalOptions
        {
            get => _verticalOptions;
            set => this.RaiseAndSetIfChanged(ref _verticalOptions, value);
        }

        /// <summary>
        /// Subtracted from the smaller screen dimension before the image sizes are computed.
        /// </summary>
        private const int MARGIN = 40;

        public PreviewListingViewModel(IListingService listingService, IStarredListingService starredListingService, IMessagingService messagingService, IApplicationService applicationService)
        {
            this._listingService = listingService;
            this._starredListingService = starredListingService;
            this._messagingService = messagingService;
            this._applicationService = applicationService;

            _closePreviewCommand = new Command(() => OnClosePreview());
            _starredCommand = new Command(async model => await OnStarredClicked(model as ListingDetailModel));
            _openItemDetailsCommand = new Command<string>(id => OnOpenDetailsClicked(id));

            CarouselItems = new ObservableCollection<ListingDetailModel>();

            double width = _applicationService.ScreenWidth();
            double height = _applicationService.ScreenHeight();

            // Pick fit the smallest dimension and ration 4:3
            double size = width > height ? height : width;
            // On a 400 by 800 portrait screen, size is 400 and ImageHeight starts at (400 - 40) *
            // 3 / 4 = 270.
            ImageHeight = ((size - MARGIN) * 3) / 4;

            // In portrait, the 400 by 800 example gives a width of 360 and a height of 270 * 0.75
            // = 202.5. In landscape, the width is 60 percent of size and the 4:3 height is kept.
            if (width < height)
            {
                // Take into account the arrows, and cut a little the border
                ImageWidth = size - MARGIN;
                // Adjust the height
                ImageHeight *= 0.75;
                Orientation = StackOrientation.Horizontal;
            }
            else
            {
                ImageWidth = size * 0.6;
                Orientation = StackOrientation.Vertical;
            }

            // The frame matches the image width and is widened by 100 on any device that is not a
            // tablet.
            FrameWidth = ImageWidth;

            if (Device.Idiom != TargetIdiom.Tablet)
            {
                FrameWidth += 100;
            }
        }

        public void SetCarouselItems(ObservableCollection<ListingDetailModel> carouselItems)
        {
            // Assigns the caller's collection reference without copying it, so later changes the
            // caller makes to that collection show in the bound carousel.
            this.CarouselItems = carouselItems;
        }

        public void OnOpenDetailsClicked(string id)
        {
            if (_exiting)
            {
                return;
            }

            _exiting = true;
            // Carries the listing id to open. OnClosePreview sends the same message name with an
            // empty string.
            _messagingService.Send<PreviewListingViewModel, string>(this, "ClosePopup", id);
        }

        public void OnClosePreview()
        {
            _messagingService.Send<PreviewListingViewModel, string>(this, "ClosePopup", "");
        }

        public async Task OnStarredClicked(ListingDetailModel model)
        {
            var starred = _starredListingService.Get();
            // These values have no .png extension, unlike the StarredImage values on the detail
            // page. A model starred elsewhere therefore shows as starred here only if it holds
            // "favoris_active".
            if (model.StarredImage == "favoris_active")
            {
                // Remove from starred
                model.StarredImage = "favoris";
                starred.RemoveAll(x => x == model.Id);
            }
            else
            {
                // Add to starred
                model.StarredImage = "favoris_active";
                starred.Add(model.Id);
            }
            await _starredListingService.Set(starred);
        }

        public void OnRotateView(int position)
        {
            // Sends the current carousel position so the receiver can rebuild the popup at the
            // same item.
            _messagingService.Send<PreviewListingViewModel, int>(this, "ReloadPopup", position);
        }
    }
}
