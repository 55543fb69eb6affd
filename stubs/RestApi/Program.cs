// Stand-in for the app's REST API: the console start. Settings (environment variables):
//   CYREDOR_API_URL            listen address, default http://127.0.0.1:5080
//   CYREDOR_API_MAINTENANCE=1  every call but POST /auth answers 503 with the maintenance message
//   CYREDOR_API_TOKEN_SECONDS  token lifetime in seconds, default 3600
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;

namespace CyreDor.RestApi;

static class Program
{
    static void Main()
    {
        var app = ApiServer.Start(Environment.GetEnvironmentVariable("CYREDOR_API_URL") ?? "http://127.0.0.1:5080");
        Console.WriteLine("api: listening on " + string.Join(", ", app.Urls));
        app.WaitForShutdown();
    }
}
