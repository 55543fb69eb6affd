// Stand-in for the app's REST API: the data file, the filters and the JSON shapes of src/Models/Api.
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace CyreDor.RestApi;

static class Data
{
    static readonly JObject Root = JObject.Parse(new StreamReader(typeof(Data).Assembly.GetManifestResourceStream("data.json")!).ReadToEnd());
    static readonly IEnumerable<JObject> Regions = Root["regions"]!.Cast<JObject>(), Cities = Root["cities"]!.Cast<JObject>(), All = Root["listings"]!.Cast<JObject>();
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly string[] Sources = { "dp", "ddf", "idx_treb", "idx_rahb", "idx_rae", "idx_creb" }, Formats = { "100", "155", "320", "600", "1024", "1600" };
    public static readonly string[] Flags = { "has_fireplace", "has_parking_garage", "has_parking_exterior", "has_no_back_neighbor", "has_panoramic_view", "has_pool", "has_waterfront", "has_income", "is_open_house" };

    static string Fr(string s) => s == null ? null : (string)Root["fr"]![s] ?? s;
    static string Num(double v, bool fr) => Math.Round(v).ToString("#,0", Inv).Replace(",", fr ? " " : ",");
    static string Money(double v, bool fr) => fr ? Num(v, true) + " $" : "$" + Num(v, false);
    static JObject City(JObject l) => Cities.First(c => (int)c["id"] == (int)l["city"]);
    static JObject Region(JObject c) => Regions.First(r => (int)r["id"] == (int)c["region"]);
    static int I(JObject l, string k) => (int?)l[k] ?? 0;
    static bool B(JObject l, string k) => (bool?)l[k] ?? false;
    static HashSet<string> FlagsOf(JObject l) => l["flags"]!.Values<string>()
        .Concat(l["incomes"] != null ? new[] { "has_income" } : []).Concat(l["open_house"] != null ? new[] { "is_open_house" } : []).ToHashSet();

    // Texts of the data are English: French replaces them through "fr", and {en,fr} objects give the one asked for.
    public static JToken Localize(JToken t, bool fr) => t switch
    {
        JObject o when o.Count == 2 && o["en"] != null && o["fr"] != null => o[fr ? "fr" : "en"]!.DeepClone(),
        JObject o => new JObject(o.Properties().Select(p => new JProperty(fr ? Fr(p.Name) : p.Name, Localize(p.Value, fr)))),
        JArray a => new JArray(a.Select(x => Localize(x, fr))),
        JValue { Type: JTokenType.String } v when fr => new JValue(Fr((string)v)),
        _ => t.DeepClone()
    };

    public static JObject PhotoBaseUrls(string baseUrl) => new(Sources.Select(s => new JProperty(s, $"{baseUrl}/photos/{s}/")));

    public static JArray RegionList() => new(Regions.Select(r => new JObject
    {
        ["id"] = r["id"]!.ToString(), ["type"] = "regions",
        ["attributes"] = new JObject { ["name"] = r["name"], ["province"] = "qc", ["latitude"] = r["lat"], ["longitude"] = r["lon"] }
    }));

    public static JObject Find(string id) => All.FirstOrDefault(l => (string)l["id"] == id);

    static (double?, double?) Range(string s)
    {
        var p = (s ?? "").Replace(" ", "").Replace("$", "").Replace("+", "").Split('~');
        double? N(string x) => double.TryParse(x, NumberStyles.Float, Inv, out var d) ? d : null;
        return (N(p[0]), p.Length > 1 ? N(p[1]) : null);
    }

    static bool In(double v, (double? min, double? max) r) => (r.min == null || v >= r.min) && (r.max == null || v <= r.max);

    // Listings matching the query's filters (cities[], type[], price, rooms, has_* / is_open_house, with_builders, bounds),
    // nearest to "position" first when it is given.
    public static List<JObject> Filter(IQueryCollection q)
    {
        string V(string k) => q[k].FirstOrDefault();
        double? D(string k) => double.TryParse(V(k), NumberStyles.Float, Inv, out var d) ? d : null;
        var types = q["type[]"].Concat(q["type"]).ToHashSet();
        var cities = q["cities[]"].ToHashSet();
        var (price, rooms) = (Range(V("price")), Range(V("rooms")));
        var flags = Flags.Where(f => V(f) == "1").ToList();
        var (minLat, minLon, maxLat, maxLon) = (D("min_latitude"), D("min_longitude"), D("max_latitude"), D("max_longitude"));
        bool bounded = minLat != null && minLon != null && maxLat != null && maxLon != null;
        var list = All.Where(l => (types.Count == 0 || types.Contains((string)l["type"]))
            && (cities.Count == 0 || cities.Contains(l["city"]!.ToString()))
            && In(I(l, "price"), price) && In(I(l, "beds"), rooms)
            && (V("with_builders") != "0" || !B(l, "builder"))
            && flags.All(FlagsOf(l).Contains)
            && (!bounded || (double)l["lat"] >= minLat && (double)l["lat"] <= maxLat && (double)l["lon"] >= minLon && (double)l["lon"] <= maxLon)).ToList();
        var pos = Regex.Matches(V("position") ?? "", @"-?\d+(?:\.\d+)?").Select(m => double.Parse(m.Value, Inv)).ToList();
        if (pos.Count == 2)
            list = list.OrderBy(l => Math.Pow((double)l["lat"] - pos[0], 2) + Math.Pow(((double)l["lon"] - pos[1]) * Math.Cos(pos[0] * Math.PI / 180), 2)).ToList();
        return list;
    }

