/*
 * Holds a shared list of KeyName entries, filled once by the static constructor with a single
 * entry; the setter is private, so only that constructor assigns it.
 */
using System.Collections.Generic;

namespace CyreDor.Models.Filter
{
    public static class PropertyTypesData
    {
        public static IList<KeyName> PropertyTypes { get; private set; }

        static PropertyTypesData()
        {
            PropertyTypes = new List<KeyName>
            {
                new KeyName
                {
                    Key = "Key",
                    Name = "Name",
                }
            };
        }
    }
}
