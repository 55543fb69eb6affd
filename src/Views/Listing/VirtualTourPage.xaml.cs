/*
 * Shows a listing's virtual tour: the page keeps the tour URL it was built with, binds itself to
 * its view model, and hands that URL to the view model whenever the page appears.
 */
using CyreDor.ViewModels.Listing;
using CyreDor.Views.Base;
using Xamarin.Forms.Xaml;

namespace CyreDor.Views.Listing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VirtualTourPage : PageBase<VirtualTourViewModel>
    {
        private readonly string _virtualTourUrl;
        public VirtualTourPage(string virtualTourUrl)
        {
            InitializeComponent();
            BindingContext = ViewModel;
            _virtualTourUrl = virtualTourUrl;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, not just the first, so the view model receives the
            // same stored URL each time the page returns to view.
            ViewModel.OnAppearing(_virtualTourUrl);
        }
    }
}
