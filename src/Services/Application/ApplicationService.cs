/*
 * Wraps access to the current application's main page: alerts go through DisplayAlert, and
 * orientation is derived by comparing the page's width and height.
 */
using CyreDor.Services.Navigation;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CyreDor.Services.Application
{
    public class ApplicationService : IApplicationService
    {
        public INavigationService _navigationService;

        public ApplicationService(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public async Task ShowPopup(string message)
        {
            // Blank or whitespace-only messages show no alert.
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", message, "OK");
        }

        public bool IsLandscape()
        {
            // Both orientation checks use strict comparison, so a square page, e.g. 400 by 400,
            // counts as neither landscape nor portrait.
            return ScreenHeight() < ScreenWidth();
        }

        public bool IsPortrait()
        {
            return ScreenWidth() < ScreenHeight();
        }

        public double ScreenHeight()
        {
            return Xamarin.Forms.Application.Current.MainPage.Height;
        }

        public double ScreenWidth()
        {
            return Xamarin.Forms.Application.Current.MainPage.Width;
        }
    }
}
