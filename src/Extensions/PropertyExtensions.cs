/*
 * Filters a type's public properties by marker attributes in chainable steps: start from every
 * property not marked as non-API, then optionally drop the geolocation boundary ones or the
 * position one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CyreDor.Core;

namespace CyreDor.Extensions
{
    /// <summary>
    /// Choose which properties of a set of URI parameters are sent to the API.
    /// </summary>
    public static class PropertyExtensions
    {
        public static IEnumerable<PropertyInfo> GetFilteredProperties(this Type type)
        {
            return type.GetProperties().Where(x => !x.IsDefined(typeof(NotAnApiParameterAttribute)));
        }

        /// <summary>
        /// LINQ is deferred here, so nothing is filtered until the result is enumerated.
        /// </summary>
        public static IEnumerable<PropertyInfo> IgnoreGeoLocationBoundaryProperties(this IEnumerable<PropertyInfo> properties)
        {
            return properties.Where(x => !x.IsDefined(typeof(GeoLocationBoundaryAttribute)));
        }

        public static IEnumerable<PropertyInfo> IgnorePositionProperty(this IEnumerable<PropertyInfo> properties)
        {
            // Drops properties marked with Position, the counterpart of the boundary filter above.
            return properties.Where(x => !x.IsDefined(typeof(PositionAttribute)));
        }
    }
}
