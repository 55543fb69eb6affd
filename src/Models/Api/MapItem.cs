/*
 * One map data entry read by Newtonsoft member names: identifier, type, map attributes and links.
 */
using Newtonsoft.Json;

namespace CyreDor.Models.Api
{
    public class MapItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("attributes")]
        public MapAttributes Attributes { get; set; }

        [JsonProperty("links")]
        public MapLinks Links { get; set; }
    }
}
