using Newtonsoft.Json;

namespace CyreDor.Models.Api
{
    public class Error
    {
        /// <summary>
        /// The message meant for the user.
        /// </summary>
        [JsonProperty("detail_display_ui")]
        public string DetailDisplayUi { get; set; }
    }
}
