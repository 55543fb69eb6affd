/*
 * Navigation page that tracks whether it is active, raises a change event, and passes the new
 * state down to its root page when that page also tracks activity.
 */
using CyreDor.Behaviors.LazyLoading;
using System;
using Xamarin.Forms;

namespace CyreDor.Views.Base
{
    public class BaseNavigationPage : NavigationPage, IActiveAware
    {
        private bool _isActive;

        public event EventHandler IsActiveChanged;

        public bool IsActive
        {
            get => _isActive;
            set
            {
                // Setting the same value again does nothing, so listeners and the root page see
                // only real changes.
                if (_isActive != value)
                {
                    _isActive = value;
                    IsActiveChanged?.Invoke(this, EventArgs.Empty);

                    if (RootPage is IActiveAware activeAwareRoot)
                    {
                        activeAwareRoot.IsActive = value;
                    }
                }
            }
        }

        public BaseNavigationPage(Page root) : base(root)
        {
        }

        public BaseNavigationPage()
        {
        }
    }
}
