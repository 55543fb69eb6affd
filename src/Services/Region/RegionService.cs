/*
 * Loads the regions and turns each one into a cluster marker. GetRegions returns the cached
 * Regions when present but does not store a fresh fetch. Only GetRegionClusterMarkers saves the
 * result into Regions, so later calls skip the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyreDor.Core;
using CyreDor.Models.Api;
using CyreDor.Services.RestService;
using CyreDor.SfMaps.Markers;

namespace CyreDor.Services.Region
{
    public class RegionService : IRegionService
    {
        private readonly IRestService _restService;
        public Regions Regions { get; set; }
        public IList<ResidentialMarker> ResidentialMarkers { get; set; }

        public RegionService(IRestService restService)
        {
            _restService = restService;
            ResidentialMarkers = new List<ResidentialMarker>();
        }

        public async Task<Regions> GetRegions()
        {
            return Regions ?? await _restService.GetApiModel<Regions>("/regions?province=qc", null);
        }

        public async Task<IEnumerable<ClusterMarker>> GetRegionClusterMarkers()
        {
            Regions = await GetRegions();
            // Returns null when the fetch failed, so callers must check before enumerating. The
            // Select is deferred until enumeration.
            return Regions?.Data.Select(x => new ClusterMarker(x));
        }
    }
}
