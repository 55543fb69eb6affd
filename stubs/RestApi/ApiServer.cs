// Stand-in for the app's REST API: the server, its tokens, maintenance mode, request log and endpoints.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CyreDor.RestApi;

public static class ApiServer
{
    static readonly ConcurrentDictionary<string, DateTime> Tokens = new();
    static readonly List<string> Log = new();
    static readonly string[] Kept = Data.Flags.Concat(new[] { "province", "parent", "with_builders", "min_latitude", "min_longitude", "max_latitude", "max_longitude", "price", "type[]", "rooms", "position", "cities[]" }).ToArray();

    public static bool Maintenance { get; set; } = Environment.GetEnvironmentVariable("CYREDOR_API_MAINTENANCE") == "1";
    public static int TokenSeconds { get; set; } = int.TryParse(Environment.GetEnvironmentVariable("CYREDOR_API_TOKEN_SECONDS"), out var s) ? s : 3600;
    public static bool RefuseAuth { get; set; }
    // A slow network: how long /auth takes to answer.
    public static TimeSpan AuthDelay { get; set; }

    /// <summary>"METHOD path?query lang=&lt;Accept-Language&gt;" per request, the query percent-decoded.</summary>
    public static IReadOnlyList<string> Requests { get { lock (Log) return Log.ToArray(); } }

    public static void ExpireTokens() => Tokens.Clear();

    public static WebApplication Start(string url)
    {
        var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
        builder.WebHost.UseKestrelCore().UseUrls(url);
        builder.Services.AddRoutingCore();
        var app = builder.Build();
        app.Use(async (c, next) =>
        {
            var r = c.Request;
            lock (Log) Log.Add($"{r.Method} {r.Path}{Uri.UnescapeDataString(r.QueryString.Value ?? "")} lang={r.Headers.AcceptLanguage}");
            bool fr = Fr(c);
            if (Maintenance && r.Path != "/auth")
                await Send(c, Error(503, "Service Unavailable", "The API is under maintenance.",
                    fr ? "Le service est en maintenance. Veuillez réessayer plus tard." : "The service is under maintenance. Please try again later."), 503);
            else if (r.Path != "/auth" && !(r.Headers.Authorization.ToString() is var h && h.StartsWith("Bearer ")
                     && Tokens.TryGetValue(h[7..], out var until) && until > DateTime.UtcNow))
                await Send(c, Error(401, "Unauthorized", "A live bearer token is required.", ""), 401);
            else
                try { await next(c); }
                catch (Exception e) { c.Response.StatusCode = 500; Console.WriteLine("api: " + e); }
            Console.WriteLine($"api: {r.Method} {r.Path} {c.Response.StatusCode}");
        });

        app.MapPost("/auth", async c =>
        {
            await Task.Delay(AuthDelay);
            var f = c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : null;
            if (RefuseAuth || f == null || f["grant_type"] != "client_credentials" || string.IsNullOrEmpty(f["client_id"]) || string.IsNullOrEmpty(f["client_secret"]))
            {
                await Send(c, new JObject { ["error"] = "invalid_client" }, 401);
                return;
            }
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(20)).ToLowerInvariant();
            Tokens[token] = DateTime.UtcNow.AddSeconds(TokenSeconds);
            await Send(c, new JObject { ["access_token"] = token, ["token_type"] = "Bearer", ["expires_in"] = TokenSeconds });
        });
        app.MapGet("/regions", c => Send(c, new JObject { ["data"] = Data.RegionList() }));
        app.MapGet("/fast-map", c => Send(c, new JObject
        {
            ["data"] = new JArray(Data.Filter(c.Request.Query).Select(Data.FastMapItem)), ["meta"] = Meta(c, true)
        }));
        app.MapGet("/map", c => Send(c, new JObject
        {
            ["data"] = new JArray(Data.Filter(c.Request.Query).Select(l => Item(l, Data.MapAttributes(l, Fr(c), BaseUrl(c))))), ["meta"] = Meta(c, true)
        }));
        app.MapGet("/listings", c => Send(c, Page(c, Data.Filter(c.Request.Query))));
        app.MapGet("/listings/{ids}", c =>
        {
            var ids = ((string)c.Request.RouteValues["ids"]).Split(',');
            if (ids.Length > 1)
                return Send(c, Page(c, ids.Select(Data.Find).Where(l => l != null).ToList(), false));
            var l = Data.Find(ids[0]);
            return l == null
                ? Send(c, Error(404, "Not Found", $"No listing {ids[0]}.", ""), 404)
                : Send(c, new JObject { ["data"] = Item(l, Data.Attributes(l, Fr(c))), ["meta"] = Meta(c, false) });
        });
        app.MapGet("/freetext", c => Send(c, new JObject { ["data"] = Data.FreeText(c.Request.Query["search"].FirstOrDefault() ?? "", Fr(c)) }));

        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    static bool Fr(HttpContext c) => !c.Request.Headers.AcceptLanguage.ToString().StartsWith("en", StringComparison.OrdinalIgnoreCase);

