/*
 * Defines the Newtonsoft.Json object graph for listing replies. ListingResponse wraps one
 * listing's data and meta, while ListingsResponse wraps a list of entries plus meta and links. A
 * ListingData carries ListingAttributes, which nests address, characteristics, price, photos, room
 * details, cost rows and phones, each bound to a snake_case or label-style JSON key. JsonIgnore
 * properties are not filled from the JSON and are left for other code to set after
 * deserialization. Address adds read-only properties that compose its fields into display strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CyreDor.Models.Api
{
	/// <summary>
	/// Envelope for a single listing: "data" is one object, not an array as in ListingsResponse
	/// below.
	/// </summary>
	public class ListingResponse : IApiResponse
	{
		[JsonProperty("data")]
		public ListingData Data { get; set; }

		[JsonProperty("meta")]
		public ListingMeta Meta { get; set; }

		/// <summary>
		/// The serializer skips this property in both directions, so it stays null after
		/// deserialization until code assigns it. The same holds for the next two properties.
		/// </summary>
		[JsonIgnore]
		public string PrimaryPhotoUrl { get; set; }

		[JsonIgnore]
		public string LotOrLivingSpaceSource { get; set; }

		[JsonIgnore]
		public string LotOrLivingSpaceSize { get; set; }
	}

	public class ListingAddress
	{
		[JsonProperty("street")]
		public string Street { get; set; }

		[JsonProperty("city")]
		public string City { get; set; }

		/// <summary>
		/// Non-nullable int: a missing key leaves 0, and a JSON null makes deserialization fail
		/// instead of mapping to a value; the same applies to RegionId below.
		/// </summary>
		[JsonProperty("city_id")]
		public int CityId { get; set; }

		[JsonProperty("region")]
		public string Region { get; set; }

		[JsonProperty("region_id")]
		public int RegionId { get; set; }

		[JsonProperty("province")]
		public string Province { get; set; }

		[JsonProperty("postal_code")]
		public string PostalCode { get; set; }
	}

	/// <summary>
	/// Pairs a numeric amount with its preformatted text and a label, so callers compute with Raw
	/// and show Display.
	/// </summary>
	public class ListingAmountSaved
	{
		[JsonProperty("raw")]
		public int Raw { get; set; }

		[JsonProperty("display")]
		public string Display { get; set; }

		[JsonProperty("legal_label")]
		public string LegalLabel { get; set; }
	}

    /// <summary>
    /// Lot size as long and short text only; the square-foot variant below adds a numeric Raw
    /// value.
    /// </summary>
    public class ListingLotSize
    {
	    [JsonProperty("display_long")]
	    public string DisplayLong { get; set; }

	    [JsonProperty("display_short")]
	    public string DisplayShort { get; set; }
	}

    /// <summary>
    /// Raw is a double, so fractional square footage is kept as sent.
    /// </summary>
    public class ListingLotSizeSquareFoot
    {
	    [JsonProperty("display_long")]
	    public string DisplayLong { get; set; }

	    [JsonProperty("display_short")]
	    public string DisplayShort { get; set; }

	    [JsonProperty("raw")]
	    public double Raw { get; set; }
	}

    /// <summary>
    /// Living space text in two lengths, mirroring ListingLotSize; the next class adds the numeric
    /// Raw.
    /// </summary>
    public class ListingLivingSpace
    {
	    [JsonProperty("display_long")]
	    public string DisplayLong { get; set; }

	    [JsonProperty("display_short")]
	    public string DisplayShort { get; set; }
	}

    public class ListingLivingSpaceSquareFoot
    {
	    [JsonProperty("display_long")]
	    public string DisplayLong { get; set; }

	    [JsonProperty("display_short")]
	    public string DisplayShort { get; set; }

	    [JsonProperty("raw")]
	    public double Raw { get; set; }
	}

	/// <summary>
	/// Numeric room counts for one listing; BedroomsDisplay keeps the server's text form next to
	/// NbBedrooms.
	/// </summary>
	public class ListingMain
	{
		[JsonProperty("living_space")]
		public ListingLivingSpace LivingSpace { get; set; }

		[JsonProperty("living_space_square_foot")]
		public ListingLivingSpaceSquareFoot LivingSpaceSquareFoot { get; set; }

		[JsonProperty("lot_size")]
		public ListingLotSize LotSize { get; set; }

		[JsonProperty("lot_size_square_foot")]
		public ListingLotSizeSquareFoot LotSizeSquareFoot { get; set; }

		[JsonProperty("bedrooms_display")]
		public string BedroomsDisplay { get; set; }

		[JsonProperty("nb_bedrooms")]
		public int NbBedrooms { get; set; }

		[JsonProperty("nb_bathrooms")]
		public int NbBathrooms { get; set; }

		[JsonProperty("nb_half_bathrooms")]
		public int NbHalfBathrooms { get; set; }

		[JsonProperty("nb_level")]
		public int NbLevel { get; set; }
    }

    /// <summary>
    /// Keys are human-readable labels with ordinary spaces, so a JSON key must match one exactly,
    /// apart from letter case, to populate the property; unmatched keys leave it null.
    /// </summary>
    public class ListingProperty
    {
	    [JsonProperty("Municipal Assessment")]
	    public string MunicipalAssessment { get; set; }

	    [JsonProperty("Building dimensions")]
	    public string BuildingDimension { get; set; }

	    [JsonProperty("Property Style")]
	    public string PropertyStyle { get; set; }

	    [JsonProperty("Price Detail")]
	    public string PriceDetail { get; set; }

		[JsonProperty("Asking Price")]
		public string AskingPrice { get; set; }

		[JsonProperty("Year of construction")]
		public string YearOfConstruction { get; set; }

            }
    public class CharacteristicList
    {
	    [JsonProperty("Heating\u00A0source")]
	    public IList<string> HeatingSource { get; set; }

	    [JsonProperty("Kitchen")]
	    public IList<string> Kitchen { get; set; }

	    [JsonProperty("Bathroom")]
	    public IList<string> Bathroom { get; set; }

	    [JsonProperty("Basement")]
	    public IList<string> Basement { get; set; }

	    [JsonProperty("Renovations\u00A0and\u00A0upgrades")]
	    public IList<string> RenovationsAndUpgrades { get; set; }

	    [JsonProperty("Location")]
	    public IList<string> Location { get; set; }

	    [JsonProperty("Lot\u00A0description")]
	    public IList<string> LotDescription { get; set; }

	    [JsonProperty("Near\u00A0Health\u00A0Services")]
	    public IList<string> NearHealthServices { get; set; }

	    [JsonProperty("Near\u00A0Educational\u00A0Services")]
	    public IList<string> NearEducationalServices { get; set; }

	    [JsonProperty("Near\u00A0Recreational\u00A0Services")]
	    public IList<string> NearRecreationalServices { get; set; }
    }
    /// <summary>
    /// Label-keyed display strings; unlike MainDisplay further down, counts are kept as text and
    /// the keys are short labels such as "Bedrooms".
    /// </summary>
    public class ListingMainDisplay
    {
	    [JsonProperty("Bedrooms")]
	    public string NumberOfBedrooms { get; set; }

	    [JsonProperty("Bathrooms")]
	    public string NumberOfBathrooms { get; set; }

	    [JsonProperty("Half baths")]
	    public string NumberOfHalfBaths { get; set; }

	    [JsonProperty("Living space area (basement excl)")]
	    public string LivingSpaceArea { get; set; }

	    [JsonProperty("Levels")]
	    public string Levels { get; set; }

	    [JsonProperty("Lot dimensions")]
	    public string LotDimensions { get; set; }
	}

    public class ListingCharacteristics
    {
		[JsonProperty("main")]
		public ListingMain Main { get; set; }

		[JsonProperty("property")]
		public ListingProperty Property { get; set; }

        /// <summary>
        /// Read through JsonConverter.SingleValueArrayConverter for CharacteristicList instead of
        /// Newtonsoft's default list handling.
        /// </summary>
        [JsonProperty("list")]
		[JsonConverter(typeof(JsonConverter.SingleValueArrayConverter<CharacteristicList>))]
		public List<CharacteristicList> List { get; set; }
	}

	/// <summary>
	/// One cost row with text amounts for display and raw doubles for arithmetic, per year and per
	/// month; ListingIncomeDetail has the same shape for income rows.
	/// </summary>
	public class ListingCostDetail
	{
		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("annually")]
		public string Annually { get; set; }

		[JsonProperty("raw_annually")]
		public double RawAnnually { get; set; }

		[JsonProperty("monthly")]
		public string Monthly { get; set; }

		[JsonProperty("raw_monthly")]
		public double RawMonthly { get; set; }
	}

	public class ListingIncomeDetail
	{
		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("annually")]
		public string Annually { get; set; }

		[JsonProperty("raw_annually")]
		public double RawAnnually { get; set; }

		[JsonProperty("monthly")]
		public string Monthly { get; set; }

		[JsonProperty("raw_monthly")]
		public double RawMonthly { get; set; }
	}

	/// <summary>
	/// Three separate phone strings; any key absent from the JSON leaves its property null.
	/// </summary>
	public class ListingPhones
	{
		[JsonProperty("home")]
		public string Home { get; set; }

		[JsonProperty("mobile")]
		public string Mobile { get; set; }

		[JsonProperty("office")]
		public string Office { get; set; }
	}

	/// <summary>
	/// The JSON keys are numbers, which cannot start a C# identifier, so each maps to a
	/// Format-prefixed property holding that key's string.
	/// </summary>
	public class ListingFormats
	{
		[JsonProperty("100")]
		public string Format100 { get; set; }

		[JsonProperty("155")]
		public string Format155 { get; set; }

		[JsonProperty("320")]
		public string Format320 { get; set; }

		[JsonProperty("600")]
		public string Format600 { get; set; }

		[JsonProperty("1024")]
		public string Format1024 { get; set; }

		[JsonProperty("1600")]
		public string Format1600 { get; set; }
	}

	/// <summary>
	/// Marks whether this photo is the primary one and reaches its per-format strings through
	/// Formats.
	/// </summary>
	public class ListingPhoto
	{
		[JsonProperty("is_primary")]
		public bool IsPrimary { get; set; }

		[JsonProperty("type")]
		public string Type { get; set; }

		[JsonProperty("alternative_text")]
		public string AlternativeText { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("formats")]
		public ListingFormats Formats { get; set; }
	}

	/// <summary>
	/// Raw is an int amount for arithmetic, while Display and Term are text from the same object.
	/// </summary>
	public class ListingPrice
	{
		[JsonProperty("raw")]
		public int Raw { get; set; }

		[JsonProperty("display")]
		public string Display { get; set; }

		[JsonProperty("term")]
		public string Term { get; set; }
	}

    public class ListingDimensions
    {
	    [JsonProperty("display_long")]
	    public string DisplayLong { get; set; }
	}

    /// <summary>
    /// One row per room; dimensions arrive as a nested object that exposes only its long display
    /// text.
    /// </summary>
    public class ListingRoomsDetail
    {
	    [JsonProperty("room")]
	    public string Room { get; set; }

	    [JsonProperty("storey")]
	    public string Storey { get; set; }

	    [JsonProperty("dimensions")]
	    public ListingDimensions Dimensions { get; set; }

	    [JsonProperty("flooring")]
	    public string Flooring { get; set; }
    }

    public class ListingTitle
    {
	    [JsonProperty("display_short")]
	    public string DisplayShort { get; set; }

	    [JsonProperty("display_long")]
	    public string DisplayLong { get; set; }
	}

    /// <summary>
    /// The bulk of a listing: flags, coordinates, pricing, media lists and nested characteristics.
    /// Bool flags default to false and numbers to 0 when their key is absent.
    /// </summary>
    public class ListingAttributes
    {
		[JsonProperty("address")]
		public ListingAddress Address { get; set; }

		[JsonProperty("amount_saved")]
		public ListingAmountSaved AmountSaved { get; set; }

		[JsonProperty("broker_name")]
		public string BrokerName { get; set; }

		[JsonProperty("characteristics")]
		public ListingCharacteristics Characteristics { get; set; }

		[JsonProperty("cost_details")]
		public IList<ListingCostDetail> CostDetails { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("description_short")]
		public string DescriptionShort { get; set; }

		[JsonProperty("group")]
		public int Group { get; set; }

		[JsonProperty("has_360")]
		public bool Has360 { get; set; }

		[JsonProperty("has_email")]
		public bool HasEmail { get; set; }

		[JsonProperty("has_mls")]
		public bool HasMls { get; set; }

		[JsonProperty("has_offer_assist")]
		public bool HasOfferAssist { get; set; }

		[JsonProperty("has_showing_service")]
		public bool HasShowingService { get; set; }

		[JsonProperty("has_virtual_tour")]
		public bool HasVirtualTour { get; set; }

		[JsonProperty("is_builder")]
		public bool IsBuilder { get; set; }

		[JsonProperty("is_new")]
		public bool IsNew { get; set; }

		[JsonProperty("is_rental")]
		public bool IsRental { get; set; }

		[JsonProperty("is_sold")]
		public bool IsSold { get; set; }

		/// <summary>
		/// Latitude and longitude are plain doubles, so a listing without coordinates reads as 0, 0
		/// rather than null.
		/// </summary>
		[JsonProperty("latitude")]
		public double Latitude { get; set; }

		[JsonProperty("longitude")]
		public double Longitude { get; set; }

		[JsonProperty("obfuscated_fields")]
		public IList<string> ObfuscatedFields { get; set; }

		/// <summary>
		/// Elements are untyped: JSON objects arrive as JObject instances and primitives as plain
		/// values.
		/// </summary>
		[JsonProperty("panoramas")]
		public IList<object> Panoramas { get; set; }

		[JsonProperty("phones")]
		public ListingPhones Phones { get; set; }

		[JsonProperty("photos")]
		public IList<Photo> Photos { get; set; }

		[JsonProperty("photos_sold")]
		public string PhotosSold { get; set; }

		[JsonProperty("price")]
		public ListingPrice Price { get; set; }

		[JsonProperty("price_precision")]
		public string PricePrecision { get; set; }

		[JsonProperty("published_at")]
		public string PublishedAt { get; set; }

		[JsonProperty("rooms_details")]
		public IList<ListingRoomsDetail> RoomsDetails { get; set; }

		[JsonProperty("source")]
		public string Source { get; set; }

		[JsonProperty("title")]
		public ListingTitle Title { get; set; }

		[JsonProperty("type")]
		public string Type { get; set; }

		[JsonProperty("units")]
		public int Units { get; set; }

		[JsonProperty("url")]
		public string Url { get; set; }

		/// <summary>
		/// Each entry carries only a URL.
		/// </summary>
		[JsonProperty("virtual_tour")]
		public List<VirtualTour> VirtualTour { get; set; }

		[JsonProperty("website")]
		public string Website { get; set; }
    }

    public class VirtualTour
    {
	    [JsonProperty("url")]
	    public string Url { get; set; }
	}

	public class ListingLinks
	{
		[JsonProperty("self")]
		public string Self { get; set; }
	}

    /// <summary>
    /// Shaped like a JSON:API resource object: type, id, attributes and a self link.
    /// </summary>
    public class ListingData
    {
		[JsonProperty("type")]
		public string Type { get; set; }

		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("attributes")]
		public ListingAttributes Attributes { get; set; }

		[JsonProperty("links")]
		public ListingLinks Links { get; set; }
	}

	/// <summary>
	/// Same six keys as FastMapPhotoBaseUrls, each kept as a string.
	/// </summary>
	public class ListingPhotoBaseUrls 
	{
		[JsonProperty("dp")]
		public string Dp { get; set; }

		[JsonProperty("ddf")]
		public string Ddf { get; set; }

		[JsonProperty("idx_treb")]
		public string IdxTreb { get; set; }

		[JsonProperty("idx_rahb")]
		public string IdxRahb { get; set; }

		[JsonProperty("idx_rae")]
		public string IdxRae { get; set; }

		[JsonProperty("idx_creb")]
		public string IdxCreb { get; set; }
    }
	/// <summary>
	/// Holds the "photo_base_urls" object from the reply's meta block.
	/// </summary>
	public class ListingMeta
    {
		[JsonProperty("photo_base_urls")]
		public PhotoBaseUrls PhotoBaseUrls { get; set; }
    }

    /// <summary>
    /// Collection envelope: "data" is an array, and the reply also carries meta and links objects.
    /// </summary>
    public class ListingsResponse : IApiResponse
    {
		[JsonProperty("data")]
		public IList<Datum> Data { get; set; }

		[JsonProperty("meta")]
		public ListingsMeta Meta { get; set; }

		[JsonProperty("links")]
		public ListingsLinks Links { get; set; }
	}

	/// <summary>
	/// Same JSON keys as ListingAddress, plus read-only composed strings; they have no setters, so
	/// deserialization never writes them.
	/// </summary>
	public class Address
	{
		[JsonProperty("street")]
		public string Street { get; set; }

		[JsonProperty("city")]
		public string City { get; set; }

		[JsonProperty("city_id")]
		public int CityId { get; set; }

		[JsonProperty("region")]
		public string Region { get; set; }

		[JsonProperty("region_id")]
		public int RegionId { get; set; }

		[JsonProperty("province")]
		public string Province { get; set; }

		[JsonProperty("postal_code")]
		public string PostalCode { get; set; }

		/// <summary>
		/// City first, then street on the next line: City "Laval" and Street "12 Main St" give
		/// "Laval\n12 Main St".
		/// </summary>
		public string Display
		{
			get { return $"{City}\n{Street}"; }
		}

        /// <summary>
        /// Street, city and region on three lines, with street before city, the reverse of Display.
        /// </summary>
        public string DisplayFullAddress
        {
	        get { return $"{Street}\n{City}\n{Region}"; }
        }

		/// <summary>
		/// No spaces follow the commas, and a null part interpolates as empty text: Street "12 Main
		/// St", City "Laval", Region null and Province "QC" yield "12 Main St,Laval,,QC".
		/// </summary>
		public string CommaSeparatedAddress
        {
			get { return $"{Street},{City},{Region},{Province}"; }
        }
    }

	public class LivingSpace
	{
		[JsonProperty("display_long")]
		public string DisplayLong { get; set; }

		[JsonProperty("display_short")]
		public string DisplayShort { get; set; }
	}

	public class LivingSpaceSquareFoot
	{
		[JsonProperty("display_long")]
		public string DisplayLong { get; set; }

		[JsonProperty("display_short")]
		public string DisplayShort { get; set; }

		/// <summary>
		/// A decimal here, while ListingLivingSpaceSquareFoot.Raw is a double, so the two raw
		/// values differ in type.
		/// </summary>
		[JsonProperty("raw")]
		public decimal Raw { get; set; }
	}

	/// <summary>
	/// Counts for the multi-listing shape; compared with ListingMain it adds above-ground bedrooms
	/// and has no lot size.
	/// </summary>
	public class Main
	{
		[JsonProperty("living_space")]
		public LivingSpace LivingSpace { get; set; }

		[JsonProperty("living_space_square_foot")]
		public LivingSpaceSquareFoot LivingSpaceSquareFoot { get; set; }

		[JsonProperty("bedrooms_display")]
		public string BedroomsDisplay { get; set; }

		[JsonProperty("nb_bedrooms")]
		public int NbBedrooms { get; set; }

		[JsonProperty("nb_bedrooms_above_ground")]
		public int NbBedroomsAboveGround { get; set; }

		[JsonProperty("nb_bathrooms")]
		public int NbBathrooms { get; set; }

		[JsonProperty("nb_half_bathrooms")]
		public int NbHalfBathrooms { get; set; }

		[JsonProperty("nb_level")]
		public int NbLevel { get; set; }
	
	}
	/// <summary>
	/// Label-keyed text values, including parking and pool fields that ListingProperty does not
	/// have.
	/// </summary>
	public class Property
	{
		[JsonProperty("Asking Price")]
		public string AskingPrice { get; set; }

		[JsonProperty("Year of construction")]
		public string YearOfConstruction { get; set; }

		[JsonProperty("Parking description")]
		public string ParkingDescription { get; set; }

		[JsonProperty("Parking spaces")]
		public string ParkingSpaces { get; set; }

		[JsonProperty("Pool Type")]
		public string PoolType { get; set; }
	}

	/// <summary>
	/// Counts are typed as numbers: half baths and levels are nullable and stay null when missing,
	/// while bedrooms and bathrooms fall back to 0.
	/// </summary>
	public class MainDisplay
	{
		[JsonProperty("Number of bedrooms")]
		public int NumberOfBedrooms { get; set; }

		[JsonProperty("Number of bathrooms")]
		public int NumberOfBathrooms { get; set; }

		[JsonProperty("Living space area (basement excl)")]
		public string LivingSpaceAreaBasementExcl { get; set; }

		[JsonProperty("Number of half baths")]
		public int? NumberOfHalfBaths { get; set; }

		[JsonProperty("Number of levels (basement excl.)")]
		public int? NumberOfLevelsBasementExcl { get; set; }
	}

	/// <summary>
	/// Only main and property; unlike ListingCharacteristics there is no "list" section.
	/// </summary>
	public class Characteristics
    {
		[JsonProperty("main")]
		public Main Main { get; set; }

		[JsonProperty("property")]
		public Property Property { get; set; }

	}

	/// <summary>
	/// Only a brokerage number, unlike ListingPhones with home, mobile and office.
	/// </summary>
	public class Phones
	{
		[JsonProperty("brokerage")]
		public string Brokerage { get; set; }
	}

	/// <summary>
	/// Same numeric keys as ListingFormats, each bound to a Format-prefixed property.
	/// </summary>
	public class Formats
	{
		[JsonProperty("100")]
		public string Format100 { get; set; }

		[JsonProperty("155")]
		public string Format155 { get; set; }

		[JsonProperty("320")]
		public string Format320 { get; set; }

		[JsonProperty("600")]
		public string Format600 { get; set; }

		[JsonProperty("1024")]
		public string Format1024 { get; set; }

		[JsonProperty("1600")]
		public string Format1600 { get; set; }
	}
}
