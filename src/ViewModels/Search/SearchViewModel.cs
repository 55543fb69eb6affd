/*
 * Drives a free-text search screen: the bound SearchCommand passes typed text to OnSearch, which
 * queries IFreeTextService and fills Items, while ListIsVisible and HelperText switch between the
 * result list and a hint. Each new search cancels the token of the one before, and a reply is kept
 * only if its text still equals EntryText, so only the latest query can fill the list. Selecting a
 * result either opens a listing page modally or closes this modal and announces a region or city
 * through the messaging service.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CyreDor.Models.Api;
using CyreDor.Models.Enums;
using CyreDor.Services.GoogleAnalytics;
using CyreDor.Services.Messaging;
using CyreDor.Services.Navigation;
using CyreDor.ViewModels.Base;
using CyreDor.Views.Listing;
using Xamarin.Forms;
using CyreDor.Resources;

namespace CyreDor.ViewModels.Search
{
    public class SearchViewModel : ViewModelBase
    {
        private readonly IFreeTextService _freeTextService;
        private readonly IMessagingService _messagingService;
        private readonly INavigationService _navigationService;
        private readonly IGoogleAnalyticsService _googleAnalyticsService;

        /// <summary>
        /// Token source of the most recent request; replaced on every OnSearch call after the
        /// previous one is cancelled.
        /// </summary>
        private CancellationTokenSource _cts;

        public ObservableCollection<FreeTextResult> Items { get; set; }
        public ICommand SearchCommand { get; set; }

        private bool _listIsVisible;
        public bool ListIsVisible
        {
            get { return _listIsVisible; }
            set { RaiseAndSetIfChanged(ref _listIsVisible, value); }
        }
        private string _helperText;
        public string HelperText
        {
            get { return _helperText; }
            set { RaiseAndSetIfChanged(ref _helperText, value); }
        }
        private string _entryText;
        public string EntryText
        {
            get { return _entryText; }
            set { RaiseAndSetIfChanged(ref _entryText, value); }
        }

        public SearchViewModel(IFreeTextService freeTextService,
            IMessagingService messagingService,
            INavigationService navigationService,
            IGoogleAnalyticsService googleAnalyticsService)
        {
            _freeTextService = freeTextService;
            _messagingService = messagingService;
            _navigationService = navigationService;
            _googleAnalyticsService = googleAnalyticsService;

            Items = new ObservableCollection<FreeTextResult>();
            SearchCommand = new Command<string>(async (text) => await OnSearch(text));
            HelperText = Strings.MinimumThreeCharacters;
        }
        public void OnAppearing(Entry entryField)
        {
            _googleAnalyticsService.TrackScreen(ScreenName.SearchDetails);
            FocusEntry(entryField);
        }
        public void OnSearchTapped(Entry entryField)
        {
            FocusEntry(entryField);
        }
        /// <summary>
        /// Listings stack a detail page over the search modal, while regions and cities first close
        /// the modal and then send "GoToRegion" with just the id or "GoToCity" with the whole
        /// result; any other resource type does nothing.
        /// </summary>
        public async Task OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as FreeTextResult;
            switch (item.Attributes.TypeOfResource)
            {
                case TypeOfResource.listings:
                    await _navigationService.PushModalAsync(new NavigationPage(new ListingDetailPage(item.Id)), true);
                    break;
                case TypeOfResource.regions:
                    await _navigationService.PopModalAsync(true);
                    _messagingService.Send<SearchViewModel, string>(this, "GoToRegion", item.Id);
                    break;
                case TypeOfResource.cities:
                    await _navigationService.PopModalAsync(true);
                    _messagingService.Send<SearchViewModel, FreeTextResult>(this, "GoToCity", item);
                    break;
            }
        }
        /// <summary>
        /// Returns the screen to the state the constructor sets up, then puts focus back in the
        /// field.
        /// </summary>
        public void ClearEntry(Entry entryField)
        {
            EntryText = "";
            Items.Clear();
            ListIsVisible = false;
            HelperText = Strings.MinimumThreeCharacters;
            FocusEntry(entryField);
        }
        private void FocusEntry(Entry entryField)
        {
            if (!entryField.IsFocused)
            {
                entryField.Focus();
            }
        }

        public async Task OnSearch(string text)
        {
            if (_cts != null)
            {
                _cts.Cancel();
            }

            // A fresh source is made even for short text, so a pending request is cancelled when
            // the user deletes back below three characters.
            _cts = new CancellationTokenSource();
            // Null or shorter text empties the list and restores the hint without calling the
            // service.
            if (text == null || text.Length < 3)
            {
                Items.Clear();
                ListIsVisible = false;
                HelperText = Strings.MinimumThreeCharacters;
                return;
            }

            var response = await _freeTextService.GetResults(text, _cts.Token);
            // Drops stale or failed replies: if "par" was sent but the entry now reads "pari", the
            // "par" reply has text != EntryText and leaves the list untouched.
            if (text != EntryText || response == null)
            {
                return;
            }

            Items.Clear();
            // An empty result set shows the no-result hint instead of the list; HelperText is left
            // as is when results exist.
            if (!response.Results.Any())
            {
                HelperText = Strings.NoResult;
                ListIsVisible = false;
            }
            else
            {
                ListIsVisible = true;
                foreach (var item in response.Results)
                {
                    Items.Add(item);
                }
            }
        }
    }
}
