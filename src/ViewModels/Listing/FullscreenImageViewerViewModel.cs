/*
 * Supplies the one command that leaves the fullscreen image viewer by popping the current modal
 * page through the injected navigation service.
 */
using System.Windows.Input;
using Xamarin.Forms;
using CyreDor.Services.Navigation;
using CyreDor.ViewModels.Base;

namespace CyreDor.ViewModels.Listing
{
    public class FullscreenImageViewerViewModel : ViewModelBase
    {
        private readonly INavigationService _navigationService;

        public ICommand GoBackToListingCommand { get; set; }

        public FullscreenImageViewerViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            GoBackToListingCommand = new Command(GoBackToListing);
        }

        private void GoBackToListing()
        {
            // The pop is not awaited, so the command returns before the page animation finishes.
            _navigationService.PopModalAsync(animated: true);
        }
    }
}
