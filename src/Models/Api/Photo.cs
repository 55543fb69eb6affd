/*
 * Small data classes nested inside a listing. Photo describes one image and its Formats, Price
 * pairs a raw amount with display text and a term, RoomsDetail describes one room with nested
 * Dimensions, and Title gives short and long display text. Newtonsoft.Json fills them through the
 * JsonProperty keys, and they carry no logic.
 */
using System;
using Newtonsoft.Json;

namespace CyreDor.Models.Api
{
    public class Photo
    {
        [JsonProperty("is_primary")]
        public bool IsPrimary { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("alternative_text")]
        public string AlternativeText { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("formats")]
        public Formats Formats { get; set; }
    }

    public class Price
    {
        /// <summary>
        /// An int, so an absent price reads as 0 and the amount cannot hold a fraction.
        /// </summary>
        [JsonProperty("raw")]
        public int Raw { get; set; }

        [JsonProperty("display")]
        public string Display { get; set; }

        [JsonProperty("term")]
        public string Term { get; set; }
    }

    public class Dimensions
    {
        [JsonProperty("display_long")]
        public string DisplayLong { get; set; }
    }

    public class RoomsDetail
    {
        [JsonProperty("room")]
        public string Room { get; set; }

        [JsonProperty("storey")]
        public string Storey { get; set; }

        [JsonProperty("dimensions")]
        public Dimensions Dimensions { get; set; }

        [JsonProperty("flooring")]
        public string Flooring { get; set; }
    }

    public class Title
    {
        [JsonProperty("display_short")]
        public string DisplayShort { get; set; }

        [JsonProperty("display_long")]
        public string DisplayLong { get; set; }
    }
}
