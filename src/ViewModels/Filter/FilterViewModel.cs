/*
 * Builds the search filter screen from the current session search parameters and writes the user's
 * choices back into them. FilterViewModel owns five sub-models: three checkbox lists, a price
 * slider and a bedroom selector. It also keeps them in one list so a reset can reach each one
 * through IFilterViewModel. Applying the filter copies each sub-model's API form into
 * Session.Instance.SearchParameters, clears the paging link, recounts the active filters, sends a
 * "Refresh" message and closes the page. CheckBoxListViewModel keeps a full option list and a list
 * of the checked options in step.
 */
using CyreDor.Core;
using CyreDor.Helpers;
using CyreDor.Models.Enums;
using CyreDor.Services.GoogleAnalytics;
using CyreDor.Services.Messaging;
using CyreDor.Services.Navigation;
using CyreDor.ViewModels.Base;
using CyreDor.ViewModels.Controls;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CyreDor.ViewModels.Filter
{
    public class FilterViewModel : ViewModelBase
    {
        #region Private Properties
        private readonly INavigationService _navigationService;
        private readonly IMessagingService _messagingService;
        private readonly IGoogleAnalyticsService _googleAnalyticsService;
        #endregion

        #region Public Properties
        public ICommand FilterResultCommand { get; }
        public ICommand BackButtonCommand { get; }
        public ICommand ResetCommand { get; }

        private CheckBoxListViewModel _listingTypeViewModel;
        public CheckBoxListViewModel ListingTypeViewModel
        {
            get => _listingTypeViewModel;
            set => this.RaiseAndSetIfChanged(ref _listingTypeViewModel, value);
        }

        private CheckBoxListViewModel _listingFeatureViewModel;
        public CheckBoxListViewModel ListingFeatureViewModel
        {
            get => _listingFeatureViewModel;
            set => this.RaiseAndSetIfChanged(ref _listingFeatureViewModel, value);
        }

        private CheckBoxListViewModel _displayOnlyViewModel;
        public CheckBoxListViewModel DisplayOnlyViewModel
        {
            get => _displayOnlyViewModel;
            set => this.RaiseAndSetIfChanged(ref _displayOnlyViewModel, value);
        }

        private PriceRangeSliderViewModel _priceRangeSliderViewModel;
        public PriceRangeSliderViewModel PriceRangeSliderViewModel
        {
            get => _priceRangeSliderViewModel;
            set => this.RaiseAndSetIfChanged(ref _priceRangeSliderViewModel, value);
        }

        private BedroomSelectorViewModel _bedroomSelectorViewModel;
        public BedroomSelectorViewModel BedroomSelectorViewModel
        {
            get => _bedroomSelectorViewModel;
            set => this.RaiseAndSetIfChanged(ref _bedroomSelectorViewModel, value);
        }

        /// <summary>
        /// Holds the same instances as the five properties, in the order Init adds them. Reset
        /// walks this list, so a sub-model assigned later through a property setter is not reset
        /// unless the list is rebuilt.
        /// </summary>
        public IList<IFilterViewModel> FilterViewModelCollection { get; set; }
        #endregion

        #region Constructor
        public FilterViewModel(INavigationService navigationService,
                               IMessagingService messagingService,
                               IGoogleAnalyticsService googleAnalyticsService)
        {
            _navigationService = navigationService;
            _messagingService = messagingService;
            _googleAnalyticsService = googleAnalyticsService;

            // Init runs before the commands are created, so every sub-model exists by the time any
            // command can fire.
            Init();

            FilterResultCommand = new Command(FilterResult);
            BackButtonCommand = new Command(Back);
            ResetCommand = new Command(Reset);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Each checkbox list is seeded from the session's stored choices, so reopening the screen
        /// shows what was applied last. Calling Init again replaces all five sub-models and the
        /// collection.
        /// </summary>
        public void Init()
        {
            // Listing Type
            ListingTypeViewModel = new CheckBoxListViewModel(SelectLists.ListingTypes(Session.Instance.SearchParameters.GetListingTypes()));

            // Listing Features
            ListingFeatureViewModel = new CheckBoxListViewModel(SelectLists.ListingFeatures(Session.Instance.SearchParameters.GetListingFeatures()));

            // Display Only
            DisplayOnlyViewModel = new CheckBoxListViewModel(SelectLists.DisplayOnly(Session.Instance.SearchParameters.GetDisplayOnly()));

            // Price Range
            PriceRangeSliderViewModel = new PriceRangeSliderViewModel();

            // Number of Bedroom
            BedroomSelectorViewModel = new BedroomSelectorViewModel();

            FilterViewModelCollection = new List<IFilterViewModel>()
            {
                ListingTypeViewModel,
                ListingFeatureViewModel,
                DisplayOnlyViewModel,
                PriceRangeSliderViewModel,
                BedroomSelectorViewModel
            };
        }

        public void OnAppearing()
        {
            _googleAnalyticsService.TrackScreen(ScreenName.SearchDetails);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The session is written first because SetNumberOfFilters reads the bedroom and price
        /// choices from the session, not from the sub-models. The "Refresh" message is sent before
        /// the page is popped, and ListingsViewModel reloads its results on that message.
        /// </summary>
        private void FilterResult()
        {
            Session.Instance.SearchParameters.type  = ListingTypeViewModel.FormatForApi();
            Session.Instance.SearchParameters.price = PriceRangeSliderViewModel.FormatForApi();
            Session.Instance.SearchParameters.rooms = BedroomSelectorViewModel.FormatForApi();
            Session.Instance.SearchParameters.FormatCheckBoxListForApi(ListingFeatureViewModel.CheckBoxList);
            Session.Instance.SearchParameters.FormatCheckBoxListForApi(DisplayOnlyViewModel.CheckBoxList);
            // Cleared so that paging through the old results cannot continue under the new
            // filters.
            Session.Instance.SearchParameters.next_url = null;

            SetNumberOfFilters();

            _messagingService.Send(this, "Refresh");
            _navigationService.Pop(true);
        }

        /// <summary>
        /// Adds one per checked box across the three lists, one more for a bedroom minimum other
        /// than NoMinimum, and one more if either price bound differs from the slider defaults.
        /// Example: two listing types and one feature checked, a bedroom minimum set and default
        /// prices give 2 + 1 + 0 + 1 + 0 = 4.
        /// </summary>
        private void SetNumberOfFilters()
        {
            int numberOfFilter = ListingTypeViewModel.SelectedCheckBoxList.Count
                               + ListingFeatureViewModel.SelectedCheckBoxList.Count
                               + DisplayOnlyViewModel.SelectedCheckBoxList.Count;

            // Check if the bedroom number is not None
            if (Session.Instance.SearchParameters.SelectedBedroom != Bedroom.NoMinimum)
            {
                numberOfFilter += 1;
            }

            // Check if the price range has been changed
            if (Session.Instance.SearchParameters.PriceLowerSelectedValue != PriceRangeSliderViewModel.DEFAULT_LOWER_VALUE 
                || Session.Instance.SearchParameters.PriceUpperSelectedValue != PriceRangeSliderViewModel.DEFAULT_UPPER_VALUE)
            {
                numberOfFilter += 1;
            }

            Session.Instance.SearchParameters.NumberOfFilters = numberOfFilter;
        }

        private void Back()
        {
            _navigationService.Pop(true);
        }

        /// <summary>
        /// Clears only the sub-models. The session keeps its values until FilterResult runs, so
        /// Back after Reset leaves the applied filters in place.
        /// </summary>
        private void Reset()
        {
            foreach (IFilterViewModel viewModel in FilterViewModelCollection)
            {
                viewModel.Reset();
            }
        }
        #endregion
    }

    /// <summary>
    /// Keeps two views of one set of SelectListItem objects: CheckBoxList holds every option and
    /// SelectedCheckBoxList holds those marked Selected. The lists share item instances, so a
    /// change to Selected on an item shows through either list.
    /// </summary>
    public class CheckBoxListViewModel : ViewModelBase, IFilterViewModel
    {
        #region Public Properties
        private ObservableCollection<SelectListItem> _checkBoxList;
        public ObservableCollection<SelectListItem> CheckBoxList
        {
            get => _checkBoxList;
            set => this.RaiseAndSetIfChanged(ref _checkBoxList, value);
        }

        private ObservableCollection<SelectListItem> _selectedCheckBoxList;
        public ObservableCollection<SelectListItem> SelectedCheckBoxList
        {
            get => _selectedCheckBoxList;
            set => this.RaiseAndSetIfChanged(ref _selectedCheckBoxList, value);
        }

        public ICommand RemoveFromSelectedFilterCommand { get; set; }
        public ICommand AddToSelectedFilterCommand { get; set; }
        #endregion

        #region Constructor
        public CheckBoxListViewModel(IList<SelectListItem> checkboxList)
        {
            CheckBoxList = new ObservableCollection<SelectListItem>(checkboxList);
            SelectedCheckBoxList = new ObservableCollection<SelectListItem>(checkboxList.Where(x => x.Selected));
            RemoveFromSelectedFilterCommand = new Command<SelectListItem>(RemoveFromSelectedFilter);
            AddToSelectedFilterCommand = new Command<SelectListItem>(AddToSelectedFilter);
        }
        #endregion

        #region Public Methods
        public string[] FormatForApi()
        {
            // Returns the Value of each selected item in list order, or an empty array when
            // nothing is checked.
            return (from x in CheckBoxList where x.Selected select x.Value).ToArray();
        }

        /// <summary>
        /// Removes the item from the selected list and unchecks its entry in the full list, which
        /// is found by Value. Single throws if no entry, or more than one entry, has that Value.
        /// </summary>
        private void RemoveFromSelectedFilter(SelectListItem item)
        {
            SelectedCheckBoxList.Remove(item);
            CheckBoxList.Single(x => x.Value == item.Value).Selected = false;
            // A new instance gives RaiseAndSetIfChanged a different reference, so PropertyChanged
            // fires and bound views re-read each item's Selected state.
            CheckBoxList = new ObservableCollection<SelectListItem>(CheckBoxList);
        }

        /// <summary>
        /// Uses the item's current Selected flag to decide between adding and removing, so the flag
        /// must already hold the new state when the command runs.
        /// </summary>
        private void AddToSelectedFilter(SelectListItem item)
        {
            if (item.Selected)
            {
                SelectedCheckBoxList.Add(item);
            }
            else
            {
                SelectedCheckBoxList.Remove(item);
            }

            SelectedCheckBoxList = new ObservableCollection<SelectListItem>(SelectedCheckBoxList);
        }

        /// <summary>
        /// Unchecks every option and empties the selection, then swaps in new instances of both
        /// collections so that views bound to either one are notified.
        /// </summary>
        public void Reset()
        {
            // Reset all checkbox
            CheckBoxList.ForEach(x => x.Selected = false);
            SelectedCheckBoxList.Clear();

            CheckBoxList = new ObservableCollection<SelectListItem>(CheckBoxList);
            SelectedCheckBoxList = new ObservableCollection<SelectListItem>(SelectedCheckBoxList);
        }
        #endregion
    }
}
