// Stand-in for the Rg.Plugins.Popup package (not served here): a popup stack over the app's pages.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}

namespace Rg.Plugins.Popup.Events
{
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupNavigationEventArgs(PopupPage page) => Page = page;

        public PopupPage Page { get; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        private readonly List<PopupPage> _stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => _stack;

        public event EventHandler<PopupNavigationEventArgs> Popping;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current;
            var main = Application.Current?.MainPage;
            if (main != null && main.Width > 0 && main.Height > 0)
                page.Layout(new Rectangle(0, 0, main.Width, main.Height));
            _stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        // The back button or a tap outside the popup closes the top one.
        public Task PopAsync(bool animate = true)
        {
            if (_stack.Count > 0)
                Pop(_stack[_stack.Count - 1]);
            return Task.CompletedTask;
        }

        public Task PopAllAsync(bool animate = true)
        {
            while (_stack.Count > 0)
                Pop(_stack[_stack.Count - 1]);
            return Task.CompletedTask;
        }

        private void Pop(PopupPage page)
        {
            Popping?.Invoke(this, new PopupNavigationEventArgs(page));
            // A Popping handler may already have popped it.
            if (_stack.Remove(page))
                page.SendDisappearing();
        }
    }
}
