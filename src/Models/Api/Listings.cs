/*
 * Plain data classes that Newtonsoft.Json fills from a listings response. Each JsonProperty
 * attribute binds a snake_case JSON key to a PascalCase property, so a property can be renamed
 * freely, but changing an attribute string breaks its binding. ListingsAttributes carries one
 * listing and nests types such as Photo, Price, RoomsDetail and Title. ListingsLinks and
 * ListingsMeta carry paging URLs, page counts and photo base URLs. None of the classes hold logic;
 * all state is set by the deserializer through the public setters.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CyreDor.Models.Api
{
    public class ListingsAttributes
    {
        [JsonProperty("address")]
        public Address Address { get; set; }

        /// <summary>
        /// The elements are typed as object, so Json.NET fills the list with its own token objects
        /// rather than a model class, and callers must inspect each item's shape themselves.
        /// </summary>
        [JsonProperty("big_open_house")]
        public IList<object> BigOpenHouse { get; set; }

        [JsonProperty("broker_name")]
        public string BrokerName { get; set; }

        [JsonProperty("characteristics")]
        public Characteristics Characteristics { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("description_short")]
        public string DescriptionShort { get; set; }

        /// <summary>
        /// Value-type properties such as this int and the bools below keep their default (0 or
        /// false) when the key is absent. A JSON null for one of them makes deserialization fail
        /// rather than yield that default.
        /// </summary>
        [JsonProperty("group")]
        public int Group { get; set; }

        [JsonProperty("has_360")]
        public bool Has360 { get; set; }

        [JsonProperty("has_email")]
        public bool HasEmail { get; set; }

        [JsonProperty("has_mls")]
        public bool HasMls { get; set; }

        [JsonProperty("has_offer_assist")]
        public bool HasOfferAssist { get; set; }

        [JsonProperty("has_showing_service")]
        public bool HasShowingService { get; set; }

        [JsonProperty("has_virtual_tour")]
        public bool HasVirtualTour { get; set; }

        [JsonProperty("is_builder")]
        public bool IsBuilder { get; set; }

        [JsonProperty("is_new")]
        public bool IsNew { get; set; }

        [JsonProperty("is_rental")]
        public bool IsRental { get; set; }

        [JsonProperty("is_sold")]
        public bool IsSold { get; set; }

        /// <summary>
        /// A missing coordinate reads as 0.0, which cannot be told apart from a real zero latitude
        /// or longitude.
        /// </summary>
        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }

        [JsonProperty("mls_code")]
        public string MlsCode { get; set; }

        [JsonProperty("obfuscated_fields")]
        public IList<string> ObfuscatedFields { get; set; }

        [JsonProperty("panoramas")]
        public IList<object> Panoramas { get; set; }

        [JsonProperty("photos")]
        public IList<Photo> Photos { get; set; }

        [JsonProperty("price")]
        public Price Price { get; set; }

        /// <summary>
        /// Declared as plain object, so any JSON shape, null included, is accepted and left for the
        /// caller to interpret.
        /// </summary>
        [JsonProperty("price_sold_history")]
        public object PriceSoldHistory { get; set; }

        [JsonProperty("published_at")]
        public string PublishedAt { get; set; }

        [JsonProperty("rooms_details")]
        public IList<RoomsDetail> RoomsDetails { get; set; }

        [JsonProperty("source")]
        public string Source { get; set; }

        [JsonProperty("title")]
        public Title Title { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("units")]
        public int Units { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("virtual_tour")]
        public List<ListingsVirtualTour> VirtualTour { get; set; }

        [JsonProperty("website")]
        public string Website { get; set; }
    }

    public class ListingsVirtualTour
    {
        [JsonProperty("url")]
        public string Url { get; set; }
    }

    public class ListingsLinks
    {
        [JsonProperty("first")]
        public string First { get; set; }

        [JsonProperty("last")]
        public string Last { get; set; }

        [JsonProperty("next")]
        public string Next { get; set; }

        [JsonProperty("self")]
        public string Self { get; set; }
    }

    /// <summary>
    /// Only these six keys are bound; other keys in the same JSON object are skipped under the
    /// serializer's default settings.
    /// </summary>
    public class PhotoBaseUrls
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

    /// <summary>
    /// Counts and page numbers arrive as ints, and nothing here checks that CurrentPage lies within
    /// TotalPages or that Count fits PerPage.
    /// </summary>
    public class Pagination
    {
        [JsonProperty("total")]
        public int Total { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("per_page")]
        public int PerPage { get; set; }

        [JsonProperty("current_page")]
        public int CurrentPage { get; set; }

        [JsonProperty("total_pages")]
        public int TotalPages { get; set; }
    }

    public class ListingsMeta
    {
        /// <summary>
        /// This is a dictionary rather than the PhotoBaseUrls class, so every key the response
        /// sends is kept, including keys that class does not name.
        /// </summary>
        [JsonProperty("photo_base_urls")]
        public Dictionary<string, string> PhotoBaseUrls { get; set; }

        [JsonProperty("pagination")]
        public Pagination Pagination { get; set; }
    }
}
