namespace CyreDor.Models.Enums
{
    /// <summary>
    /// Named as the API's type_of_resource values.
    /// </summary>
    public enum TypeOfResource
    {
        listings,
        regions,
        cities
    }
}
