/*
 * Plain holder for the four corner points and the center point of a map area, with no logic.
 */
using Xamarin.Forms;

namespace CyreDor.SfMaps.Map
{
    public class MapBoundary
    {
        public Point TopLeft { get; set; }
        public Point TopRight { get; set; }
        public Point BottomLeft { get; set; }
        public Point BottomRight { get; set; }
        public Point Center { get; set; }
    }
}
