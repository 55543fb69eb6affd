/*
 * Holds search metadata read by Newtonsoft.Json: bounds, a scope string and photo base URLs, each
 * bound to its snake_case key.
 */
using Newtonsoft.Json;

namespace CyreDor.Models.Api
{
    public class FastMapMeta
    {
        [JsonProperty("search_bounds")]
        public FastMapSearchBounds SearchBounds { get; set; }

        [JsonProperty("search_scope")]
        public string SearchScope { get; set; }

        [JsonProperty("photo_base_urls")]
        public FastMapPhotoBaseUrls PhotoBaseUrls { get; set; }
    }
}
