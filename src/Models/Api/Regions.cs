/*
 * Regions wraps the data list of a regions response as an IApiResponse. Attributes holds one
 * region's name, province and coordinates, which Newtonsoft.Json fills through the JsonProperty
 * keys.
 */
using CyreDor.Core;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CyreDor.Models.Api
{
    public class Regions : IApiResponse
    {
        [JsonProperty("data")]
        public IList<Region> Data { get; set; }
    }

    public class Attributes
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("province")]
        public string Province { get; set; }

        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }
    }
}
