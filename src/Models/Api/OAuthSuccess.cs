using System;
using Newtonsoft.Json;

namespace CyreDor.Models.Api
{
    public class OAuthSuccess
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        /// <summary>
        /// Lifetime in seconds, counted from when the token was received.
        /// </summary>
        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        [JsonIgnore]
        public DateTime Expiration { get; set; }

        public bool IsExpired()
        {
            return DateTime.Now >= Expiration;
        }
    }
}
