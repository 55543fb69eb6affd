using ReactiveUI;

namespace CyreDor.ViewModels.Base
{
    public abstract class ViewModelBase : ReactiveObject
    {
        public virtual void Init(object initData)
        {
        }
    }
}
