/*
 * Code-behind for a search page that forwards UI events to its view model: appearing, clearing and
 * search taps hand over the EntryField control, while item selection and text changes pass on
 * their event data.
 */
using System;
using System.ComponentModel;
using CyreDor.Models;
using CyreDor.Resources;
using CyreDor.Views.Base;
using CyreDor.ViewModels.Search;
using Xamarin.Forms;

namespace CyreDor.Views.Search
{
    [DesignTimeVisible(false)]
    public partial class SearchPage : PageBase<SearchViewModel>
    {
        public Item Item { get; set; }

        public SearchPage()
        {
            InitializeComponent();

            // Binding to the inherited ViewModel after InitializeComponent lets the XAML bindings
            // resolve against it.
            BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            ViewModel.OnAppearing(EntryField);
        }

        async void Cancel_Clicked(object sender, EventArgs e)
        {
            // Pops the top modal page, so cancelling works when this page was pushed modally.
            await Navigation.PopModalAsync();
        }

        public async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            await ViewModel.OnItemSelected(sender, e);
        }

        public async void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Every text change starts a search with the entry's full new text, not just the
            // changed characters.
            await ViewModel.OnSearch(e.NewTextValue);
        }

        public void ClearEntryTapped(object sender, EventArgs e)
        {
            ViewModel.ClearEntry(EntryField);
        }

        public void SearchTapped(object sender, EventArgs e)
        {
            ViewModel.OnSearchTapped(EntryField);
        }
    }
}
