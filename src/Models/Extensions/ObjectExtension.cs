using System.Linq;

namespace CyreDor.Models.Extensions
{
    public static class ObjectExtension
    {
        public static object GetPropertyValue(this object T, string propertyName)
        {
            return T.GetType().GetProperties().Single(pi => pi.Name.ToLowerInvariant() == propertyName).GetValue(T, null);
        }
    }
}
