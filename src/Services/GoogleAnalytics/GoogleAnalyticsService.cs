/*
 * Sends screen views and clicks to App Center Analytics as named events, so the Listing screen
 * becomes the event "Screen Listing".
 */
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;

namespace CyreDor.Services.GoogleAnalytics
{
    public class GoogleAnalyticsService : IGoogleAnalyticsService
    {
        public void TrackScreen(ScreenName screenName)
        {
            Analytics.TrackEvent($"Screen {screenName}");
        }

        public void TrackClick(Event clickEvent, string label)
        {
            // The label travels as an event property named "label".
            Analytics.TrackEvent($"Click {clickEvent}", new Dictionary<string, string> { { "label", label } });
        }
    }
}
