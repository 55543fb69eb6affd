using System.IO;
using Xamarin.Essentials;

namespace CyreDor.Services.FileDescriptor
{
    public class FileDescriptorService : IFileDescriptor
    {
        /// <summary>
        /// Where earlier versions of the app kept the favourites.
        /// </summary>
        public string GetStarredListingPath()
        {
            return Path.Combine(FileSystem.AppDataDirectory, Constants.StarredListingDirectory, Constants.StarredListingFile);
        }
    }
}
