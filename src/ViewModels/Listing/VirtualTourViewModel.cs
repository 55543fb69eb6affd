/*
 * Holds the address shown on a virtual tour page and closes that page as a modal. Url stays null
 * until OnAppearing supplies it.
 */
using CyreDor.Services.Navigation;
using CyreDor.ViewModels.Base;
using ReactiveUI;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CyreDor.ViewModels.Listing
{
    public class VirtualTourViewModel : ViewModelBase
    {
        #region Private Properties
        private readonly INavigationService _navigationService;
        #endregion

        #region Public Properties
        public ICommand BackButtonCommand { get; }

        private string _url;
        public string Url
        {
            get => _url;
            set => this.RaiseAndSetIfChanged(ref _url, value);
        }
        #endregion

        #region
        public VirtualTourViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            this.BackButtonCommand = new Command(async () => await this.Back());
        }

        public void OnAppearing(string virtualTourUrl)
        {
            Url = virtualTourUrl;
        }

        private async Task Back()
        {
            // Pops the modal stack, so this page has to have been pushed modally for the back
            // command to close it.
            await _navigationService.PopModalAsync(true);
        }
        #endregion
    }
}
