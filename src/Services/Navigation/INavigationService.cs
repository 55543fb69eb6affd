/*
 * Declares page navigation: a readable page stack, push and pop of regular and modal pages,
 * popping to root, resetting the stack to one page, pushing pages by an IPage type with optional
 * arguments, an action sheet prompt and a listing reload.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CyreDor.Views.Base;
using Xamarin.Forms;

namespace CyreDor.Services.Navigation
{
    public interface INavigationService
    {
        IReadOnlyList<Page> NavigationStack { get; }

        Task Push(Page page, bool animated = true);

        Task<Page> Pop(bool animated = true);

        Task PushPageThenPopLastOne(Page page, bool animated = true);

        Task PushModalAsync(Page page, bool animated = true);

        Task PopModalAsync(bool animated = true);

        Task PopToRoot(bool animated = true);

        void ResetStack(Page page);

        Task PushPageAsync<T>(object[] args = null) where T : IPage;

        Task PushPageThenPopLastOne<T>(bool animated = true, object[] args = null) where T : IPage;

        Task<string> DisplayActionSheet(string title, string cancel, string delete, string[] buttons);

        Task ReloadListing(string listingId);
    }
}
