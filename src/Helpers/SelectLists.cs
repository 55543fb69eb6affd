using System;
using System.Collections.Generic;
using System.Linq;
using CyreDor.Core;
using CyreDor.Extensions;
using CyreDor.Models.Enums;
using CyreDor.Models.Enums.Attributes;

namespace CyreDor.Helpers
{
    /// <summary>
    /// Check box lists of the filters: one item per enum member, shown by its display name and
    /// selected when it is among the given ones.
    /// </summary>
    public static class SelectLists
    {
        public static IList<SelectListItem> ListingTypes(IList<ListingType> selected)
        {
            return Create(selected, x => x.GetAttribute<ApiValueAttribute>().ApiValue);
        }

        public static IList<SelectListItem> ListingFeatures(IList<ListingFeature> selected)
        {
            return Create(selected, x => x.ToString());
        }

        public static IList<SelectListItem> DisplayOnly(IList<DisplayOnly> selected)
        {
            return Create(selected, x => x.ToString());
        }

        private static IList<SelectListItem> Create<T>(IList<T> selected, Func<T, string> value) where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Select(x => new SelectListItem
            {
                Text = x.DisplayName(),
                Value = value(x),
                Selected = selected.Contains(x)
            }).ToList();
        }
    }
}
