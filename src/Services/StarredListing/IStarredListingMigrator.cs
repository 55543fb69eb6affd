/*
 * Declares an async migration step and an app property creation step.
 */
using System.Threading.Tasks;

namespace CyreDor.Services.StarredListing
{
    public interface IStarredListingMigrator
    {
        Task Migrate();

        Task CreateAppProperty();
    }
}
