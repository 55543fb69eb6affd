/*
 * Carries six string fields read by Newtonsoft.Json from a "photo_base_urls" object, one per JSON
 * key; any key absent from the JSON leaves its property null.
 */
using Newtonsoft.Json;

namespace CyreDor.Models.Api
{
    public class FastMapPhotoBaseUrls
    {
        [JsonProperty("dp")]
        public string Dp { get; set; }

        [JsonProperty("ddf")]
        public string Ddf { get; set; }

        [JsonProperty("idx_treb")]
        public string IdxTreb { get; set; }

        [JsonProperty("idx_rahb")]
        public string IdxRahb { get; set; }

        [JsonProperty("idx_rae")]
        public string IdxRae { get; set; }

        [JsonProperty("idx_creb")]
        public string IdxCreb { get; set; }
    }
}
