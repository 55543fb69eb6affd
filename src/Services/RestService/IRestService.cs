/*
 * Declares HTTP access: token refresh, fetching typed API models from a URL with optional URI
 * parameters, and raw response retrieval, the latter two cancellable.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using CyreDor.Core;
using CyreDor.Models.Api;

namespace CyreDor.Services.RestService
{
    public interface IRestService
    {
        Task RefreshToken();

        Task<T> GetApiModel<T>(string url, IUriParameters parameters = null, bool skipBaseUrlAndParam = false, bool hasQueryCollection = false, CancellationToken ct = default) where T : IApiResponse;

        Task<HttpResponseMessage> GetResponseAsync(string url, bool skipBaseUrlAndParam = false, CancellationToken ct = default);
    }
}
