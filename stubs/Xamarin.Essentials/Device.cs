// Stand-in for the Xamarin.Essentials package on a phone (the served package only throws off-device):
// a phone that does each call and says so on the console. Same names and signatures as the package.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum DeviceType { Unknown, Physical, Virtual }

    public enum GeolocationAccuracy { Default, Lowest, Low, Medium, High, Best }

    public static class DeviceInfo
    {
        public static DeviceType DeviceType => DeviceType.Physical;
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            Console.WriteLine($"dial {number}");
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine($"email {string.Join(",", message.To ?? new List<string>())} {message.Subject}");
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine($"share {request.Uri}");
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
                throw new ArgumentNullException(nameof(uri));
            Console.WriteLine($"open {new Uri(uri).AbsoluteUri}");
            return Task.CompletedTask;
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public static class Geolocation
    {
        // The phone's position: setting CYREDOR_DEVICE_LOCATION="lat,lon"; unset, location is off.
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            var setting = Environment.GetEnvironmentVariable("CYREDOR_DEVICE_LOCATION");
            if (string.IsNullOrWhiteSpace(setting))
                throw new FeatureNotEnabledException("Location services are not enabled on the device.");
            var parts = setting.Split(',');
            var location = new Location(
                double.Parse(parts[0], CultureInfo.InvariantCulture),
                double.Parse(parts[1], CultureInfo.InvariantCulture));
            Console.WriteLine($"location {parts[0].Trim()},{parts[1].Trim()}");
            return Task.FromResult(location);
        }
    }

    public static class FileSystem
    {
        // The app's data folder: setting CYREDOR_DATA_DIR, else ~/.local/share/cyredor.
        public static string AppDataDirectory
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("CYREDOR_DATA_DIR");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "cyredor");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message)
        {
        }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message)
        {
        }
    }
}
