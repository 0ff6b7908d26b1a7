// Stand-in for the game's metrics server (the URL posted to by StatStoring.SaveMetrics). It is reached as an
// HTTP proxy: run the game with http_proxy=http://127.0.0.1:PORT and the request target is the full URL, whose
// path Kestrel hands to the route below. Each posted metric is written as one line to standard output; the answer
// is the device id and a tab: the posted did, or a new id when the device has none yet ("0").
// Usage: dotnet run --project stubs/MetricsServer -- [PORT]   (default port 5080)
using System;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
int lastId = 0;

WebApplicationBuilder builder = WebApplication.CreateBuilder();
builder.Logging.ClearProviders();
WebApplication app = builder.Build();
app.Urls.Add("http://127.0.0.1:" + port);

app.MapPost("/drivesim/metrics.php", async (HttpRequest request) =>
{
	IFormCollection form = await request.ReadFormAsync();
	string did = form["did"];
	if (string.IsNullOrEmpty(did) || did == "0") did = Interlocked.Increment(ref lastId).ToString();
	Console.WriteLine("metric did=" + did + " platform=" + form["platform"] + " version=" + form["version"]
		+ " name=" + form["name"] + " setting=" + form["setting"] + " type=" + form["type"]);
	return Results.Text(did + "\t");
});

Console.WriteLine("metrics server stand-in listening on http://127.0.0.1:" + port);
app.Run();
