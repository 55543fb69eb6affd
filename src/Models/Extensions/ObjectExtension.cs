/*
 * Reads a property's value by name through reflection; propertyName must be all lowercase, and
 * Single throws unless exactly one property matches.
 */
using System.Linq;

namespace CyreDor.Models.Extensions
{
    public static class ObjectExtension
    {
        public static object GetPropertyValue(this object source, string propertyName)
        {
            return source.GetType().GetProperties().Single(pi => pi.Name.ToLowerInvariant() == propertyName).GetValue(source, null);
        }
    }
}
