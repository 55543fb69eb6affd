/*
 * Content page base that takes its view model from the application container and initialises it
 * with construction data. It also has an active flag, and each change to that flag raises
 * IsActiveChanged.
 */
using Autofac;
using CyreDor.Behaviors.LazyLoading;
using CyreDor.ViewModels.Base;
using ReactiveUI.XamForms;
using System;

namespace CyreDor.Views.Base
{
    public class PageBase<T> : ReactiveContentPage<T>, IDisposable, IActiveAware, IPage where T : ViewModelBase
    {
        private bool _isActive;

        /// <summary>
        /// Hides the inherited ViewModel, so code holding a PageBase reads this property rather
        /// than the base one.
        /// </summary>
        public new T ViewModel { get; set; }

        public event EventHandler IsActiveChanged;

        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    IsActiveChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        protected PageBase(object initData)
        {
            ViewModel = IoC.Container.Resolve<T>();
            ViewModel.Init(initData);
        }

        /// <summary>
        /// Chains to the data constructor, so Init always runs, here with null.
        /// </summary>
        protected PageBase() : this(null)
        {
        }

        public void Dispose()
        {
        }
    }
}
