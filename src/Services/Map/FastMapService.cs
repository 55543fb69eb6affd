/*
 * Builds the list of map markers for the fast map. It makes one GET to the fast-map endpoint with
 * the session's current search parameters and creates one marker per returned item. If the user's
 * location is known, it then appends a position marker. A null response gives an empty list with
 * no position marker.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyreDor.Core;
using CyreDor.Enums;
using CyreDor.Helpers;
using CyreDor.Models.Api;
using CyreDor.Services.RestService;
using CyreDor.SfMaps.Markers;
using Xamarin.Forms.Internals;

namespace CyreDor.Services.Map
{
    public class FastMapService : IFastMapService
    {
        private readonly IRestService _restService;

        const string PATH = "/fast-map";

        public FastMapService(IRestService restService)
        {
            _restService = restService;
        }

        public async Task<List<BaseMapMarker>> GetItems()
        {
            var result = await _restService.GetApiModel<FastMapResponse>(PATH, Session.Instance.SearchParameters);
            var markers = new List<BaseMapMarker>();

            if (result == null) 
                return markers;

            result.Items.ForEach(x =>
            {
                // The marker subtype comes from the item's group and builder flag. The item's id
                // serves as both the listing id and the label.
                var marker = MarkerHelper.GetMarkerBasedOnGroup(x.Group, x.IsBuilder);
                marker.ListingId = x.Id;
                marker.Label = x.Id;
                marker.Latitude = x.Latitude.ToString();
                marker.Longitude = x.Longitude.ToString();

                markers.Add(marker);
            });

            if (Session.Instance.UserLocation != null)
            {
                // This marker is added after the loop, so it comes after every listing marker in
                // the list.
                var bubbleMarker = new CurrentPositionMarker
                {
                    Latitude = Session.Instance.UserLocation.Latitude.ToString(),
                    Longitude = Session.Instance.UserLocation.Longitude.ToString(),
                    Label = "Position",
                };

                markers.Add(bubbleMarker);
            }

            return markers;
        }
    }
}
