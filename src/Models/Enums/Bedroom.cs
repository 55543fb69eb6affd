using CyreDor.Models.Enums.Attributes;

namespace CyreDor.Models.Enums
{
    /// <summary>
    /// A minimum number of bedrooms, sent as an open range like the price.
    /// </summary>
    public enum Bedroom
    {
        [ApiValue("~")]
        NoMinimum,
        [ApiValue("1~")]
        One,
        [ApiValue("2~")]
        Two,
        [ApiValue("3~")]
        Three,
        [ApiValue("4~")]
        Four,
        [ApiValue("5~")]
        Five
    }
}
