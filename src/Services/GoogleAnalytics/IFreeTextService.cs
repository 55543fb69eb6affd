/*
 * Fetches results for a free-text search, which the caller can cancel with a token.
 */
using CyreDor.Models.Api;
using System.Threading;
using System.Threading.Tasks;

namespace CyreDor.Services.GoogleAnalytics
{
    public interface IFreeTextService
    {
        Task<FreeTextResponse> GetResults(string search, CancellationToken ct);
    }
}
