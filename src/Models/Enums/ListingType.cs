using CyreDor.Models.Enums.Attributes;

namespace CyreDor.Models.Enums
{
    /// <summary>
    /// Named as the API names the types, since SearchParameters parses its "type" values back.
    /// </summary>
    public enum ListingType
    {
        [ApiValue("house")]
        house,
        [ApiValue("condo")]
        condo,
        [ApiValue("cottage")]
        cottage,
        [ApiValue("multiplex")]
        multiplex,
        [ApiValue("terr")]
        terr,
        [ApiValue("com")]
        com,
        [ApiValue("farm")]
        farm
    }
}
