/*
 * Declares a view model that adds no members to ViewModelBase.
 */
using CyreDor.ViewModels.Base;

namespace CyreDor.ViewModels.Map
{
    public class LegendViewModel : ViewModelBase
    {

    }
}
