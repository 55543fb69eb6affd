// Stand-in for the Microsoft.AppCenter.Analytics and .Crashes packages (not served here): each report is a console line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Prints a console line; App Center Analytics instead queues the event for its service.
        /// </summary>
        public static void TrackEvent(string name, IDictionary<string, string> properties = null) =>
            Console.WriteLine($"analytics: {name}{Properties.Format(properties)}");
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) =>
            Console.WriteLine($"crash report: {exception.GetType().Name}: {exception.Message}{Properties.Format(properties)}");
    }
}

namespace Microsoft.AppCenter
{
    internal static class Properties
    {
        internal static string Format(IDictionary<string, string> properties) =>
            properties == null ? "" : string.Concat(properties.Select(p => $" {p.Key}={p.Value}"));
    }
}
