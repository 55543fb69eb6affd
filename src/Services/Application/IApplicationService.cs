/*
 * Platform services for shared code: a popup message, screen orientation checks and screen
 * dimensions.
 */
using System.Threading.Tasks;

namespace CyreDor.Services.Application
{
    public interface IApplicationService
    {
        Task ShowPopup(string message);

        bool IsLandscape();

        bool IsPortrait();

        double ScreenHeight();

        double ScreenWidth();
    }
}
