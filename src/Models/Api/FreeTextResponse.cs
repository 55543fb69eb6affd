/*
 * Deserializes a reply whose "data" array becomes a list of FreeTextResult items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CyreDor.Models.Api
{
	public class FreeTextResponse : IApiResponse
	{
		[JsonProperty("data")]
		public IList<FreeTextResult> Results { get; set; }
	}
}
