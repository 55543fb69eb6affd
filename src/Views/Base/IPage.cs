/*
 * Declares an empty marker interface; INavigationService constrains its typed page pushes to it.
 */
namespace CyreDor.Views.Base
{
    public interface IPage
    {
    }
}
