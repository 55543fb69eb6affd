/*
 * Keeps starred listing ids as one comma-joined string in the application's persisted Properties.
 * CreateAppProperty must run before any other call, because Get reads the key directly and expects
 * a string. Each change reads the whole list, edits it and writes it all back with
 * SavePropertiesAsync.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyreDor.Services.StarredListing;
using Xamarin.Forms;

namespace CyreDor.Services.StarredListing
{
    public class StarredListingService : IStarredListingService
    {
        public string Get(string listingId)
        {
            // Returns the id when it is starred and null otherwise. Add never stores a duplicate,
            // so SingleOrDefault finds at most one match.
            return Get().SingleOrDefault(x => x == listingId);
        }

        public List<string> Get()
        {
            // RemoveEmptyEntries turns the initial empty string into an empty list.
            return (Xamarin.Forms.Application.Current.Properties[Constants.StarredListingKey] as string).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public async Task Set(List<string> listingIds)
        {
            Xamarin.Forms.Application.Current.Properties[Constants.StarredListingKey] = string.Join(",", listingIds);
            await Xamarin.Forms.Application.Current.SavePropertiesAsync();
        }

        public async Task Add(string listingId)
        {
            var listingIds = Get();
            // Skipping a known id keeps the stored list free of duplicates and avoids an unneeded
            // save.
            if (listingIds.Contains(listingId)) return;

            listingIds.Add(listingId);
            await Set(listingIds);
        }

        public async Task Remove(string listingId)
        {
            var listingIds = Get();
            // RemoveAll drops every copy of the id. An id that was never starred still triggers a
            // save of the unchanged list.
            listingIds.RemoveAll(x => x == listingId);

            await Set(listingIds);
        }

        public async Task CreateAppProperty()
        {
            var application = Xamarin.Forms.Application.Current;
            var properties = application.Properties;

            // Existing stars are kept, because the key is created only when absent.
            if (properties.ContainsKey(Constants.StarredListingKey)) return;

            properties.Add(Constants.StarredListingKey, "");
            await application.SavePropertiesAsync();
        }
    }
}
