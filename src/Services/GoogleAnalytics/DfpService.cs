/*
 * IDfpService implementation whose GetAd returns an empty string on every call.
 */
namespace CyreDor.Services.GoogleAnalytics
{
    public class DfpService : IDfpService
    {
        public string GetAd()
        {
            return "";
        }
    }
}
