/*
 * Click events for analytics; the member name becomes part of the tracked event name.
 */
namespace CyreDor.Services.GoogleAnalytics
{
    public enum Event
    {
        ZaldeFen_Listing_Click
    }
}
