/*
 * Maps one listing entry onto flat display properties. The class-level converter resolves each
 * dotted JsonProperty path inside the entry, so nested values such as the price display land
 * directly on a property. The last two properties derive display choices from the sizes that were
 * read.
 */
using CyreDor.JsonConverter;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CyreDor.Models.Api.Listing
{
    /// <summary>
    /// One entry of a listings response's "data".
    /// </summary>
    [JsonConverter(typeof(JsonPathConverter))]
    public class ListingListItemModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("attributes.price.display")]
        public string Price { get; set; }

        [JsonProperty("attributes.title.display_long")]
        public string Title { get; set; }

        [JsonProperty("attributes.address")]
        public Address Address { get; set; }

        [JsonProperty("attributes.source")]
        public string Source { get; set; }

        [JsonProperty("attributes.photos")]
        public IList<Photo> Photos { get; set; }

        /// <summary>
        /// The counts are typed as strings, so a numeric JSON token is converted to its text when
        /// read.
        /// </summary>
        [JsonProperty("attributes.characteristics.main.nb_bedrooms")]
        public string NbBedrooms { get; set; }

        [JsonProperty("attributes.characteristics.main.nb_bathrooms")]
        public string NbBathrooms { get; set; }

        /// <summary>
        /// Both sizes take the short display text, which the computed properties below choose
        /// between.
        /// </summary>
        [JsonProperty("attributes.characteristics.main.living_space_square_foot.display_short")]
        public string LivingSquareFoot { get; set; }

        [JsonProperty("attributes.characteristics.main.lot_size_square_foot.display_short")]
        public string LotSizeSquareFoot { get; set; }

        /// <summary>
        /// Has no path, so the converter leaves it null; code must set it after reading.
        /// </summary>
        public string PrimaryPhotoUrl { get; set; }

        /// <summary>
        /// The living space when known, else the lot size, as the map's preview shows them.
        /// </summary>
        public string LotOrLivingSquareFoot => string.IsNullOrEmpty(LivingSquareFoot) ? LotSizeSquareFoot : LivingSquareFoot;

        /// <summary>
        /// Applies the same test as LotOrLivingSquareFoot, so the icon matches the figure shown:
        /// when living space is empty, the lot icon appears beside the lot size.
        /// </summary>
        public string LotOrLivingSpaceIconSource => string.IsNullOrEmpty(LivingSquareFoot) ? "preview_terrain_vert_small.png" : "preview_aire_habitable_small.png";
    }
}
