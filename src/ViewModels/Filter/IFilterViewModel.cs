/*
 * Declares a single Reset operation for filter view models.
 */
namespace CyreDor.ViewModels.Filter
{
    public interface IFilterViewModel
    {
        void Reset();
    }
}
