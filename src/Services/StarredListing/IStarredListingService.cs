/*
 * Declares storage of starred listing IDs: lookup of one or all, async replace, add and remove,
 * plus app property creation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyreDor.Services.StarredListing
{
    public interface IStarredListingService
    {
        string Get(string listingId);

        List<string> Get();

        Task Set(List<string> listingIds);

        Task Add(string listingId);

        Task Remove(string listingId);

        Task CreateAppProperty();
    }
}
