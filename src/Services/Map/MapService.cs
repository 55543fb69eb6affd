/*
 * Turns map data into markers: a generic factory for any marker type, a single fixed region
 * cluster marker, and a bounded query for listings inside a map rectangle. The bounded query
 * returns one residential marker per listing. It goes through the REST service, which yields null
 * on failure, and that case returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyreDor.Enums;
using CyreDor.Models.Api;
using CyreDor.Services.RestService;
using CyreDor.SfMaps.Map;
using CyreDor.SfMaps.Markers;

namespace CyreDor.Services.Map
{
    public class MapService : IMapService
    {
        private readonly IRestService _restService;
        private const string PATH = "/map";
        public MapService(IRestService restService) {
            _restService = restService;
        }

        /// <summary>
        /// The new() constraint lets any marker type be built and given these three values in one
        /// step. Its other fields keep their defaults.
        /// </summary>
        public T CreateMarker<T>(string listingId, string latitude, string longitude) where T : BaseMapMarker, new()
        {
            return new T
            {
                ListingId = listingId,
                Latitude = latitude,
                Longitude = longitude
            };
        }

        public IList<ClusterMarker> GetRegionsClusterMarker()
        {
            var regionMarker = new ClusterMarker
            {
                Latitude = "46.829853",
                Longitude = "-71.254028"
            };
            return new List<ClusterMarker> {regionMarker};
        }


        public async Task<List<ResidentialMarker>> GetItems(MapBoundary boundary)
        {
            // BottomLeft sets the minimums and TopRight the maximums, with Y as latitude and X as
            // longitude. For example, corners (X -72, Y 46) and (X -71, Y 47) give latitude 46 to
            // 47 and longitude -72 to -71. Province is always Qc.
            var parameters = new SearchParameters
            {
                province = (int) Province.Qc,
                min_latitude = boundary.BottomLeft.Y,
                min_longitude = boundary.BottomLeft.X,
                max_latitude = boundary.TopRight.Y,
                max_longitude = boundary.TopRight.X
            };

            var response = await _restService.GetApiModel<MapResponse>(PATH, parameters);

            var markers = new List<ResidentialMarker>();
            if (response == null)
                return markers;

            foreach (var listing in response.Items)
            {
                var marker = new ResidentialMarker
                {
                    ListingId = listing.Id,
                    Latitude = listing.Attributes.Latitude.ToString(),
                    Longitude = listing.Attributes.Longitude.ToString()
                };
                markers.Add(marker);
            }

            return markers;

        }
    }
}
