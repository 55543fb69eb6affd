/*
 * Supplies the file path where starred listings are kept.
 */
namespace CyreDor.Services.FileDescriptor
{
    public interface IFileDescriptor
    {
        string GetStarredListingPath();
    }
}
