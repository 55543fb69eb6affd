/*
 * Empty marker required of result types by the listing service's generic methods.
 */
namespace CyreDor.Models.Api
{
    public interface IApiResponse
    {
    }
}
