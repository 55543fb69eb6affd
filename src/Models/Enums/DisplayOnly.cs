namespace CyreDor.Models.Enums
{
    /// <summary>
    /// Each name is a flag of SearchParameters.
    /// </summary>
    public enum DisplayOnly
    {
        has_income,
        is_open_house
    }
}
