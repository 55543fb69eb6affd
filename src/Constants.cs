/*
 * Holds the app's shared read-only settings: REST endpoint URLs, the form-encoded
 * client-credentials request values, a map tile URL template, and the keys and paths used to store
 * starred listings.
 */
namespace CyreDor
{
    public class Constants
    {
        public static readonly string Accept = "application/vnd.api-v1+json";
        public static readonly string GrantType = "client_credentials";
        public static readonly string ClientId = "YOUR_CLIENT_ID";
        public static readonly string ClientSecret = "YOUR_CLIENT_SECRET";
        public static readonly string Scope = "default,listing,app";

        /// <summary>
        /// Read once, when the class is first used, so later changes to CYREDOR_REST_URL have no
        /// effect. It must stay above AuthorizeUrl and ListingUrl, because static initializers run
        /// in textual order.
        /// </summary>
        public static readonly string BaseRestUrl = System.Environment.GetEnvironmentVariable("CYREDOR_REST_URL") ?? "https://rest.homesale.example";
        public static readonly string AuthorizeUrl = $"{BaseRestUrl}/auth";
        public static readonly string ListingUrl = $"{BaseRestUrl}/listings";

        public static readonly string MediaType = "application/x-www-form-urlencoded";

        /// <summary>
        /// Composite format string whose three placeholders are filled by string.Format, in the
        /// order given by the caller.
        /// </summary>
        public static readonly string TorneRiaTileUrl = "https://tile.homesale.example/osm/{0}/{1}/{2}.png";

        public static readonly string StarredListingKey = "STARRED_LISTINGS";

        public static readonly string StarredListingMigratedKey = "STARRED_LISTINGS_MIGRATED";

        public static readonly string StarredListingDirectory = "favorites";
        public static readonly string StarredListingFile = "favorites.json";
    }
}
