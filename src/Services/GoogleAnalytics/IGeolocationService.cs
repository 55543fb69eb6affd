/*
 * Gets the user's location at a chosen accuracy, using default accuracy when none is given.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace CyreDor.Services.GoogleAnalytics
{
    public interface IGeolocationService
    {
        Task<Location> GetUserLocation(GeolocationAccuracy geoAccuracy = GeolocationAccuracy.Default);
    }
}
