// Stand-in for the game's servers (REST API, KYC and withdrawal pages, tournament server, table
// server's forceLeftPlayer and web socket, see Table.cs) and for the SMS gateway: one HTTP server on
// 127.0.0.1 answering the paths of GameConstants.GAME_URLS from in-memory state. It prints each
// request and each OTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Server
    {
        static readonly List<State> running = new List<State>();

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5055;
            using Running server = (Running)Start(port, args.Length > 1 ? args[1] : null);
            Console.WriteLine("Game server stand-in listening on http://127.0.0.1:" + port);
            server.app.WaitForShutdown();
        }

        /// <summary>
        /// Starts a server with a fresh state from seedFile (default: seed.json beside this
        /// assembly). Dispose stops it.
        /// </summary>
        public static IDisposable Start(int port, string seedFile = null)
        {
            State state = State.Load(seedFile ?? Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "seed.json"));
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            WebApplication app = builder.Build();
            List<Table> tables = state.tables;
            app.UseWebSockets();
            app.Run(context => context.WebSockets.IsWebSocketRequest ? Table.Accept(context, tables, state.rooms, app.Lifetime.ApplicationStopping) : Handle(context, state));
            app.Lifetime.ApplicationStopping.Register(() => { lock (tables) tables.Clear(); });
            app.StartAsync().GetAwaiter().GetResult();
            lock (running) running.Add(state);
            return new Running(app, state);
        }

        /// <summary>
        /// Credits a deposit to the user's main wallet on every running server: what the payment
        /// gateway would do after a paid order. Only tests call it.
        /// </summary>
        public static void CreditWallet(string userId, decimal amount)
        {
            lock (running)
            {
                foreach (State state in running)
                {
                    lock (state) state.Credit(userId, amount);
                }
            }
        }

        static async Task Handle(HttpContext context, State state)
        {
            HttpRequest request = context.Request;
            string path = request.Path.Value ?? "/";
            int code = 200;
            string contentType = "application/json";
            byte[] reply;

            if (state.files.TryGetValue(path, out byte[] file))
            {
                contentType = "image/png";
                reply = file;
            }
            else if (!Api.Routes.TryGetValue(path, out Func<Api, object> route))
            {
                code = 404;
                reply = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { success = 0, status = false, message = "Not found" }));
            }
            else
            {
                Api api = new Api { state = state, baseUrl = request.Scheme + "://" + request.Host };
                object result;
                try
                {
                    await ReadBody(request, api);
                    lock (state) result = route(api);
                }
                catch (Exception e)
                {
                    code = e is JsonException ? 400 : 500;
                    result = new { success = 0, status = false, message = e.Message };
                }

                if (result is string text)
                {
                    contentType = "text/plain";
                    reply = Encoding.UTF8.GetBytes(text);
                }
                else
                {
                    reply = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
                }
            }

            Console.WriteLine(request.Method + " " + path + " -> " + code);
            context.Response.StatusCode = code;
            context.Response.ContentType = contentType;
            await context.Response.Body.WriteAsync(reply);
        }

        // The body is JSON text, a urlencoded form, or a multipart form (fields and files).
        static async Task ReadBody(HttpRequest request, Api api)
        {
            if (request.HasFormContentType && request.ContentType.StartsWith("multipart/"))
            {
                IFormCollection form = await request.ReadFormAsync();
                api.body = new JObject(form.Select(field => new JProperty(field.Key, field.Value.ToString())));
                foreach (IFormFile part in form.Files)
                {
                    using MemoryStream bytes = new MemoryStream();
                    await part.CopyToAsync(bytes);
                    api.files[part.Name] = bytes.ToArray();
                }
                return;
            }

            string text = (await new StreamReader(request.Body).ReadToEndAsync()).Trim();
            if (text.StartsWith("{"))
            {
                api.body = JObject.Parse(text);
            }
            else
            {
                api.body = new JObject(QueryHelpers.ParseQuery(text).Select(field => new JProperty(field.Key, field.Value.ToString())));
            }
        }

        class Running : IDisposable
        {
            public readonly WebApplication app;
            readonly State state;

            public Running(WebApplication app, State state)
            {
                this.app = app;
                this.state = state;
            }

            public void Dispose()
            {
                lock (running) running.Remove(state);
                app.StopAsync().GetAwaiter().GetResult();
                ((IDisposable)app).Dispose();
            }
        }
    }
}
