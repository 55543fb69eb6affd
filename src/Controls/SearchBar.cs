/*
 * Builds a rounded, shadowed search card with two tap areas split by a thin divider: the left one
 * shows the search screen modally, and the right one pushes the filter screen and shows a settings
 * icon with a filter count. The count's text, colour and visibility, and the icon's visibility,
 * come from the view model through string-named bindings, so the view model alone decides what
 * appears.
 */
using Autofac;
using CyreDor.Resources;
using CyreDor.Services.Navigation;
using CyreDor.ViewModels.SearchBar;
using CyreDor.Views.Base;
using CyreDor.Views.Filter;
using CyreDor.Views.Search;
using Xamarin.Forms;

namespace CyreDor.Controls
{
    /// <summary>
    /// Opens the search screen (modal) and the filter screen, and shows how many filters are set.
    /// </summary>
    public class SearchBar : BaseContentView<SearchBarViewModel>
    {
        public SearchBar()
        {
            // Resolved once at construction, so the service must be registered in the container
            // before any SearchBar is built.
            var navigationService = IoC.Container.Resolve<INavigationService>();

            var searchTap = new TapGestureRecognizer();
            // Each tap builds a new SearchPage. The handler is an async lambda on an event, so a
            // failing push is not caught here.
            searchTap.Tapped += async (sender, e) => await navigationService.PushModalAsync(new SearchPage());
            var search = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new Image { Source = "search", VerticalOptions = LayoutOptions.Center },
                    new Label
                    {
                        Text = Strings.Search,
                        TextColor = Color.Gray,
                        VerticalOptions = LayoutOptions.Center
                    }
                }
            };
            // The recognizer sits on the whole stack, so the icon and the text both respond to a
            // tap.
            search.GestureRecognizers.Add(searchTap);

            var settings = new Image { Source = "settings", VerticalOptions = LayoutOptions.Center };
            settings.SetBinding(IsVisibleProperty, "SettingsIsVisible");

            var numberOfFilters = new Label
            {
                Style = (Style)Application.Current.Resources["H3"],
                VerticalOptions = LayoutOptions.Center
            };
            numberOfFilters.SetBinding(Label.TextProperty, "NumberOfFilters");
            numberOfFilters.SetBinding(Label.TextColorProperty, "FilterTextColor");
            numberOfFilters.SetBinding(IsVisibleProperty, "NumberOfFiltersIsVisible");

            var filterTap = new TapGestureRecognizer();
            // The filter screen is pushed by type onto the navigation stack, whereas search is
            // shown modally.
            filterTap.Tapped += async (sender, e) => await navigationService.PushPageAsync<FilterPage>();
            var filter = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 0, 5, 0),
                Children = { settings, numberOfFilters }
            };
            filter.GestureRecognizers.Add(filterTap);

            Padding = new Thickness(10, 0);
            Content = new ShadowFrame
            {
                CornerRadius = 3,
                Padding = new Thickness(20, 0),
                HeightRequest = 60,
                BorderColor = Color.FromHex("#F6F6F6"),
                HasShadow = true,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { search, new BoxView { Color = Color.LightGray, WidthRequest = 1 }, filter }
                }
            };

            // The bindings declared above resolve only once this context is set; ViewModel comes
            // from the base view.
            BindingContext = ViewModel;
        }
    }
}
