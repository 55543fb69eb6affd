using CyreDor.SfMaps.Markers;

namespace CyreDor.Helpers
{
    public static class MarkerHelper
    {
        /// <summary>
        /// A builder's listing gets the new-home marker; otherwise the listing's group decides:
        /// 2 multiplex, 3 commercial, 4 lot, anything else residential.
        /// </summary>
        public static BaseMapMarker GetMarkerBasedOnGroup(int group, bool isBuilder)
        {
            if (isBuilder)
                return new NewMarker();

            switch (group)
            {
                case 2:
                    return new MultiplexMarker();
                case 3:
                    return new CommercialMarker();
                case 4:
                    return new LotMarker();
                default:
                    return new ResidentialMarker();
            }
        }
    }
}
