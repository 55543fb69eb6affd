/*
 * A Frame subtype with no members, giving a distinct type to target.
 */
using Xamarin.Forms;

namespace CyreDor.Controls
{
    public class ShadowFrame : Frame
    {
    }
}
