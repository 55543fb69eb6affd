/*
 * Tracks screen views and labelled click events for analytics.
 */
namespace CyreDor.Services.GoogleAnalytics
{
    public interface IGoogleAnalyticsService
    {
        void TrackScreen(ScreenName screenName);

        void TrackClick(Event clickEvent, string label);
    }
}
