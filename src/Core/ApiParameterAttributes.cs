using System;

namespace CyreDor.Core
{
    /// <summary>
    /// The property is never sent to the API.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NotAnApiParameterAttribute : Attribute
    {
    }

    /// <summary>
    /// Left out when the parameters skip the geolocation boundary.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GeoLocationBoundaryAttribute : Attribute
    {
    }

    /// <summary>
    /// Sent only when the geolocation boundary is skipped.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PositionAttribute : Attribute
    {
    }
}
