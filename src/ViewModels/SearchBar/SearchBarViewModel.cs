/*
 * Mirrors the active filter count from Session.Instance.SearchParameters into bindable display
 * values for a search bar. It refreshes once on construction and again whenever a FilterViewModel
 * sends the "Refresh" message, so the shown state follows filter changes.
 */
using CyreDor.Core;
using CyreDor.Services.Messaging;
using CyreDor.ViewModels.Base;
using CyreDor.ViewModels.Filter;

namespace CyreDor.ViewModels.SearchBar
{
    public class SearchBarViewModel : ViewModelBase
    {
        private readonly IMessagingService _messagingService;

        private string _filterTextColor;
        public string FilterTextColor
        {
            get { return _filterTextColor; }
            set { RaiseAndSetIfChanged(ref _filterTextColor, value); }
        }
        private int _numberOfFilters;
        public int NumberOfFilters
        {
            get { return _numberOfFilters; }
            set { RaiseAndSetIfChanged(ref _numberOfFilters, value); }
        }
        private string _settingsIsVisible;
        public string SettingsIsVisible
        {
            get { return _settingsIsVisible; }
            set { RaiseAndSetIfChanged(ref _settingsIsVisible, value); }
        }
        private string _numberOfFiltersIsVisible;
        public string NumberOfFiltersIsVisible
        {
            get { return _numberOfFiltersIsVisible; }
            set { RaiseAndSetIfChanged(ref _numberOfFiltersIsVisible, value); }
        }

        public SearchBarViewModel(IMessagingService messagingService)
        {
            _messagingService = messagingService;
            _messagingService.Subscribe<FilterViewModel>(this, "Refresh", sender => Refresh());
            Refresh();
        }

        /// <summary>
        /// Zero filters give black text with the settings element shown and the count hidden; any
        /// other count, e.g. 2, gives "#58bf26" text with the count shown and settings hidden.
        /// Visibility is kept as the strings "True" and "False", not booleans.
        /// </summary>
        public void Refresh()
        {
            NumberOfFilters = Session.Instance.SearchParameters.NumberOfFilters;
            if (NumberOfFilters == 0)
            {
                FilterTextColor = "#000000";
                SettingsIsVisible = "True";
                NumberOfFiltersIsVisible = "False";
            }
            else
            {
                FilterTextColor = "#58bf26";
                SettingsIsVisible = "False";
                NumberOfFiltersIsVisible = "True";
            }
        }
    }
}