    static string BaseUrl(HttpContext c) => $"{c.Request.Scheme}://{c.Request.Host}";

    static JObject Item(JObject l, JObject attributes) => new()
    {
        ["id"] = l["id"], ["type"] = "listings", ["attributes"] = attributes, ["links"] = new JObject { ["self"] = $"/listings/{l["id"]}" }
    };

    static JObject Meta(HttpContext c, bool bounds)
    {
        var meta = new JObject { ["photo_base_urls"] = Data.PhotoBaseUrls(BaseUrl(c)) };
        if (bounds)
        {
            meta["search_bounds"] = new JObject(new[] { "min_latitude", "max_latitude", "min_longitude", "max_longitude" }
                .Select(k => new JProperty(k, double.TryParse(c.Request.Query[k].FirstOrDefault(), System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : 0)));
            meta["search_scope"] = "bounds";
        }
        return meta;
    }

    // A ListingsResponse: page[size] (default 10) and page[number] (default 1), links with the filters kept and next absent on the last page.
    static JObject Page(HttpContext c, List<JObject> all, bool paged = true)
    {
        var q = c.Request.Query;
        int Int(string k, int d) => int.TryParse(q[k].FirstOrDefault(), out var v) && v > 0 ? v : d;
        int size = paged ? Int("page[size]", 10) : Math.Max(all.Count, 1), number = paged ? Int("page[number]", 1) : 1;
        int pages = Math.Max(1, (all.Count + size - 1) / size);
        string Link(int n) => c.Request.Path + "?" + string.Join("&", q.Keys.Where(Kept.Contains)
            .SelectMany(k => q[k].Distinct().Select(v => $"{k}={Uri.EscapeDataString(v ?? "")}"))
            .Append($"page[number]={n}").Append($"page[size]={size}"));
        var links = paged ? new JObject { ["self"] = Link(number), ["first"] = Link(1), ["last"] = Link(pages) } : new JObject { ["self"] = c.Request.Path.Value };
        if (number < pages) links["next"] = Link(number + 1);
        var data = all.Skip((number - 1) * size).Take(size).Select(l => Item(l, Data.Attributes(l, Fr(c)))).ToList();
        return new JObject
        {
            ["data"] = new JArray(data),
            ["meta"] = new JObject
            {
                ["photo_base_urls"] = Data.PhotoBaseUrls(BaseUrl(c)),
                ["pagination"] = new JObject { ["total"] = all.Count, ["count"] = data.Count, ["per_page"] = size, ["current_page"] = number, ["total_pages"] = pages }
            },
            ["links"] = links
        };
    }

    static JObject Error(int status, string title, string detail, string display) => new()
    {
        ["errors"] = new JArray(new JObject { ["status"] = status.ToString(), ["title"] = title, ["detail"] = detail, ["detail_display_ui"] = display })
    };

    static Task Send(HttpContext c, JObject body, int status = 200)
    {
        c.Response.StatusCode = status;
        c.Response.ContentType = "application/json; charset=utf-8";
        return c.Response.WriteAsync(Data.Localize(body, Fr(c)).ToString(Formatting.None));
    }
}
