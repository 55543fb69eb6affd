/*
 * Reads listings from the API in several shapes and builds photo URLs. The generic reads let the
 * caller choose the response model, provided it implements IApiResponse, while the fixed ones
 * return specific responses or map markers within a boundary.
 */
using CyreDor.Models.Api;
using CyreDor.Models.Enums;
using CyreDor.SfMaps.Map;
using CyreDor.SfMaps.Markers;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyreDor.Services.Listing
{
    public interface IListingService
    {
        Task<List<ResidentialMarker>> GetListings(MapBoundary boundary);

        Task<ListingsResponse> GetListingByCity(string cityId);

        Task<ListingResponse> GetListing(string listingId);

        Task<T> GetListingsAs<T>(string path = null) where T : IApiResponse;

        Task<T> GetListingAs<T>(string listingId) where T : IApiResponse;

        /// <summary>
        /// The ids arrive together as one string rather than a list.
        /// </summary>
        Task<T> GetStarredListings<T>(string listingIds) where T : IApiResponse;

        /// <summary>
        /// Building photo URLs needs the response's base URLs, the listing's source and the wanted
        /// format together.
        /// </summary>
        IEnumerable<string> GetPhotosUrls(IList<Photo> photos, PhotoBaseUrls photoBaseUrls, string source, PhotoFormat format);

        string GetPhotoUrl(Photo photo, PhotoBaseUrls photoBaseUrls, string source, PhotoFormat format);
    }
}
