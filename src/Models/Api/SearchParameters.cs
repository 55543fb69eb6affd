/*
 * Holds the values for free-text and filtered searches as IUriParameters objects. Attributes such
 * as NotAnApiParameter, GeoLocationBoundary and Position tag properties for whatever code turns
 * these objects into a URI. SearchParameters also maps its own state to enum lists by reflection,
 * matching enum member names to its property names. FormatCheckBoxListForApi works the other way
 * and writes checkbox selections into the session's shared SearchParameters.
 */
using CyreDor.Core;
using CyreDor.Enums;
using CyreDor.Extensions;
using CyreDor.Models.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyreDor.Models.Api
{
    public class FreeTextUriParameters : IUriParameters
    {
        public string search { get; set; }

        public string province { get; set; }

        [NotAnApiParameter]
        public bool SkipGeoLocationBoundaryProperties { get; set; }
    }

    public class SearchParameters : IUriParameters
    {
        /// <summary>
        /// Defaults to the Qc member of Province cast to int, and parent and with_builders likewise
        /// start at 1 and "1".
        /// </summary>
        public int province { get; set; } = (int)Province.Qc;

        public int parent { get; set; } = 1;

        public string with_builders { get; set; } = "1";

        [GeoLocationBoundary]
        public double min_latitude { get; set; }

        [GeoLocationBoundary]
        public double min_longitude { get; set; }

        [GeoLocationBoundary]
        public double max_latitude { get; set; }

        [GeoLocationBoundary]
        public double max_longitude { get; set; }

        [NotAnApiParameter]
        public int PriceLowerSelectedValue { get; set; }

        [NotAnApiParameter]
        public int PriceUpperSelectedValue { get; set; } = 35;

        public string price { get; set; }

        public string[] type { get; set; }

        public string rooms { get; set; }

        [NotAnApiParameter]
        public Bedroom SelectedBedroom { get; set; }

        [Position]
        public string position
        {
            get
            {
                // Recomputed on every read from the session's current map centre, with Y first and
                // X second, joined by %2C, an encoded comma. Invariant formatting keeps a dot as
                // the decimal mark in any culture. For example, X -73.5 and Y 45.5 give
                // "45.5%2C-73.5".
                return FormattableString.Invariant($"{Session.Instance.CurrentCenterPositionOnMap.Y}%2C{Session.Instance.CurrentCenterPositionOnMap.X}");
            }
        }

        public int NumberOfFilters { get; set; }

        public bool has_fireplace { get; set; }

        public bool has_parking_garage { get; set; }

        public bool has_parking_exterior { get; set; }

        public bool has_no_back_neighbor { get; set; }

        public bool has_panoramic_view { get; set; }

        public bool has_pool { get; set; }

        public bool has_waterfront { get; set; }

        public bool has_income { get; set; }

        public bool is_open_house { get; set; }

        [NotAnApiParameter]
        public string next_url { get; set; }

        [NotAnApiParameter]
        public bool SkipGeoLocationBoundaryProperties { get; set; }

        public IList<ListingType> GetListingTypes()
        {
            var collectionListingType = new List<ListingType>();

            // A null type array yields an empty list. Otherwise each string must match a
            // ListingType member name exactly or be a numeric value, because this Enum.Parse
            // overload is case-sensitive and throws ArgumentException on anything else.
            if (this.type != null)
                collectionListingType = this.type.ToList().ConvertAll(x => (ListingType)Enum.Parse(typeof(ListingType), x));

            return collectionListingType;
        }

        public IList<ListingFeature> GetListingFeatures()
        {
            // A member is kept only when a property with exactly its name exists and converts to
            // true. When no such property exists, GetProperty returns null, the null-conditional
            // gives null, and Convert.ToBoolean(null) is false, so the member is dropped. For
            // example, a member named has_pool is kept only while has_pool is true.
            return Enum.GetValues(typeof(ListingFeature))
                        .Cast<ListingFeature>()
                        .Where(x => Convert.ToBoolean(GetType().GetProperty(x.ToString())?.GetValue(this, null)))
                        .ToList();
        }

        public IList<DisplayOnly> GetDisplayOnly()
        {
            // Uses the same name-matching rule as GetListingFeatures, applied to the DisplayOnly
            // members.
            return Enum.GetValues(typeof(DisplayOnly))
            .Cast<DisplayOnly>()
            .Where(x => Convert.ToBoolean(GetType().GetProperty(x.ToString())?.GetValue(this, null)))
            .ToList();
        }

        public void FormatCheckBoxListForApi(IList<SelectListItem> checkboxList)
        {
            foreach (SelectListItem selectListItem in checkboxList)
            {
                // Each item's Value must name a property of this class; items that match none are
                // skipped.
                var property = GetType().GetProperty(selectListItem.Value);

                if (property != null)
                {
                    // Writes to Session.Instance.SearchParameters rather than to this instance.
                    // The selected flag is a bool, so a matching property of another type makes
                    // SetValue throw.
                    property.SetValue(Session.Instance.SearchParameters, selectListItem.Selected);
                }
            }
        }

    }
}
