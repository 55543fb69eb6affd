namespace CyreDor.Models.Enums
{
    /// <summary>
    /// Each name is a flag of SearchParameters.
    /// </summary>
    public enum ListingFeature
    {
        has_fireplace,
        has_parking_garage,
        has_parking_exterior,
        has_no_back_neighbor,
        has_panoramic_view,
        has_pool,
        has_waterfront
    }
}
