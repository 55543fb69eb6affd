/*
 * One region entry read by Newtonsoft member names: identifier, type and its attributes.
 */
using Newtonsoft.Json;

namespace CyreDor.Models.Api
{
    public class Region
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("attributes")]
        public Attributes Attributes { get; set; }
    }
}
