/*
 * Makes map markers: one of a chosen marker type from string coordinates, region clusters, and
 * listing markers within a boundary.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CyreDor.SfMaps.Map;
using CyreDor.SfMaps.Markers;

namespace CyreDor.Services.Map
{
    public interface IMapService
    {
        T CreateMarker<T>(string listingId, string latitude, string longitude) where T : BaseMapMarker, new();

        IList<ClusterMarker> GetRegionsClusterMarker();

        Task<List<ResidentialMarker>> GetItems(MapBoundary boundary);
    }
}
