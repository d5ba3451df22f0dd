// Part of the stand-in for the game's HTTP API server: the entry, Kestrel on 127.0.0.1 and the HTTP envelope.
using System.Net;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Server.Kestrel.Core;

namespace GameServer;

public static class GameServerApp
{
	public const string SessionCookie = "AB_CASUAL_SESSID";
	public const int DefaultPort = 8780;

	/// <summary>The running server's state (users, settings, clock). Lock it while changing it.</summary>
	public static UserStore Store { get; private set; }

	/// <summary>The running server's settings (Store.Settings); changes take effect on the next call.</summary>
	public static Settings Settings => Store?.Settings;

	/// <summary>The port the last started server listens on (useful after Start(0)).</summary>
	public static int Port { get; private set; }

	/// <summary>Print one line per call on the console (Main turns it on).</summary>
	public static bool LogCalls;

	public static void Main ()
	{
		string env = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		int port = int.TryParse(env, out int p) ? p : DefaultPort;
		LogCalls = true;
		string storePath = Environment.GetEnvironmentVariable("GAME_SERVER_STORE");
		var app = Start(port, storePath: string.IsNullOrEmpty(storePath) ? null : storePath);
		Console.WriteLine("game server stand-in on http://127.0.0.1:" + Port + "/ (use it as the HTTP proxy)");
		app.WaitForShutdown();
	}

	/// <summary>Starts the server on 127.0.0.1:port (0 = a free port) with settings.json, or the given settings; the users are kept in storePath when given.</summary>
	public static WebApplication Start (int port, Settings settings = null, string storePath = null)
	{
		var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
		builder.Logging.SetMinimumLevel(LogLevel.Warning);
		builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port, o => o.Protocols = HttpProtocols.Http1));
		var app = builder.Build();
		var store = new UserStore(settings ?? Settings.Load()) { FilePath = storePath };
		store.Load();
		app.Run(ctx => Serve(ctx, store));
		app.StartAsync().GetAwaiter().GetResult();
		string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
		Port = new Uri(address).Port;
		Store = store;
		return app;
	}

	static async Task Serve (HttpContext ctx, UserStore store)
	{
		string cookie = ctx.Request.Cookies[SessionCookie] ?? "";
		Reply reply;
		string api = "?";
		try {
			string knparam = null;
			if (ctx.Request.HasFormContentType)
				knparam = (await ctx.Request.ReadFormAsync()).TryGetValue("knparam", out var v) ? v.ToString() : null;
			var data = Codec.DecodeRequest(knparam);
			api = data.TryGetProperty("api", out var a) ? a.GetString() ?? "" : "";
			var parameters = data.TryGetProperty("params", out var p) ? p : default;
			lock (store) {
				reply = Api.Handle(store, api, parameters, cookie);
				store.Save();
			}
		} catch (InvalidDataException e) {
			reply = new Reply(889, "通信データが正しくありません。", new(), "");
			Console.Error.WriteLine("game server: " + e.Message);
		} catch (Exception e) {
			reply = new Reply(500, "サーバーでエラーが発生しました。", new(), "");
			Console.Error.WriteLine("game server: " + api + ": " + e);
		}
		lock (store)
			if (reply.Session == "" && store.BySession(cookie) != null)
				reply = reply with { Session = cookie };
		await Send(ctx, store, reply);
		if (LogCalls)
			Console.WriteLine("game server: " + api + " -> " + reply.Status + (reply.Message != null ? " " + reply.Message : ""));
	}

	static async Task Send (HttpContext ctx, UserStore store, Reply reply)
	{
		var now = store.Clock();
		var body = new Dictionary<string, object> {
			["status"] = reply.Status == 200 ? "ok" : "ng",
			["time"] = now.ToUnixTimeSeconds(),
			["microtime"] = (now.UtcTicks - DateTimeOffset.UnixEpoch.UtcTicks) / 10,
			["session_id"] = reply.Session ?? "",
			["contents"] = reply.Contents ?? new(),
		};
		if (reply.Status != 200)
			body["error"] = new Dictionary<string, object> { ["level"] = reply.Status >= 880 ? "system" : "user", ["code"] = reply.Status.ToString(), ["message"] = reply.Message ?? "" };
		ctx.Response.StatusCode = reply.Status;
		if (reply.Status >= 800)
			ctx.Features.Get<IHttpResponseFeature>().ReasonPhrase = "Game Error";
		ctx.Response.ContentType = "text/plain";
		await ctx.Response.WriteAsync(Codec.EncodeResponse(JsonSerializer.Serialize(body)));
	}
}
