/*
 * Models one free-text search hit whose attributes are read by Newtonsoft.Json, and derives two
 * display lines whose order depends on whether the hit is a listing.
 */
using Newtonsoft.Json;
using CyreDor.Models.Enums;
using Newtonsoft.Json.Converters;


namespace CyreDor.Models.Api
{
	public class FreeTextResult
	{
		[JsonProperty("type")]
		public string Type { get; set; }

		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("attributes")]
		public FreeTextAttributes Attributes { get; set; }
	}
    public class FreeTextAttributes
    {
		[JsonProperty("type_of_resource")]
		[JsonConverter(typeof(StringEnumConverter))]
		public TypeOfResource TypeOfResource { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("details")]
		public string Details { get; set; }

		[JsonProperty("source")]
		public string Source { get; set; }

		[JsonProperty("province")]
		public string Province { get; set; }

		/// <summary>
		/// Nullable, so an absent or null region stays null instead of becoming 0.
		/// </summary>
		[JsonProperty("region_id")]
		public int? RegionId { get; set; }

		/// <summary>
		/// For listings the parenthesis-stripped Details comes first: Details "(Laval)" yields
		/// "Laval". For other types Name comes first. Details must be non-null on any branch that
		/// calls Replace on it.
		/// </summary>
		public string LineOne
        {
			get
            {
                return TypeOfResource.Equals(TypeOfResource.listings) ? Details.Replace("(","").Replace(")","") : Name;
            }
        }

        /// <summary>
        /// Mirror of LineOne: listings show Name here, other types show the stripped Details.
        /// </summary>
        public string LineTwo
        {
			get
			{
                return TypeOfResource.Equals(TypeOfResource.listings) ? Name : Details.Replace("(", "").Replace(")", "");
			}
        }
    }
}