    public static JObject FastMapItem(JObject l) => new()
    {
        ["id"] = l["id"], ["group"] = l["group"], ["is_builder"] = B(l, "builder"), ["is_rental"] = 0, ["is_new"] = B(l, "new"),
        ["is_sold"] = 0, ["latitude"] = l["lat"], ["longitude"] = l["lon"], ["in_search"] = 1
    };

    static JObject Area(int sqft, bool fr, bool squareFoot)
    {
        string m2 = Num(sqft * 0.092903, fr) + " m²", ft = Num(sqft, fr) + (fr ? " pi²" : " sq. ft.");
        return squareFoot
            ? new JObject { ["display_long"] = $"{ft} ({m2})", ["display_short"] = ft, ["raw"] = sqft, ["is_approximate"] = false }
            : new JObject { ["display_long"] = $"{m2} ({ft})", ["display_short"] = m2 };
    }

    static JObject MainOf(JObject l, bool fr)
    {
        int beds = I(l, "beds");
        var main = new JObject
        {
            ["bedrooms_display"] = beds == 0 ? null : $"{beds} {(fr ? "chambre" : "bedroom")}{(beds > 1 ? "s" : "")}",
            ["nb_bedrooms"] = beds, ["nb_bedrooms_above_ground"] = beds, ["nb_bathrooms"] = I(l, "baths"), ["nb_half_bathrooms"] = I(l, "half"), ["nb_level"] = I(l, "levels")
        };
        if (I(l, "living") > 0) { main["living_space"] = Area(I(l, "living"), fr, false); main["living_space_square_foot"] = Area(I(l, "living"), fr, true); }
        if (I(l, "lot") > 0) { main["lot_size"] = Area(I(l, "lot"), fr, false); main["lot_size_square_foot"] = Area(I(l, "lot"), fr, true); }
        return main;
    }

    static JObject Price(JObject l, bool fr) => new() { ["raw"] = l["price"], ["display"] = Money(I(l, "price"), fr), ["term"] = null };

    static string Title(JObject l, bool fr)
    {
        string type = (string)Root["types"]![(string)l["type"]], city = (string)City(l)["name"];
        return fr ? $"{Fr(type)} à vendre à {city}" : $"{type} for sale in {city}";
    }

    static JArray Amounts(JToken rows, bool fr) => new(rows.Select(r => new JObject
    {
        ["name"] = r[0], ["annually"] = Money((double)r[1], fr), ["raw_annually"] = r[1],
        ["monthly"] = Money((double)r[1] / 12, fr), ["raw_monthly"] = Math.Round((double)r[1] / 12, 2)
    }));

