/*
 * One API data entry read by Newtonsoft member names: its id, type and listing attributes.
 */
using Newtonsoft.Json;

namespace CyreDor.Models.Api
{
    public class Datum
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("attributes")]
        public ListingsAttributes Attributes { get; set; }
    }
}
