/*
 * Attaches the platform effect registered under this resolution group and effect name.
 */
using Xamarin.Forms;

namespace CyreDor.Effects
{
    public class RangeSliderEffect : RoutingEffect
    {
        public RangeSliderEffect() : base("CyreDor.RangeSliderEffect")
        {
        }
    }
}
