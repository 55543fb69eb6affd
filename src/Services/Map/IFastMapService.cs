/*
 * Returns map markers without taking a boundary from the caller.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CyreDor.SfMaps.Markers;

namespace CyreDor.Services.Map
{
    public interface IFastMapService
    {
        Task<List<BaseMapMarker>> GetItems();
    }
}
