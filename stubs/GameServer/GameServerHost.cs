// Stand-in for the game's server: the web host. POST /api takes JSON-RPC (and the avatar upload as
// multipart), GET /avatars/ serves the uploaded images and /azi/socket.io/ is the table's socket.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public class GameServerHost
    {
        public WebApplication App { get; private set; }
        public State State { get; private set; }
        public Table Table { get; private set; }

        /// <summary>Listens on loopback: --urls, else http://127.0.0.1:5080.</summary>
        public static GameServerHost Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            if (builder.Configuration["urls"] == null) builder.WebHost.UseUrls("http://127.0.0.1:5080");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var host = new GameServerHost { App = builder.Build(), State = new State(Path.Combine(AppContext.BaseDirectory, "Data")) };
            host.Table = new Table(host.State);
            var api = new Api(host.State);

            host.App.UseWebSockets();
            host.App.MapPost("/api", async (HttpContext http) =>
            {
                string auth = http.Request.Headers.Authorization.ToString();
                JsonObject answer;
                if (http.Request.HasFormContentType)
                {
                    IFormFile file = (await http.Request.ReadFormAsync()).Files.FirstOrDefault();
                    using var ms = new MemoryStream();
                    if (file != null) await file.CopyToAsync(ms);
                    answer = api.Upload(file?.FileName, ms.ToArray(), auth);
                }
                else
                {
                    JsonObject request;
                    string body = await new StreamReader(http.Request.Body).ReadToEndAsync();
                    try { request = JsonNode.Parse(body) as JsonObject; }
                    catch (System.Text.Json.JsonException) { request = null; }
                    answer = request == null
                        ? new JsonObject { ["jsonrpc"] = "2.0", ["error"] = new JsonObject { ["code"] = -32700, ["message"] = "Parse error" }, ["id"] = null }
                        : api.Handle(request, auth);
                }
                return Results.Text(answer.ToJsonString(), "application/json");
            });
            host.App.MapGet("/avatars/{file}", (string file) =>
            {
                var avatar = host.State.Locked(() => host.State.Avatars.Values.FirstOrDefault(a => a.file == file));
                return avatar.bytes == null ? Results.NotFound() : Results.Bytes(avatar.bytes, "image/" + Path.GetExtension(file).TrimStart('.'));
            });
            host.App.Map("/azi/socket.io", async (HttpContext http) =>
            {
                if (!http.WebSockets.IsWebSocketRequest)
                {
                    http.Response.StatusCode = 400;
                    return;
                }
                var ws = await http.WebSockets.AcceptWebSocketAsync();
                await new SocketClient(ws).Run(host.Table);
            });
            return host;
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            GameServerHost host = GameServerHost.Create(args);
            host.App.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("Game server stand-in listening on " + string.Join(", ", host.App.Urls)));
            host.App.Run();
        }
    }
}
