/*
 * Returns an ad as a string value.
 */
namespace CyreDor.Services.GoogleAnalytics
{
    public interface IDfpService
    {
        string GetAd();
    }
}
