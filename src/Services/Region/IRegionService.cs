/*
 * Declares region data access: settable Regions and ResidentialMarkers properties alongside async
 * loads of the regions and their cluster markers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CyreDor.Models.Api;
using CyreDor.SfMaps.Markers;

namespace CyreDor.Services.Region
{
    public interface IRegionService
    {
        Regions Regions { get; set; }

        IList<ResidentialMarker> ResidentialMarkers { get; set; }

        Task<Regions> GetRegions();

        Task<IEnumerable<ClusterMarker>> GetRegionClusterMarkers();
    }
}
