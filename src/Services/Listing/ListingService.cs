/*
 * Fetches listings through the injected REST service and turns reply data into map markers or
 * photo URLs. GetListings converts a visible map boundary into a latitude and longitude box query.
 * GetListingsAs reuses the search parameters kept in the session singleton. The other fetch
 * methods append ids or query text directly onto /listings, and the two photo helpers pick a base
 * URL by reflection and append the path for the requested size.
 */
using CyreDor.Models.Api;
using CyreDor.Models.Enums;
using CyreDor.Models.Extensions;
using CyreDor.Services.RestService;
using CyreDor.SfMaps.Map;
using CyreDor.SfMaps.Markers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace CyreDor.Services.Listing
{
    public class ListingService : IListingService
    {
        private readonly IRestService _RestService;

        private const string BASE_PATH = "/listings";

        public ListingService(IRestService restService)
        {
            _RestService = restService;
        }

        public async Task<List<ResidentialMarker>> GetListings(MapBoundary boundary)
        {
            List<ResidentialMarker> markers = new List<ResidentialMarker>();

            // Corners are read with Y as latitude and X as longitude; e.g. BottomLeft (X -73.7, Y
            // 45.4) and TopRight (X -73.5, Y 45.6) give latitude 45.4 to 45.6 and longitude -73.7
            // to -73.5.
            var parameters = new SearchParameters
            {
                min_latitude = boundary.BottomLeft.Y,
                min_longitude = boundary.BottomLeft.X,
                max_latitude = boundary.TopRight.Y,
                max_longitude = boundary.TopRight.X
            };

            ListingsResponse response = await _RestService.GetApiModel<ListingsResponse>(BASE_PATH, parameters);
            foreach (var data in response.Data)
            {
                // Coordinates become strings using the current culture's number format; a null
                // response or Data throws before any marker is added.
                markers.Add(new ResidentialMarker()
                {
                    ListingId = data.Id,
                    Latitude = data.Attributes.Latitude.ToString(),
                    Longitude = data.Attributes.Longitude.ToString()
                });
            }
            return markers;
        }

        public async Task<ListingsResponse> GetListingByCity(string cityId)
        {
            // The city id is concatenated unescaped into the query, which requests only the first
            // page with a page size of one.
            return await _RestService.GetApiModel<ListingsResponse>("/listings?cities[]=" + cityId + "&page[size]=1&page[number]=1");
        }

        public async Task<ListingResponse> GetListing(string listingId)
        {
            return await _RestService.GetApiModel<ListingResponse>("/listings/" + listingId);
        }

        public async Task<T> GetListingsAs<T>(string path = null) where T : IApiResponse
        {
            var url = BASE_PATH;
            bool hasQueryCollection = false;
            // A non-empty path replaces /listings and sets hasQueryCollection to true for the REST
            // service; with no session instance, the parameters passed are null.
            if (!string.IsNullOrEmpty(path))
            {
                url = path;
                hasQueryCollection = true;
            }
            return await _RestService.GetApiModel<T>(url, parameters: Core.Session.Instance?.SearchParameters, hasQueryCollection: hasQueryCollection);
        }

        public async Task<T> GetListingAs<T>(string listingId) where T : IApiResponse
        {
            return await _RestService.GetApiModel<T>("/listings/" + listingId);
        }

        public async Task<T> GetStarredListings<T>(string listingIds) where T : IApiResponse
        {
            // listingIds goes into the path exactly as given, the same way a single id does in
            // GetListingAs.
            return await _RestService.GetApiModel<T>("/listings/" + listingIds);
        }

        public IEnumerable<string> GetPhotosUrls(IList<Photo> photos, PhotoBaseUrls photoBaseUrls, string source, PhotoFormat format)
        {
            var urls = new List<string>();
            // source must be the all-lowercase name of a PhotoBaseUrls property, or
            // GetPropertyValue throws; the value is an object, and string concatenation treats a
            // null one as empty.
            var baseUrl = photoBaseUrls.GetPropertyValue(source);
            // Sorting by IsPrimary descending puts primary photos first, since true sorts above
            // false, and the stable sort keeps the other photos in their original order.
            foreach (var photo in photos.OrderByDescending(x => x.IsPrimary))
            {
                var formatUrl = string.Empty;
                switch (format)
                {
                    case PhotoFormat.Format100:
                        formatUrl = photo.Formats.Format100;
                        break;
                    case PhotoFormat.Format155:
                        formatUrl = photo.Formats.Format155;
                        break;
                    case PhotoFormat.Format320:
                        formatUrl = photo.Formats.Format320;
                        break;
                    case PhotoFormat.Format600:
                        formatUrl = photo.Formats.Format600;
                        break;
                    case PhotoFormat.Format1024:
                        formatUrl = photo.Formats.Format1024;
                        break;
                    case PhotoFormat.Format1600:
                        formatUrl = photo.Formats.Format1600;
                        break;
                }
                // A format with no matching case leaves formatUrl empty, so the URL is the base
                // alone; e.g. base "B/" with a Format320 path of "p.jpg" gives "B/p.jpg".
                urls.Add(baseUrl + formatUrl);
            }
            return urls;
        }

        public string GetPhotoUrl(Photo photo, PhotoBaseUrls photoBaseUrls, string source, PhotoFormat format)
        {
            string formatUrl = string.Empty;
            // Uses the same base lookup and format choice as GetPhotosUrls, applied to one photo
            // with no ordering.
            var baseUrl = photoBaseUrls.GetPropertyValue(source);
            switch (format)
            {
                case PhotoFormat.Format100:
                    formatUrl = photo.Formats.Format100;
                    break;
                case PhotoFormat.Format155:
                    formatUrl = photo.Formats.Format155;
                    break;
                case PhotoFormat.Format320:
                    formatUrl = photo.Formats.Format320;
                    break;
                case PhotoFormat.Format600:
                    formatUrl = photo.Formats.Format600;
                    break;
                case PhotoFormat.Format1024:
                    formatUrl = photo.Formats.Format1024;
                    break;
                case PhotoFormat.Format1600:
                    formatUrl = photo.Formats.Format1600;
                    break;
            }
            return baseUrl + formatUrl;
        }
    }
}
