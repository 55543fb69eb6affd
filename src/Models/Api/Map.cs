/*
 * Models a map search response that Newtonsoft.Json fills through the JsonProperty keys.
 * MapResponse, the only type here marked IApiResponse, wraps a data list of MapItem entries and a
 * meta block. Each item's MapAttributes nests an address, a characteristics tree
 * (MapCharacteristics, then MapMain, then lot and living-space sizes), a primary photo and a
 * price. MapMeta carries the search bounds, the scope and the photo base URLs. Several size and
 * price types pair ready-made display strings with a raw number, and only the raw value suits
 * arithmetic or sorting.
 */
using CyreDor.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CyreDor.Models.Api
{
    public class MapResponse : IApiResponse
    {
        /// <summary>
        /// Bound from the data key although the property is named Items, so C# code uses Items
        /// while the JSON key stays data.
        /// </summary>
        [JsonProperty("data")]
        public IList<MapItem> Items { get; set; }

        [JsonProperty("meta")]
        public MapMeta Meta { get; set; }

    }
    public class MapAddress
    {
        [JsonProperty("street")]
        public string Street { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        /// <summary>
        /// A non-nullable int, so a missing city id reads as 0, and a JSON null here stops
        /// deserialization.
        /// </summary>
        [JsonProperty("city_id")]
        public int CityId { get; set; }
    }

    public class LotSize
    {
        [JsonProperty("display_long")]
        public string DisplayLong { get; set; }

        [JsonProperty("display_short")]
        public string DisplayShort { get; set; }

        /// <summary>
        /// Nullable, so a missing or null flag stays null instead of collapsing to false, unlike
        /// the plain bools on MapAttributes.
        /// </summary>
        [JsonProperty("is_approximate")]
        public bool? IsApproximate { get; set; }
    }

    public class LotSizeSquareFoot
    {
        [JsonProperty("display_long")]
        public string DisplayLong { get; set; }

        [JsonProperty("display_short")]
        public string DisplayShort { get; set; }

        /// <summary>
        /// The raw figure is a double next to preformatted text, and it reads as 0 when the key is
        /// absent.
        /// </summary>
        [JsonProperty("raw")]
        public double Raw { get; set; }

        [JsonProperty("is_approximate")]
        public bool? IsApproximate { get; set; }
    }

    public class MapLivingSpace
    {
        [JsonProperty("display_long")]
        public string DisplayLong { get; set; }

        [JsonProperty("display_short")]
        public string DisplayShort { get; set; }
    }

    public class MapLivingSpaceSquareFoot
    {
        [JsonProperty("display_long")]
        public string DisplayLong { get; set; }

        [JsonProperty("display_short")]
        public string DisplayShort { get; set; }

        [JsonProperty("raw")]
        public double Raw { get; set; }
    }

    public class MapMain
    {
        [JsonProperty("lot_size")]
        public LotSize LotSize { get; set; }

        [JsonProperty("lot_size_square_foot")]
        public LotSizeSquareFoot LotSizeSquareFoot { get; set; }

        [JsonProperty("bedrooms_display")]
        public string BedroomsDisplay { get; set; }

        [JsonProperty("nb_bedrooms")]
        public int NbBedrooms { get; set; }

        [JsonProperty("nb_bathrooms")]
        public int NbBathrooms { get; set; }

        /// <summary>
        /// Half bathrooms are kept apart from NbBathrooms, and nothing in these models adds them
        /// into one total.
        /// </summary>
        [JsonProperty("nb_half_bathrooms")]
        public int NbHalfBathrooms { get; set; }

        [JsonProperty("nb_level")]
        public int NbLevel { get; set; }

        [JsonProperty("living_space")]
        public MapLivingSpace LivingSpace { get; set; }

        [JsonProperty("living_space_square_foot")]
        public MapLivingSpaceSquareFoot LivingSpaceSquareFoot { get; set; }
    }

    public class MapCharacteristics
    {
        [JsonProperty("main")]
        public MapMain Main { get; set; }
    }

    public class PhotoPrimary
    {
        [JsonProperty("uri")]
        public string Uri { get; set; }

        [JsonProperty("uri_1024")]
        public string Uri1024 { get; set; }

        [JsonProperty("alternative_text")]
        public string AlternativeText { get; set; }
    }

    public class MapPrice
    {
        [JsonProperty("display")]
        public string Display { get; set; }

        /// <summary>
        /// This decimal binds a fractional amount as is, whereas the Raw in the listings Price
        /// class is an int and has no room for a fraction.
        /// </summary>
        [JsonProperty("raw")]
        public decimal Raw { get; set; }

        [JsonProperty("term")]
        public string Term { get; set; }
    }

    public class MapAttributes
    {
        [JsonProperty("address")]
        public MapAddress Address { get; set; }

        [JsonProperty("characteristics")]
        public MapCharacteristics Characteristics { get; set; }

        [JsonProperty("group")]
        public int Group { get; set; }

        [JsonProperty("has_virtual_tour")]
        public bool HasVirtualTour { get; set; }

        [JsonProperty("in_search")]
        public bool InSearch { get; set; }

        [JsonProperty("is_builder")]
        public bool IsBuilder { get; set; }

        [JsonProperty("is_rental")]
        public bool IsRental { get; set; }

        [JsonProperty("is_new")]
        public bool IsNew { get; set; }

        [JsonProperty("is_sold")]
        public bool IsSold { get; set; }

        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }

        [JsonProperty("photo_primary")]
        public PhotoPrimary PhotoPrimary { get; set; }

        [JsonProperty("price")]
        public MapPrice Price { get; set; }

        [JsonProperty("source")]
        public string Source { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }

    public class MapLinks
    {
        [JsonProperty("self")]
        public string Self { get; set; }
    }

    /// <summary>
    /// Four edges of a latitude/longitude rectangle; nothing here checks that each minimum is below
    /// its maximum.
    /// </summary>
    public class SearchBounds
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

    /// <summary>
    /// Has the same six keys as PhotoBaseUrls in the listings models but is a separate fixed type.
    /// A new key has to be added here as well, and unlike ListingsMeta, which uses a dictionary,
    /// keys missing from this class are dropped.
    /// </summary>
    public class MapPhotoBaseUrls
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

    public class MapMeta
    {
        [JsonProperty("search_bounds")]
        public SearchBounds SearchBounds { get; set; }

        [JsonProperty("search_scope")]
        public string SearchScope { get; set; }

        [JsonProperty("photo_base_urls")]
        public MapPhotoBaseUrls PhotoBaseUrls { get; set; }
    }

}
