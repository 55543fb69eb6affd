/*
 * Builds the app's tabbed main page from four navigation tabs: map, favorites, sell and about. On
 * each tab change, every tab that implements IActiveAware is marked active only if it is the
 * selected one. The favorites tab is handled specially: its first selection only sets the shared
 * Session flag, and each later selection calls WakeUp on its root page.
 */
using CyreDor.Behaviors.LazyLoading;
using CyreDor.Core;
using CyreDor.Resources;
using CyreDor.Views.About;
using CyreDor.Views.Base;
using CyreDor.Views.Map;
using CyreDor.Views.Sell;
using CyreDor.Views.StarredListing;
using Xamarin.Forms;

namespace CyreDor.Views
{
    public class MainPage : TabbedPage
    {
        /// <summary>
        /// Kept as a field so that OnCurrentPageChanged can tell the favorites tab apart by
        /// reference and reach its root page.
        /// </summary>
        private readonly BaseNavigationPage _starredListingsTab;

        public MainPage()
        {
            _starredListingsTab = new BaseNavigationPage(new StarredListingsPage()) { Title = Strings.Favorites };

            Children.Add(new BaseNavigationPage(new MapPage()) { Title = Strings.Map });
            Children.Add(_starredListingsTab);
            Children.Add(new BaseNavigationPage(new SellPage()) { Title = Strings.Sell });
            Children.Add(new BaseNavigationPage(new AboutPage()) { Title = Strings.About });
        }

        protected override async void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            foreach (var tab in Children)
            {
                if (tab is IActiveAware activeAware)
                {
                    activeAware.IsActive = tab == CurrentPage;
                }
            }

            if (CurrentPage != _starredListingsTab)
            {
                return;
            }

            // The first selection loads through the page's OnAppearing; later ones reload here.
            if (Session.Instance.StarredTabFirstClickDone)
            {
                // The cast holds because this tab's root is the StarredListingsPage passed to it
                // in the constructor.
                await ((StarredListingsPage)_starredListingsTab.RootPage).WakeUp();
            }
            else
            {
                Session.Instance.StarredTabFirstClickDone = true;
            }
        }
    }
}
