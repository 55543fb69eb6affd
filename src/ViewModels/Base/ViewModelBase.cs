/*
 * Base view model on ReactiveObject with an empty virtual Init for subclasses to override and a
 * protected RaiseAndSetIfChanged wrapper.
 */
using System.Runtime.CompilerServices;
using ReactiveUI;

namespace CyreDor.ViewModels.Base
{
    public abstract class ViewModelBase : ReactiveObject
    {
        public virtual void Init(object initData)
        {
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so setters pass only the field
        /// and the value.
        /// </summary>
        protected TRet RaiseAndSetIfChanged<TRet>(ref TRet backingField, TRet newValue, [CallerMemberName] string propertyName = null)
        {
            return IReactiveObjectExtensions.RaiseAndSetIfChanged(this, ref backingField, newValue, propertyName);
        }
    }
}
