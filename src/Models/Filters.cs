/*
 * Holds search filter values (property types, bedrooms, price range, characteristics, open-house
 * flag) plus a static list of property type keys common to all instances.
 */
using System.Collections.Generic;

namespace CyreDor.Models
{
    public class Filters
    {
        public static readonly IList<string> PropertyTypeList = new List<string>
        {
            "allPropertyTypes",
            "house",
            "condo",
            "cottage",
            "multiplex",
            "terr",
            "com",
            "farm",
        };

        public IList<string> PropertyTypes { get; set; }
        public string NbBedrooms { get; set; }
        /// <summary>
        /// Prices are nullable so an unset bound stays distinct from zero.
        /// </summary>
        public int? MinPrice { get; set; }
        public int? MaxPrice { get; set; }
        public IList<string> Characteristics { get; set; }
        public bool WithOpenHouse { get; set; }
    }
}
