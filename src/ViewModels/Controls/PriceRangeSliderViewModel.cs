/*
 * Drives a price range filter whose two slider positions, from 0 to 35, index PriceRangeValue for
 * their labels. The slider commands update the labels and write the positions straight into the
 * session. LowerValue and UpperValue are set only by the constructor, by Reset and by outside
 * code, and AddToSelectedFilter uses those two to decide whether to show a single chip.
 * FormatForApi reads the session positions and builds a lower~upper string, with ~ marking an open
 * end.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CyreDor.Core;
using CyreDor.ViewModels.Base;
using CyreDor.ViewModels.Filter;
using CyreDor.Resources;
using ReactiveUI;
using Xamarin.Forms;

namespace CyreDor.ViewModels.Controls
{
    public class PriceRangeSliderViewModel : ViewModelBase, IFilterViewModel
    {
        /// <summary>
        /// Position 0 is 0 $ and position 35 is unlimited, so these defaults mean no price filter.
        /// </summary>
        public static readonly int DEFAULT_LOWER_VALUE = 0;
        public static readonly int DEFAULT_UPPER_VALUE = 35;

        #region Properties
        private string _lowerValueDisplay;
        public string LowerValueDisplay { get => _lowerValueDisplay; set => this.RaiseAndSetIfChanged(ref _lowerValueDisplay, value); }
        private string _upperValueDisplay;
        public string UpperValueDisplay { get => _upperValueDisplay; set => this.RaiseAndSetIfChanged(ref _upperValueDisplay, value); }

        private int _lowerValue;
        public int LowerValue { get => _lowerValue; set => this.RaiseAndSetIfChanged(ref _lowerValue, value); }

        private int _upperValue;
        public int UpperValue { get => _upperValue; set => this.RaiseAndSetIfChanged(ref _upperValue, value); }

        /// <summary>
        /// Keys are slider positions: steps of 25 000 up to 500 000, then 50 000 up to 1 000 000,
        /// then 1 000 000 up to 5 000 000, with key 35 holding the localized unlimited label.
        /// </summary>
        public readonly Dictionary<int, string> PriceRangeValue = new Dictionary<int, string>
        {
            { 0, "0 $" },
            { 1, "25 000 $" },
            { 2, "50 000 $" },
            { 3, "75 000 $" },
            { 4, "100 000 $" },
            { 5, "125 000 $" },
            { 6, "150 000 $" },
            { 7, "175 000 $" },
            { 8, "200 000 $" },
            { 9, "225 000 $" },
            { 10, "250 000 $" },
            { 11, "275 000 $" },
            { 12, "300 000 $" },
            { 13, "325 000 $" },
            { 14, "350 000 $" },
            { 15, "375 000 $" },
            { 16, "400 000 $" },
            { 17, "425 000 $" },
            { 18, "450 000 $" },
            { 19, "475 000 $" },
            { 20, "500 000 $" },
            { 21, "550 000 $" },
            { 22, "600 000 $" },
            { 23, "650 000 $" },
            { 24, "700 000 $" },
            { 25, "750 000 $" },
            { 26, "800 000 $" },
            { 27, "850 000 $" },
            { 28, "900 000 $" },
            { 29, "950 000 $" },
            { 30, "1 000 000 $" },
            { 31, "2 000 000 $" },
            { 32, "3 000 000 $" },
            { 33, "4 000 000 $" },
            { 34, "5 000 000 $" },
            { 35, Strings.Price_Unlimited }

        };

        #region Commands
        public ICommand LowerSliderCommand { get; }
        public ICommand UpperSliderCommand { get; }
        public ICommand RemoveFromSelectedFilterCommand { get; set; }
        public ICommand AddToSelectedFilterCommand { get; set; }
        #endregion

        private ObservableCollection<SelectListItem> _selectedPriceRange;

        public ObservableCollection<SelectListItem> SelectedPriceRange { get => _selectedPriceRange; set => this.RaiseAndSetIfChanged(ref _selectedPriceRange, value); }
        #endregion
        public PriceRangeSliderViewModel()
        {
            // The session positions must be keys from 0 to 35, or the indexer throws.
            LowerValueDisplay = PriceRangeValue[Session.Instance.SearchParameters.PriceLowerSelectedValue];
            UpperValueDisplay = PriceRangeValue[Session.Instance.SearchParameters.PriceUpperSelectedValue];
            LowerValue = Session.Instance.SearchParameters.PriceLowerSelectedValue;
            UpperValue = Session.Instance.SearchParameters.PriceUpperSelectedValue;
            SelectedPriceRange = new ObservableCollection<SelectListItem>();

            // A chip is shown only when either end differs from its default.
            if (Session.Instance.SearchParameters.PriceLowerSelectedValue != DEFAULT_LOWER_VALUE || Session.Instance.SearchParameters.PriceUpperSelectedValue != DEFAULT_UPPER_VALUE)
            {
                SelectedPriceRange = new ObservableCollection<SelectListItem>(new List<SelectListItem>
                {
                    new SelectListItem
                    {
                        Text = $"{LowerValueDisplay} - {UpperValueDisplay}"
                    }
                });
            }

            RemoveFromSelectedFilterCommand = new Command(Reset);
            AddToSelectedFilterCommand = new Command(AddToSelectedFilter);
            LowerSliderCommand = new Command<float>(LowerSlider);
            UpperSliderCommand = new Command<float>(UpperSlider);
        }

        public string FormatForApi()
        {
            var selectedLower = StripPriceValue(PriceRangeValue[Session.Instance.SearchParameters.PriceLowerSelectedValue]);
            var selectedUpper = StripPriceValue(PriceRangeValue[Session.Instance.SearchParameters.PriceUpperSelectedValue]);

            // Worked cases: positions 0 and 35 give ~, positions 4 and 35 give 100000~, positions
            // 4 and 20 give 100000~500000, and positions 0 and 20 give 0~500000, since a zero
            // lower bound is dropped only when the upper end is open.
            if (selectedLower == "0" && selectedUpper == "~")
            {
                return "~";
            }
            if (selectedLower != "0" && selectedUpper == "~")
            {
                return selectedLower + "~";
            }
            return selectedLower + "~" + selectedUpper;
        }

        private void LowerSlider(float value)
        {
            // Convert.ToInt32 rounds to the nearest integer with ties to even, so 3.5 becomes 4
            // and 2.5 becomes 2; a result outside 0 to 35 throws on the lookup.
            int val = System.Convert.ToInt32(value);
            LowerValueDisplay = PriceRangeValue[val];
            Session.Instance.SearchParameters.PriceLowerSelectedValue = val;
        }

        private void UpperSlider(float value)
        {
            int val = System.Convert.ToInt32(value);
            UpperValueDisplay = PriceRangeValue[val];
            Session.Instance.SearchParameters.PriceUpperSelectedValue = val;
        }

        private string StripPriceValue(string value)
        {
            // Matching on the localized label maps key 35 to the open-end marker.
            if (value == Strings.Price_Unlimited)
            {
                return "~";
            }

            // Removes spaces and the dollar sign, so 1 000 000 $ becomes 1000000.
            return value.Replace(" ", "").Replace("$", "");
        }

        private void AddToSelectedFilter()
        {
            // Any existing chip is removed; when both ends are back at their defaults, no new chip
            // is added.
            if (SelectedPriceRange.Any())
            {
                SelectedPriceRange.Remove(SelectedPriceRange.Single());
            }

            if (LowerValue != DEFAULT_LOWER_VALUE || UpperValue != DEFAULT_UPPER_VALUE)
            {
                SelectedPriceRange.Add(new SelectListItem
                {
                    Text = $"{LowerValueDisplay} - {UpperValueDisplay}"
                });

                // A fresh collection is assigned because the setter raises a change only when the
                // reference differs.
                SelectedPriceRange = new ObservableCollection<SelectListItem>(SelectedPriceRange);
            }
        }

        public void Reset()
        {
            SelectedPriceRange.Clear();
            LowerValue = DEFAULT_LOWER_VALUE;
            UpperValue = DEFAULT_UPPER_VALUE;
            // Going through the slider methods also resets the labels and writes the default
            // positions to the session.
            LowerSlider(DEFAULT_LOWER_VALUE);
            UpperSlider(DEFAULT_UPPER_VALUE);
        }
    }
}
