/*
 * Extends ListView with a bindable command that runs when the row at the last index of the items
 * source comes into view, so a view model can append the next page.
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace CyreDor.Controls
{
    /// <summary>
    /// Runs LoadMoreCommand when the last row appears.
    /// </summary>
    public class InfiniteListView : ListView
    {
        public static readonly BindableProperty LoadMoreCommandProperty =
            BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(InfiniteListView));

        public ICommand LoadMoreCommand
        {
            get => (ICommand)GetValue(LoadMoreCommandProperty);
            set => SetValue(LoadMoreCommandProperty, value);
        }

        public InfiniteListView()
        {
            ItemAppearing += OnItemAppearing;
        }

        private void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Only an IList source can be checked. With 20 items the command fires when index 19
            // appears, and it fires again each time that row reappears, so CanExecute must refuse
            // while a page is still loading.
            if (ItemsSource is IList items && e.ItemIndex == items.Count - 1 && LoadMoreCommand?.CanExecute(null) == true)
            {
                LoadMoreCommand.Execute(null);
            }
        }
    }
}
