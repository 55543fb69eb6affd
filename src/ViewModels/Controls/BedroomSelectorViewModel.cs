/*
 * Drives a minimum-bedroom filter by stepping a Bedroom enum up and down. It keeps a display name
 * and a chip list, SelectedBedroom, that holds one item, or none at NoMinimum. It starts from the
 * value saved in the session but writes back only when FormatForApi runs, which also turns the
 * choice into its API string. Reset clears the chip and returns to NoMinimum without touching the
 * session.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CyreDor.Core;
using CyreDor.Models.Enums;
using CyreDor.ViewModels.Base;
using CyreDor.Extensions;
using CyreDor.ViewModels.Filter;
using CyreDor.Resources;
using ReactiveUI;
using Xamarin.Forms;

namespace CyreDor.ViewModels.Controls
{

    public class BedroomSelectorViewModel : ViewModelBase, IFilterViewModel
    {
        /// <summary>
        /// This is the largest underlying value of any Bedroom member, and Increment stops there;
        /// stepping with ++ assumes the members are consecutive integers.
        /// </summary>
        private static readonly int MaxValue = Enum.GetValues(typeof(Bedroom)).Cast<int>().Max();


        #region Binded Properties
        private Bedroom _currentSelectedBedroom;
        public Bedroom CurrentSelectedBedroom
        {
            get => _currentSelectedBedroom;
            set => this.RaiseAndSetIfChanged(ref _currentSelectedBedroom, value);
        }

        private string _bedroomDisplayName;
        public string BedroomDisplayName
        {
            get => _bedroomDisplayName;
            set => this.RaiseAndSetIfChanged(ref _bedroomDisplayName, value);
        }


        private ObservableCollection<SelectListItem> _selectedBedroom;
        public ObservableCollection<SelectListItem> SelectedBedroom
        {
            get => _selectedBedroom;
            set => this.RaiseAndSetIfChanged(ref _selectedBedroom, value);
        }


        public ICommand RemoveFromSelectedFilterCommand { get; set; }

        #endregion

        #region Commands
        public ICommand IncrementCommand { get; }
        public ICommand DecrementCommand { get; }
        #endregion
        public BedroomSelectorViewModel()
        {
            CurrentSelectedBedroom = Session.Instance.SearchParameters.SelectedBedroom;

            SelectedBedroom = new ObservableCollection<SelectListItem>();
            AssignDisplayName();
            // At NoMinimum the chip list starts empty.
            if (CurrentSelectedBedroom != Bedroom.NoMinimum)
            {
                SelectedBedroom.Add(new SelectListItem
                {
                    Text = BedroomDisplayName + " " + Strings.Filters_Bedrooms
                });
            }

            IncrementCommand = new Command(Increment);
            DecrementCommand = new Command(Decrement);
            RemoveFromSelectedFilterCommand = new Command(Reset);
        }

        public string FormatForApi()
        {
            // Saving here rather than on each step means changes that were never formatted are
            // lost when a new instance is built from the session.
            Session.Instance.SearchParameters.SelectedBedroom = CurrentSelectedBedroom;
            // The API string comes from the ApiValue attribute on the selected enum member.
            return CurrentSelectedBedroom.GetAttribute<Models.Enums.Attributes.ApiValueAttribute>().ApiValue;
        }

        /// <summary>
        /// Replaces the chip, then assigns a fresh collection, because the setter raises a change
        /// only when the reference differs.
        /// </summary>
        private void Increment()
        {
            if ((int)CurrentSelectedBedroom == MaxValue)
            {
                return;
            }

            ++CurrentSelectedBedroom;
                
            AssignDisplayName();

            if (SelectedBedroom.Any())
            {
                // Single holds because the list never has more than one chip.
                SelectedBedroom.Remove(SelectedBedroom.Single());
            }
            SelectedBedroom.Add(new SelectListItem
            {
                Text = BedroomDisplayName + " " + Strings.Filters_Bedrooms
            });

            //Re-render the value
            SelectedBedroom = new ObservableCollection<SelectListItem>(SelectedBedroom);
        }

        private void Decrement()
        {
            if (CurrentSelectedBedroom == Bedroom.NoMinimum)
            {
                return;
            }

            // Stepping down from One resets instead, which sets NoMinimum directly and clears the
            // chip rather than showing a NoMinimum chip.
            if (CurrentSelectedBedroom == Bedroom.One)
            {
                Reset();
                return;
            }

            --CurrentSelectedBedroom;

            AssignDisplayName();

            if (SelectedBedroom.Any())
            {
                SelectedBedroom.Remove(SelectedBedroom.Single());
            }
            SelectedBedroom.Add(new SelectListItem
            {
                Text = BedroomDisplayName + " " + Strings.Filters_Bedrooms
            });

            //Re-render the value
            SelectedBedroom = new ObservableCollection<SelectListItem>(SelectedBedroom);
        }

        private void AssignDisplayName()
        {
            BedroomDisplayName = CurrentSelectedBedroom.DisplayName();
        }

        /// <summary>
        /// Also runs from RemoveFromSelectedFilterCommand when the chip is removed.
        /// </summary>
        public void Reset()
        {
            SelectedBedroom.Clear();
            CurrentSelectedBedroom = Bedroom.NoMinimum;
            AssignDisplayName();
        }
    }

}
