/*
 * Base for reusable views that takes its view model from the application container and initialises
 * it with construction data before any subclass constructor body runs.
 */
using Autofac;
using CyreDor.ViewModels.Base;
using ReactiveUI.XamForms;
using System;

namespace CyreDor.Views.Base
{
    public class BaseContentView<T> : ReactiveContentView<T>, IDisposable where T : ViewModelBase
    {
        /// <summary>
        /// Hides the inherited ViewModel, so code holding a BaseContentView reads and writes this
        /// property rather than the base one.
        /// </summary>
        public new T ViewModel { get; set; }

        protected BaseContentView(object initData)
        {
            ViewModel = IoC.Container.Resolve<T>();
            ViewModel.Init(initData);
        }

        protected BaseContentView() : this(null)
        {
        }

        public void Dispose()
        {
        }
    }
}
