namespace CyreDor.Core
{
    public interface IUriParameters
    {
        bool SkipGeoLocationBoudaryProperties { get; }
    }
}
