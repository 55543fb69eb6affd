using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyreDor.Views.Base;
using CyreDor.Services.Navigation;
using CyreDor.Views.Map;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;

namespace CyreDor.Services.Navigation
{
    public class NavigationService : INavigationService
    {
        public IReadOnlyList<Page> NavigationStack => GetNavigationPage().Navigation.NavigationStack;

        public async Task Push(Page page, bool animated = true)
        {
            await GetNavigationPage().PushAsync(page, animated);
        }

        public async Task<Page> Pop(bool animated = true)
        {
            var page = await GetNavigationPage().PopAsync(animated);

            if (page is IDisposable disposable)
            {
                disposable.Dispose();
            }

            return page;
        }

        public async Task PushPageThenPopLastOne(Page page, bool animated = true)
        {
            await PopToRoot();

            if (!(page is MapPage))
                await Push(page, animated);
        }
        public async Task PushModalAsync(Page page, bool animated = true)
        {
            await GetNavigationPage().Navigation.PushModalAsync(page, animated);
        }
        public async Task PopModalAsync(bool animated = true)
        {
            await GetNavigationPage().Navigation.PopModalAsync(animated);
        }

        public async Task PopToRoot(bool animated = true)
        {
            var navigation = GetNavigationPage();
            var all = navigation.Navigation.NavigationStack.ToList();

            await GetNavigationPage().PopToRootAsync(animated);

            foreach (var page in all.Skip(1))
            {
                if (page is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
        }

        public void ResetStack(Page page)
        {
            var all = GetNavigationPage().Navigation.NavigationStack.ToList();

            var tabbedPage = GetTabbedPage();
            all.Add(tabbedPage);
            Xamarin.Forms.Application.Current.MainPage = page;

            foreach (var pg in all)
            {
                if (pg is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
        }

        public async Task PushPageAsync<T>(object[] args = null) where T : IPage
        {
            var nextPage = CreatePage<T>(args);
            await Push(nextPage as Page);
        }

        public async Task PushPageThenPopLastOne<T>(bool animated = true, object[] args = null) where T : IPage
        {
            var page = CreatePage<T>(args);
            var navigation = GetNavigationPage();
            var pageToRemove = navigation.CurrentPage;

#pragma warning disable CS0618 // Type or member is obsolete
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                await Push(page as Page, animated);

                if (navigation.Navigation.NavigationStack.Contains(pageToRemove))
                {
                    try
                    {
                        navigation.Navigation.RemovePage(pageToRemove);
                    }
                    //When application is suspended and resumed with flow alerts
                    catch (ArgumentException ex)
                    {
#if !DEBUG
                        var infos = new Dictionary<string, string>
                        {
                            {"removedPage", pageToRemove.GetType().ToString()},
                            {"nextPage", page.GetType().ToString()}
                        };

                        Analytics.TrackEvent("Trying to remove an already removed page", infos);
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, infos);
#endif
                    }
                }

                if (pageToRemove is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            });
#pragma warning restore CS0618 // Type or member is obsolete
        }

        public async Task<string> DisplayActionSheet(string title, string cancel, string delete, string[] buttons)
        {
            return await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(title, cancel, delete, buttons);
        }

        private TabbedPage GetTabbedPage()
        {
            if(!(Xamarin.Forms.Application.Current.MainPage is TabbedPage page))
                throw new Exception("The base page was not a Master Detail Page.");
            
            return page;
        }
        private NavigationPage GetNavigationPage()
        {
            if (!(Xamarin.Forms.Application.Current.MainPage is NavigationPage page))
            {
                if (!(GetTabbedPage().CurrentPage is NavigationPage detailPage))
                    throw new Exception("Could not find a Navigation Page amongt the Main Page nor the Master Detail Page.");

                return detailPage;
            }

            return page;
        }

        private T CreatePage<T>(params object[] args) where T : IPage
        {
            var type = typeof(T);
            return (T)Activator.CreateInstance(type, args);
        }

        public async Task ReloadListing(string listingId)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                await PopModalAsync();
                await PushModalAsync(new Views.Listing.ListingDetailPage(listingId), true);
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                await PopModalAsync(false);
                await PushModalAsync(new Views.Listing.ListingDetailPage(listingId), false);
            }
        }
    }
}
