// Stand-in for the polling service's SignalR hub (plain). The polling service is a separate program that commands
// the PLCs; it is not rebuilt. This console program speaks the ASP.NET SignalR 2 wire protocol that the hub client
// needs (negotiate, connect and reconnect over server-sent events, start, send, ping, abort) and does only this:
// a hub method that a client calls is sent to every other client as the event of the same name on the same hub,
// with the same arguments; StartWorkflow, StopWorkflow, ClearWorkflow and ViewInitializing answer every client with
// a WorkflowStats event.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;

namespace PollingHub
{
    public static class Program
    {
        /// <summary>
        /// Listens on the URL given as the first argument (http://localhost:8080/ by default) until Enter is pressed.
        /// </summary>
        public static void Main(string[] args)
        {
            using (var server = new HubServer(args.Length > 0 ? args[0] : "http://localhost:8080/"))
            {
                Console.WriteLine("Polling hub stand-in listening on {0}; press Enter to stop.", server.Url);
                Console.ReadLine();
            }
        }
    }

    public sealed class HubServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly ConcurrentDictionary<string, HttpListenerResponse> _clients = new ConcurrentDictionary<string, HttpListenerResponse>();
        private readonly ConcurrentDictionary<string, PollingStatsEntity> _stats = new ConcurrentDictionary<string, PollingStatsEntity>();
        private long _messageId;

        public HubServer(string url)
        {
            this.Url = url;
            this._listener.Prefixes.Add(url);
            this._listener.Start();
            Task.Run(this.ListenAsync);
        }

        public string Url { get; }

        public void Dispose()
        {
            this._listener.Close();
        }

        private async Task ListenAsync()
        {
            while (this._listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await this._listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                _ = Task.Run(() => this.HandleAsync(context));
            }
        }

        private async Task HandleAsync(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            string token = query["connectionToken"];
            string action = context.Request.Url.Segments.Last();
            try
            {
                switch (action)
                {
                    case "negotiate":
                        string id = Guid.NewGuid().ToString();
                        // Unlike a default SignalR 2 server, this reply offers no WebSockets. Its
                        // null KeepAliveTimeout tells the client that no keep-alives will come, so
                        // the client watches for none. The connection token is the plain
                        // connection id.
                        await Reply(context, new { Url = "/signalr", ConnectionToken = id, ConnectionId = id, KeepAliveTimeout = (double?)null, DisconnectTimeout = 30.0, ConnectionTimeout = 110.0, TryWebSockets = false, ProtocolVersion = query["clientProtocol"], TransportConnectTimeout = 5.0, LongPollDelay = 0.0 });
                        break;
                    case "connect":
                    case "reconnect":
                        var response = context.Response;
                        response.ContentType = "text/event-stream";
                        response.SendChunked = true;
                        Write(response, "initialized");
                        this._clients[token] = response;
                        // A reconnect gets no replay of messages sent while the client was away,
                        // unlike SignalR 2, which resends them from the client's last message id;
                        // those messages are lost here.
                        if (action == "connect")
                        {
                            Write(response, JsonConvert.SerializeObject(new { C = this.NextMessageId(), S = 1, M = new object[0] }));
                        }

                        break;
                    case "start":
                        await Reply(context, new { Response = "started" });
                        break;
                    case "ping":
                        await Reply(context, new { Response = "pong" });
                        break;
                    case "abort":
                        if (this._clients.TryRemove(token, out var aborted))
                        {
                            aborted.Close();
                        }

                        context.Response.Close();
                        break;
                    case "send":
                        string body;
                        using (var reader = new StreamReader(context.Request.InputStream))
                        {
                            body = await reader.ReadToEndAsync();
                        }

                        var invocation = JObject.Parse(HttpUtility.ParseQueryString(body)["data"]);
                        this.Dispatch(token, (string)invocation["H"], (string)invocation["M"], (JArray)invocation["A"]);
                        // Only the invocation id comes back. Unlike a SignalR 2 hub, the reply
                        // never carries a return value (R) or an error (E), so a client that
                        // awaits a hub method's result gets none.
                        await Reply(context, new { I = (string)invocation["I"] });
                        break;
                    // Long polling's poll requests also end here, so only the server-sent-events
                    // transport works, unlike SignalR 2, which serves long polling too.
                    default:
                        context.Response.StatusCode = 404;
                        context.Response.Close();
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                context.Response.Abort();
            }
        }

        private void Dispatch(string sender, string hub, string method, JArray args)
        {
            switch (method)
            {
                case "StartWorkflow":
                    this.Answer(hub, this.Update((string)args[0], stats => stats.Status = WorkflowStatusEnum.Started));
                    break;
                case "StopWorkflow":
                    this.Answer(hub, this.Update((string)args[0], stats => stats.Status = WorkflowStatusEnum.Stopped));
                    break;
                case "ClearWorkflow":
                    this.Answer(hub, this.Update((string)args[0], stats =>
                    {
                        stats.TotalReads = stats.TotalWrites = stats.TotalQueries = 0;
                        stats.GoodReads = stats.GoodWrites = stats.GoodQueries = 0;
                        stats.BadReads = stats.BadWrites = stats.BadQueries = 0;
                        stats.ReadDuration = stats.WriteDuration = stats.QueryDuration = 0;
                    }));
                    break;
                case "ViewInitializing":
                    this.Answer(hub, this._stats.Values.ToArray());
                    break;
                default:
                    this.Broadcast(new { H = hub, M = method, A = args }, sender);
                    break;
            }
        }

        private PollingStatsEntity[] Update(string workflowGuid, Action<PollingStatsEntity> change)
        {
            var stats = this._stats.GetOrAdd(workflowGuid, guid => new PollingStatsEntity { WorkflowGuid = guid });
            change(stats);
            return new[] { stats };
        }

        private void Answer(string hub, PollingStatsEntity[] stats)
        {
            this.Broadcast(new { H = hub, M = "WorkflowStats", A = new object[] { stats } }, null);
        }

        /// <summary>
        /// A client whose stream can no longer be written is dropped.
        /// </summary>
        private void Broadcast(object message, string except)
        {
            string data = JsonConvert.SerializeObject(new { C = this.NextMessageId(), M = new[] { message } });
            foreach (var client in this._clients.Where(x => x.Key != except))
            {
                if (!Write(client.Value, data))
                {
                    this._clients.TryRemove(client.Key, out _);
                }
            }
        }

        private string NextMessageId()
        {
            return Interlocked.Increment(ref this._messageId).ToString();
        }

        private static bool Write(HttpListenerResponse client, string data)
        {
            byte[] bytes = Encoding.UTF8.GetBytes("data: " + data + "\n\n");
            lock (client)
            {
                try
                {
                    client.OutputStream.Write(bytes, 0, bytes.Length);
                    client.OutputStream.Flush();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        private static async Task Reply(HttpListenerContext context, object body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            context.Response.ContentType = "application/json; charset=UTF-8";
            await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
