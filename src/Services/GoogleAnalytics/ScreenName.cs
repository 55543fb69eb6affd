/*
 * Screens tracked for analytics; a member's name becomes part of the screen event name.
 */
namespace CyreDor.Services.GoogleAnalytics
{
    public enum ScreenName
    {
        SearchMap,
        SearchList,
        SearchDetails,
        Listing,
        ZaldeFen_Listing_View,
        Favourites,
        Sell,
        AboutUs
    }
}
