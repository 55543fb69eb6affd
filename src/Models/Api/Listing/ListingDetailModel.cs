/*
 * Holds the detail of one listing as returned by the API, with each field mapped from a dotted
 * JSON path under "data.attributes" or "meta". Several fields are computed on read from other
 * fields, such as HTML-stripped descriptions and a combined bathroom count. A few fields have no
 * JSON path and start empty or null after deserialization. Only StarredImage reports its changes
 * through PropertyChanged.
 */
using CyreDor.Helpers;
using CyreDor.JsonConverter;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;

namespace CyreDor.Models.Api.Listing
{
    /// <summary>
    /// The class-level converter is what consumes the dotted names in each JsonProperty attribute,
    /// so changing a path string changes where the value is read from.
    /// </summary>
    [JsonConverter(typeof(JsonPathConverter))]
    public class ListingDetailModel : IApiResponse, INotifyPropertyChanged
    {
        [JsonProperty("data.id")]
        public string Id { get; set; }

        [JsonProperty("data.attributes.price.display")]
        public string Price { get; set; }

        [JsonProperty("data.attributes.price_precision")]
        public string PricePrecision { get; set; }

        [JsonProperty("data.attributes.title.display_long")]
        public string Title { get; set; }

        [JsonProperty("data.attributes.address")]
        public Address Address { get; set; }

        [JsonProperty("data.attributes.latitude")]
        public double Latitude { get; set; }

        [JsonProperty("data.attributes.longitude")]
        public double Longitude { get; set; }

        [JsonProperty("data.attributes.group")]
        public int Group { get; set; }

        [JsonProperty("data.attributes.is_new")]
        public bool IsNew { get; set; }

        [JsonProperty("data.attributes.has_virtual_tour")]
        public bool HasVirtualTour { get; set; }

        [JsonProperty("data.attributes.is_builder")]
        public bool IsBuilder { get; set; }

        [JsonProperty("data.attributes.url")]
        public string Url { get; set; }

        [JsonProperty("data.attributes.virtual_tour")]
        public IList<VirtualTour> VirtualTour { get; set; }

        [JsonProperty("data.attributes.photos")]
        public IList<Photo> Photos { get; set; }

        /// <summary>
        /// Unlike the other fields, this one is read from the "meta" branch of the response rather
        /// than from "data".
        /// </summary>
        [JsonProperty("meta.photo_base_urls")]
        public PhotoBaseUrls PhotoBaseUrls { get; set; }

        [JsonProperty("data.attributes.source")]
        public string Source { get; set; }

        [JsonProperty("data.attributes.description")]
        public string Description { get; set; }

        /// <summary>
        /// Recomputed from Description on every read through StringHelper; nothing is cached, and
        /// it has no JSON path of its own.
        /// </summary>
        public string Description_NoHtml
        {
            get
            {
                return StringHelper.StripHTML(Description);
            }
        }

        public string Description_FullHtml
        {
            get
            {
                return StringHelper.FullHtml(Description);
            }
        }

        /// <summary>
        /// Characteristics, Features and DetailedFeatures all read from the same "characteristics"
        /// subtree at different depths, so one change in the response shape can affect all three.
        /// </summary>
        [JsonProperty("data.attributes.characteristics")]
        public ListingCharacteristics Characteristics { get; set; }

        [JsonProperty("data.attributes.characteristics.property")]
        public Dictionary<string, string> Features { get; set; }

        /// <summary>
        /// Typed as object, so its shape is left to whatever the converter produces.
        /// </summary>
        [JsonProperty("data.attributes.characteristics.list")]
        public object DetailedFeatures { get; set; }

        [JsonProperty("data.attributes.rooms_details")]
        public IList<RoomsDetail> RoomDetails { get; set; }

        [JsonProperty("data.attributes.cost_details")]
        public IList<ListingCostDetail> CostDetails { get; set; }

        [JsonProperty("data.attributes.income_details")]
        public IList<ListingIncomeDetail> IncomeDetails { get; set; }

        /// <summary>
        /// These paths reach into the "main" branch of "characteristics", the same data
        /// Characteristics holds as a whole.
        /// </summary>
        [JsonProperty("data.attributes.characteristics.main.living_space_square_foot.display_short")]
        public string LivingSquareFoot { get; set; }

        [JsonProperty("data.attributes.characteristics.main.lot_size_square_foot.display_short")]
        public string LotSizeSquareFoot { get; set; }

        [JsonProperty("data.attributes.characteristics.main.nb_level")]
        public string Levels { get; set; }

        [JsonProperty("data.attributes.characteristics.main.nb_bedrooms")]
        public string NbBedrooms { get; set; }

        [JsonProperty("data.attributes.characteristics.main.nb_bathrooms")]
        public string NbBathrooms { get; set; }

        [JsonProperty("data.attributes.characteristics.main.nb_half_bathrooms")]
        public string NbHalfBathrooms { get; set; }

        [JsonProperty("data.attributes.phones.home")]
        public string Home { get; set; }

        [JsonProperty("data.attributes.phones.mobile")]
        public string Mobile { get; set; }

        /// <summary>
        /// The half-bath count is appended after a "+" whenever it is not exactly the string "0".
        /// For example, "2" bathrooms and "1" half bath give "2+1", while "2" and "0" give "2".
        /// </summary>
        public string TotalNbBathrooms => NbBathrooms + (NbHalfBathrooms != "0" ? "+" + NbHalfBathrooms : string.Empty);

        /// <summary>
        /// This and the next three properties have no JSON path, so deserialization leaves them at
        /// their initial values.
        /// </summary>
        public IList<string> PhotoUrls { get; set; }

        public string PrimaryPhotoUrl { get; set; }

        public string LotOrLivingSpaceSize { get; set; }

        public string LotOrLivingSpaceSource { get; set; }

        /// <summary>
        /// Writing this public backing property directly skips the change notification that
        /// StarredImage raises.
        /// </summary>
        public string _starredImage { get; set; }

        public ListingDetailModel()
        {
            // Starts as an empty list, so PhotoUrls is not null unless a caller reassigns it.
            PhotoUrls = new List<string>();
        }

        /// <summary>
        /// Only StarredImage raises this event; setting any other property does not notify
        /// listeners.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public string StarredImage
        {
            get => _starredImage;
            set
            {
                // Assigning the same string again raises no event, which avoids redundant UI
                // updates.
                if (_starredImage != value)
                {
                    _starredImage = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(StarredImage)));
                }
            }
        }
    }
}
