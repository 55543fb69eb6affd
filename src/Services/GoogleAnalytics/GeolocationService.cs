/*
 * Returns the device's location. Emulators get the map's default coordinates without any
 * permission prompt. Real devices first need when-in-use location permission, asked for only if it
 * is not already granted, and then query Xamarin.Essentials Geolocation. A null result means
 * permission was refused or the lookup failed; failures are reported to App Center Analytics as
 * events rather than thrown.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using CyreDor.SfMaps.Map;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Microsoft.AppCenter.Analytics;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace CyreDor.Services.GoogleAnalytics
{
    public class GeolocationService : IGeolocationService
    {
        public GeolocationService()
        {

        }

        public async Task<Location> GetUserLocation(GeolocationAccuracy geoAccuracy = GeolocationAccuracy.Default)
        {
            Location location = null;
            if (DeviceInfo.DeviceType == DeviceType.Virtual)
            {
                location = GetDefaultLocation();
            }
            else
            {
                PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.LocationWhenInUse);
                // The prompt is shown only when the checked status is not already granted, and the
                // status it returns replaces the checked one.
                if (status != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.LocationWhenInUse);
                    status = results[Permission.LocationWhenInUse];
                }

                // Still not granted after asking, so the method gives up with null without calling
                // the location API.
                if (status != PermissionStatus.Granted)
                {
                    return null;
                }

                try
                {
                    // Waits at most five seconds for a fix at the requested accuracy.
                    GeolocationRequest request = new GeolocationRequest(geoAccuracy, TimeSpan.FromSeconds(5));
                    location = await Geolocation.GetLocationAsync(request);
                }
                catch (FeatureNotSupportedException fnsEx)
                {
                    // Handle not supported on device exception
                    Analytics.TrackEvent("GetCurrentLocation :: FeatureNotSupportedException : " + fnsEx.Message);
                }
                catch (FeatureNotEnabledException fneEx)
                {
                    // Handle not enabled on device exception
                    Analytics.TrackEvent("GetCurrentLocation :: FeatureNotEnabledException : " + fneEx.Message);
                }
                catch (PermissionException pEx)
                {
                    // Handle permission exception
                    Analytics.TrackEvent("GetCurrentLocation :: PermissionException : " + pEx.Message);
                    
                }
                catch (Exception ex)
                {
                    // Unable to get location
                    Analytics.TrackEvent("GetCurrentLocation :: Exception : " + ex.Message);
                }
            }
            // Also reached after any caught exception, in which case location is still null.
            return location;
        }

        private Location GetDefaultLocation()
        {
            return new Location(TorneRiaMap.DefaultLatitude, TorneRiaMap.DefaultLongitude);
        }
    }
}
