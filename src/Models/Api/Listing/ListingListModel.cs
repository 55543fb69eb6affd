using CyreDor.JsonConverter;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CyreDor.Models.Api.Listing
{
    /// <summary>
    /// Read from a listings response; a single listing's "data" comes as one object.
    /// </summary>
    [JsonConverter(typeof(JsonPathConverter))]
    public class ListingListModel : IApiResponse
    {
        [JsonProperty("data")]
        [JsonConverter(typeof(SingleValueArrayConverter<ListingListItemModel>))]
        public IList<ListingListItemModel> Listings { get; set; }

        [JsonProperty("meta.photo_base_urls")]
        public PhotoBaseUrls PhotoBaseUrls { get; set; }

        [JsonProperty("links")]
        public ListingsLinks Links { get; set; }
    }
}
