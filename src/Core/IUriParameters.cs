/*
 * Lets a set of parameters say whether its geolocation boundary properties are left out.
 */
namespace CyreDor.Core
{
    public interface IUriParameters
    {
        bool SkipGeoLocationBoundaryProperties { get; }
    }
}
