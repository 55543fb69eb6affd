/*
 * Copies starred listing ids from a legacy JSON file into the starred listing service once, using
 * a boolean application property as the done flag. CreateAppProperty has to run before Migrate: it
 * adds the flag as false when it is absent, and Migrate reads the flag with the dictionary indexer
 * and a direct bool cast outside its try block. Migrate sets the flag to true and saves the
 * properties only after the file was found and every id was added.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using CyreDor.Services.FileDescriptor;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace CyreDor.Services.StarredListing
{
    public class StarredListingMigrator : IStarredListingMigrator
    {
        private readonly IFileDescriptor _fileDescriptor;
        private readonly IStarredListingService _starredListingService;

        public StarredListingMigrator(IFileDescriptor fileDescriptor, IStarredListingService starredListingService)
        {
            _fileDescriptor = fileDescriptor;
            _starredListingService = starredListingService;
        }

        public async Task Migrate()
        {
            var migrated = (bool)Xamarin.Forms.Application.Current.Properties[Constants.StarredListingMigratedKey];
            if (migrated == false)
            {
                try
                {
                    var starredListingPath = _fileDescriptor.GetStarredListingPath();
                    // With no legacy file the flag stays false, so each later call checks for the
                    // file again.
                    if (File.Exists(starredListingPath))
                    {
                        var starredListingDtos = JsonConvert.DeserializeObject<StarredListingsDto>(File.ReadAllText(starredListingPath));
                        foreach (var dto in starredListingDtos.Data)
                        {
                            await _starredListingService.Add(dto.Id);
                        }

                        // If any Add throws, the catch skips this step, so the next call starts
                        // over and adds again the ids that were already added.
                        Xamarin.Forms.Application.Current.Properties[Constants.StarredListingMigratedKey] = true;
                        await Xamarin.Forms.Application.Current.SavePropertiesAsync();
                    }
                }
                catch(System.Exception e)
                {
                    // Failures are logged as an analytics event with the exception message and are
                    // not rethrown.
                    Analytics.TrackEvent($"StarredListingMigrator :: Error migrating starred listing: {e.Message}");
                }
            }
        }

        public async Task CreateAppProperty()
        {
            var application = Xamarin.Forms.Application.Current;
            var applicationProperties = application.Properties;
            // The key is added only when missing, so a flag already saved as true is kept.
            if (!applicationProperties.ContainsKey(Constants.StarredListingMigratedKey))
            {
                applicationProperties.Add(Constants.StarredListingMigratedKey, false);
                await application.SavePropertiesAsync();
            }
        }
    }

    #region deprecated starred Dto
    // Used to migrate to new dto format
    public class StarredListingsDto
    {
        public IEnumerable<StarredListingLegacyDto> Data { get; set; }
    }

    public class StarredListingLegacyDto
    {
        public string Id { get; set; }
    }
    #endregion
}
