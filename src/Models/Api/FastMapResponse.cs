/*
 * Maps a JSON map-data reply onto typed objects for Newtonsoft.Json. The "data" array becomes a
 * list of FastMapItem points with coordinates and flags, and "meta" becomes FastMapMeta.
 * FastMapSearchBounds holds a latitude and longitude box under snake_case keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CyreDor.Models.Api
{
    public class FastMapResponse : IApiResponse
    {
        [JsonProperty("data")]
        public IList<FastMapItem> Items { get; set; }

        [JsonProperty("meta")]
        public FastMapMeta Meta { get; set; }
    }

    public class FastMapItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("group")]
        public int Group { get; set; }

        [JsonProperty("is_builder")]
        public bool IsBuilder { get; set; }

        /// <summary>
        /// IsRental, IsSold and InSearch are ints rather than bools like IsBuilder and IsNew, so
        /// callers test them against numbers, not true or false.
        /// </summary>
        [JsonProperty("is_rental")]
        public int IsRental { get; set; }

        [JsonProperty("is_new")]
        public bool IsNew { get; set; }

        [JsonProperty("is_sold")]
        public int IsSold { get; set; }

        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }

        [JsonProperty("in_search")]
        public int InSearch { get; set; }
    }

    public class FastMapSearchBounds
    {
        [JsonProperty("min_latitude")]
        public double MinLatitude { get; set; }

        [JsonProperty("max_latitude")]
        public double MaxLatitude { get; set; }

        [JsonProperty("min_longitude")]
        public double MinLongitude { get; set; }

        [JsonProperty("max_longitude")]
        public double MaxLongitude { get; set; }
    }
}
