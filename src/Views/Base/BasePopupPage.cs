/*
 * Popup page base that takes its view model from the application container and passes the
 * construction data to its Init method; the parameterless constructor passes null.
 */
using Autofac;
using CyreDor.ViewModels.Base;
using Rg.Plugins.Popup.Pages;
using System;

namespace CyreDor.Views.Base
{
    public class BasePopupPage<T> : PopupPage, IDisposable, IPage where T : ViewModelBase
    {
        public T ViewModel { get; set; }

        protected BasePopupPage(object initData)
        {
            ViewModel = IoC.Container.Resolve<T>();
            ViewModel.Init(initData);
        }

        protected BasePopupPage() : this(null)
        {
        }

        public void Dispose()
        {
        }
    }
}
