/*
 * Runs free-text searches: GetResults wraps the search text and a fixed province value into
 * FreeTextUriParameters and fetches a FreeTextResponse from the /freetext path through the
 * injected REST service, passing the cancellation token along.
 */
using CyreDor.Models.Api;
using CyreDor.Services.RestService;
using System.Threading;
using System.Threading.Tasks;

namespace CyreDor.Services.GoogleAnalytics
{
    public class FreeTextService : IFreeTextService
    {
        private readonly IRestService _RestService;

        private const string PATH = "/freetext";

        public FreeTextService(IRestService restService)
        {
            _RestService = restService;
        }

        public async Task<FreeTextResponse> GetResults(string search, CancellationToken ct)
        {
            FreeTextUriParameters parameters = new FreeTextUriParameters()
            {
                province = "qc",
                search = search,
            };
            return await _RestService.GetApiModel<FreeTextResponse>(PATH, parameters, ct: ct);
        }
    }
}
