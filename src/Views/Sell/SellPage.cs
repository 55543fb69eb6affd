/*
 * Shows the view model's web view full screen with no navigation bar. Its source is bound to
 * SellUrl, its Navigating events go to the view model, and the view model's OnAppearing runs each
 * time the page appears.
 */
using CyreDor.ViewModels.Sell;
using CyreDor.Views.Base;
using Xamarin.Forms;

namespace CyreDor.Views.Sell
{
    public class SellPage : PageBase<SellViewModel>
    {
        public SellPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            var sellWebView = ViewModel.SellWebView;
            sellWebView.SetBinding(WebView.SourceProperty, "SellUrl");
            sellWebView.Navigating += ViewModel.SellWebView_Navigating;
            Content = sellWebView;

            BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.OnAppearing();
        }
    }
}