    // The attributes of a listing as /listings/{id} gives them (ListingAttributes, ListingsAttributes).
    public static JObject Attributes(JObject l, bool fr)
    {
        var city = City(l);
        var region = Region(city);
        string id = (string)l["id"], desc = (string)Localize(l["desc"]!, fr);
        var property = new JObject { ["Asking Price"] = Money(I(l, "price"), fr) };
        if (l["assess"] != null) property["Municipal Assessment"] = Money((int)l["assess"], fr);
        if (l["year"] != null) property["Year of construction"] = l["year"]!.ToString();
        if (l["style"] != null) property["Property Style"] = l["style"];
        var a = new JObject
        {
            ["address"] = new JObject
            {
                ["street"] = l["street"], ["city"] = city["name"], ["city_id"] = city["id"], ["region"] = region["name"],
                ["region_id"] = region["id"], ["province"] = "QC", ["postal_code"] = l["zip"]
            },
            ["amount_saved"] = null, ["big_open_house"] = l["open_house"] != null ? new JArray(l["open_house"]) : new JArray(), ["broker_name"] = null,
            ["characteristics"] = new JObject { ["main"] = MainOf(l, fr), ["property"] = property, ["list"] = l["features"] },
            ["cost_details"] = Amounts(l["costs"]!, fr),
            ["description"] = desc, ["description_short"] = Regex.Replace(desc, "<[^>]*>", ""),
            ["email"] = l["email"], ["group"] = l["group"], ["has_360"] = false, ["has_email"] = l["email"] != null, ["has_mls"] = false,
            ["has_offer_assist"] = false, ["has_showing_service"] = false, ["has_virtual_tour"] = l["tour"] != null,
            ["is_builder"] = B(l, "builder"), ["is_new"] = B(l, "new"), ["is_rental"] = false, ["is_sold"] = false,
            ["latitude"] = l["lat"], ["longitude"] = l["lon"], ["obfuscated_fields"] = new JArray(), ["panoramas"] = new JArray(),
            ["phones"] = new JObject { ["home"] = l["home"], ["mobile"] = l["mobile"], ["office"] = null },
            ["photos"] = new JArray(l["photos"]!.Select((p, i) => new JObject
            {
                ["is_primary"] = (int?)p.ElementAtOrDefault(1) == 1, ["type"] = "photo", ["alternative_text"] = Title(l, fr), ["description"] = p[0],
                ["formats"] = new JObject(Formats.Select(f => new JProperty(f, $"{id}/{i}_{f}.jpg")))
            })),
            ["photos_sold"] = null, ["price"] = Price(l, fr), ["price_precision"] = l["precision"], ["published_at"] = null,
            ["rooms_details"] = new JArray(l["rooms"]!.Select(r => new JObject { ["room"] = r[0], ["storey"] = r[1], ["dimensions"] = new JObject { ["display_long"] = r[2] }, ["flooring"] = r[3] })),
            ["source"] = l["source"] ?? "dp",
            ["title"] = new JObject { ["display_short"] = Root["types"]![(string)l["type"]], ["display_long"] = Title(l, fr) },
            ["type"] = l["type"], ["units"] = (int?)l["units"] ?? 1, ["url"] = $"https://homesale.example/{(fr ? "fr" : "en")}/{id}",
            ["virtual_tour"] = l["tour"] != null ? new JArray(new JObject { ["url"] = l["tour"] }) : new JArray(), ["website"] = null
        };
        if (l["incomes"] != null) a["income_details"] = Amounts(l["incomes"]!, fr);
        return a;
    }

    // The attributes /map gives for a listing (MapAttributes).
    public static JObject MapAttributes(JObject l, bool fr, string baseUrl)
    {
        var city = City(l);
        var primary = l["photos"]!.Select((p, i) => (p, i)).OrderByDescending(x => (int?)x.p.ElementAtOrDefault(1) == 1).First().i;
        string photo = $"{baseUrl}/photos/{l["source"] ?? "dp"}/{l["id"]}/{primary}_";
        return new JObject
        {
            ["address"] = new JObject { ["street"] = l["street"], ["city"] = city["name"], ["city_id"] = city["id"] },
            ["characteristics"] = new JObject { ["main"] = MainOf(l, fr) }, ["group"] = l["group"], ["has_virtual_tour"] = l["tour"] != null,
            ["in_search"] = true, ["is_builder"] = B(l, "builder"), ["is_rental"] = false, ["is_new"] = B(l, "new"), ["is_sold"] = false,
            ["latitude"] = l["lat"], ["longitude"] = l["lon"],
            ["photo_primary"] = new JObject { ["uri"] = photo + "320.jpg", ["uri_1024"] = photo + "1024.jpg", ["alternative_text"] = Title(l, fr) },
            ["price"] = Price(l, fr), ["source"] = l["source"] ?? "dp", ["type"] = l["type"]
        };
    }

    // Regions, cities and listings whose names (for a listing: title, street or number) contain the text, accents and case ignored.
    public static JArray FreeText(string search, bool fr)
    {
        bool M(string s) => search.Length > 0 && Inv.CompareInfo.IndexOf(s, search, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0;
        JObject Item(string type, JToken id, string name, string details, JToken regionId, string source) => new()
        {
            ["type"] = type, ["id"] = id.ToString(),
            ["attributes"] = new JObject { ["type_of_resource"] = type, ["name"] = name, ["details"] = details, ["source"] = source, ["province"] = "qc", ["region_id"] = regionId }
        };
        return new JArray(Regions.Where(r => M((string)r["name"])).Select(r => Item("regions", r["id"], (string)r["name"], fr ? "(Québec)" : "(Quebec)", r["id"], null))
            .Concat(Cities.Where(c => M((string)c["name"])).Select(c => Item("cities", c["id"], (string)c["name"], $"({Region(c)["name"]})", c["region"], null)))
            .Concat(All.Where(l => M(Title(l, fr)) || M((string)l["street"]) || M((string)l["id"]))
                .Select(l => Item("listings", l["id"], Title(l, fr), $"({l["street"]}, {City(l)["name"]})", City(l)["region"], (string)l["source"] ?? "dp"))));
    }
}
