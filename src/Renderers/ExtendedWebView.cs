/*
 * WebView subtype adding no members, so it acts as a plain WebView.
 */
using Xamarin.Forms;

namespace CyreDor.Renderers
{
    public class ExtendedWebView : WebView
    {
    }
}
