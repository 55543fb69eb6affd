/*
 * Shows the given carousel items full screen, opening at a chosen position. The second constructor
 * keeps the caller's collection, and the carousel gets a fresh copy of it when the page appears
 * and again after every size change on Android.
 */
using System.Collections.ObjectModel;
using CyreDor.Converters;
using CyreDor.ViewModels.Listing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyreDor.Views.Listing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullscreenImageViewer
    {
        private ObservableCollection<CarouselItem> Items { get; set; }

        public FullscreenImageViewer ()
        {
            InitializeComponent ();
        }

        public FullscreenImageViewer(ObservableCollection<CarouselItem> carouselItems, int startIndex)
        {
            this.InitializeComponent();
            BindingContext = ViewModel;
            // Position is set here, before the carousel has an ItemsSource.
            Carousel.Position = startIndex;
            Items = carouselItems;
        }

        protected override void OnAppearing()
        {
            // A new collection is built, so later changes to the caller's collection do not reach
            // the carousel.
            Carousel.ItemsSource = new ObservableCollection<CarouselItem>(Items);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (Device.RuntimePlatform == Device.Android)
            {
                // The copy is rebuilt on Android only.
                Carousel.ItemsSource = new ObservableCollection<CarouselItem>(Items);
            }
        }
    }
}
