/*
 * Authenticated GET client for the app's REST API. GetApiModel makes sure a bearer token exists,
 * builds a query string from a parameters object by reflection, sends the request through
 * GetResponseAsync and deserializes a successful JSON body into the requested type. Token refresh
 * posts the client-credentials values and is serialized by a static semaphore. Most failures show
 * a popup and return a default result rather than throwing.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CyreDor.Core;
using CyreDor.Extensions;
using CyreDor.Models.Api;
using CyreDor.Resources;
using CyreDor.Services.Application;
using CyreDor.Services.RestService;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace CyreDor.Services.RestService
{
    public class RestService : IRestService
    {
        /// <summary>
        /// The semaphore is static with a count of one, so only one refresh runs at a time across
        /// every RestService instance.
        /// </summary>
        private static SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);
        private readonly System.Text.Encoding ENCODING = System.Text.Encoding.UTF8;
        public OAuthSuccess _token;
        public IApplicationService _applicationService;

        public RestService(IApplicationService applicationService)
        {
            _applicationService = applicationService;
        }

        public async Task RefreshToken()
        {
            await _semaphoreSlim.WaitAsync();
            try
            {
                // Checked again inside the lock so that callers who waited while another refresh
                // ran find a valid token and return without a second request.
                if (_token != null && !_token.IsExpired())
                    return;

                HttpResponseMessage response = null;
                var parameters = $"client_id={Constants.ClientId}&client_secret={Constants.ClientSecret}&grant_type={Constants.GrantType}&scope={Constants.Scope}";

                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Accept", Constants.Accept);
                    response = await client.PostAsync(Constants.AuthorizeUrl, new StringContent(parameters, ENCODING, Constants.MediaType));
                }

                if (response.IsSuccessStatusCode)
                {
                    _token = JsonConvert.DeserializeObject<OAuthSuccess>(await response.Content.ReadAsStringAsync());
                    // Expiry is the local clock at receipt plus the lifetime in seconds. For
                    // example, ExpiresIn 3600 gives one hour from now.
                    _token.Expiration = DateTime.Now.AddSeconds(_token.ExpiresIn);
                }
            }
            catch (Exception e)
            {
                // Any exception clears the token. A non-success status instead leaves the previous
                // value untouched.
                _token = null;
                return;
            }
            finally
            {
                _semaphoreSlim.Release();
            }
        }

        public async Task<T> GetApiModel<T>(string url, IUriParameters parameters = null, bool skipBaseUrlAndParam = false, bool hasQueryCollection = false, CancellationToken ct = default) where T : IApiResponse
        {
            if (_token == null || _token.IsExpired())
                await RefreshToken();

            // A token that is still null means the refresh failed. GetResponseAsync needs a token,
            // so the call stops here with a default result.
            if (_token == null)
            {
                await _applicationService.ShowPopup(Strings.InternetRequired);
                return default;
            }

            // Parameters are appended only when the url is relative to the base address. With
            // skipBaseUrlAndParam the url is sent exactly as given.
            if (!skipBaseUrlAndParam && parameters != null)
            {
                var properties = parameters.SkipGeoLocationBoundaryProperties
                    ? parameters.GetType().GetFilteredProperties().IgnoreGeoLocationBoundaryProperties()
                    : parameters.GetType().GetFilteredProperties().IgnorePositionProperty();
                // hasQueryCollection picks "&" when the url already carries a query. Null
                // properties are dropped, arrays expand to repeated name[]=value pairs and bools
                // become 0 or 1. For example, province 1, tags {a,b} and sold false give
                // "?province=1&tags[]=a&tags[]=b&sold=0".
                url = string.Format(url + (hasQueryCollection ? "&" : "?") + "{0}",
                    string.Join("&", properties.Where(x => x.GetValue(parameters, null) != null).Select(x =>
                    {
                        if (x.PropertyType.IsArray)
                        {
                            var arrayValue = (string[])x.GetValue(parameters, null);
                            return string.Join("&", arrayValue.Select(y => x.Name +"[]="+ y));
                        }
                   
                        return
                            $"{x.Name}={(x.PropertyType == typeof(bool) ? (x.GetValue(parameters, null).Equals(false) ? "0" : "1") : x.GetValue(parameters, null))}";

                    }))
                );

                // This applies to the whole url, so a formatted value such as "46,8" becomes
                // "46.8".
                url = url.Replace(",", ".");
            }


            var response = await GetResponseAsync(url, skipBaseUrlAndParam, ct);

            if(response == null)
                return default;
 
            // A 401 clears the token, forces one refresh and retries exactly once. A second 401
            // falls through to the default result.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                _token = null;
                await RefreshToken();
                if (_token == null)
                {
                    await _applicationService.ShowPopup(Strings.InternetRequired);
                    return default;
                }
                response = await GetResponseAsync(url, skipBaseUrlAndParam, ct);

                if (response == null)
                    return default;
            }

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }

            // Any other non-success status, including the maintenance codes handled in
            // GetResponseAsync, yields default.
            return default;
        }

        /// <summary>
        /// Sends one GET with the current bearer token and the two-letter language of
        /// Strings.Culture, so _token must be set before calling. It returns null only when the
        /// request threw HttpRequestException. Every other response, including error statuses, goes
        /// back to the caller.
        /// </summary>
        public async Task<HttpResponseMessage> GetResponseAsync(string url, bool skipBaseUrlAndParam = false, CancellationToken ct = default)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _token.AccessToken);
                client.DefaultRequestHeaders.Add("Accept-Language", Strings.Culture.TwoLetterISOLanguageName);

                var uriPath = skipBaseUrlAndParam ? url : Constants.BaseRestUrl + url;

                HttpResponseMessage response = null;

                try
                {
                    response = await client.GetAsync(uriPath, ct);
                }
                catch (HttpRequestException e)
                {
                    await _applicationService.ShowPopup(Strings.InternetRequired);
                }

                if (response != null)
                {
                    // For 503 and 410, the body is read as a maintenance payload and the display
                    // text of its first error is shown. The response is still returned.
                    if (response.StatusCode.Equals(HttpStatusCode.ServiceUnavailable) ||
                        response.StatusCode.Equals(HttpStatusCode.Gone))
                    {
                        var maintenanceResponse =
                            JsonConvert.DeserializeObject<MaintenanceResponse>(await response.Content
                                .ReadAsStringAsync());
                        await _applicationService.ShowPopup(maintenanceResponse.Errors.First().DetailDisplayUi);
                    }
                }

                return response;
            }
        }
    }
}
