// Stand-in for the web site that the program logs in to (a server that sends print orders to other
// machines, not rebuilt here). It serves the login API, enough of a SignalR 2 hub "DaltedorHub" over
// the long-polling transport for Microsoft.AspNet.SignalR.Client, the documents the print handlers
// download, the print-process API, and POST /orders/{method} to send a hub call to every client.
// Usage: WebSite.exe http://localhost:5000/ name:password [name:password ...]
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Daltedor.SecurityToken.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace WebSite
{
    public class Site
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, string> users = new Dictionary<string, string>();
        // The user of each authorization key that a login handed out.
        private readonly ConcurrentDictionary<string, string> authKeys = new ConcurrentDictionary<string, string>();
        private readonly List<PrinterServiceDTO> processes = new List<PrinterServiceDTO>();
        private readonly ConcurrentDictionary<string, BlockingCollection<JToken>> clients = new ConcurrentDictionary<string, BlockingCollection<JToken>>();
        private int cursor;

        /// <summary>
        /// Where each request and event is logged; the console by default.
        /// </summary>
        public TextWriter Log = Console.Out;

        /// <summary>
        /// How long a poll waits for a message before it answers empty.
        /// </summary>
        private const int PollMilliseconds = 20000;

        public static void Main(string[] args)
        {
            var site = new Site(args[0], args.Skip(1));
            site.Start();
            site.Log.WriteLine("Listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public Site(string url, IEnumerable<string> logins)
        {
            listener.Prefixes.Add(url);
            foreach (string login in logins)
            {
                int colon = login.IndexOf(':');
                users[login.Substring(0, colon)] = login.Substring(colon + 1);
            }
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    var unused = Task.Run(() => Serve(context));
                }
            });
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath.TrimEnd('/');
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            Log.WriteLine("{0} {1}", request.HttpMethod, WebUtility.UrlDecode(request.Url.PathAndQuery));
            try
            {
                if (path == "/api1/account/login")
                {
                    Reply(context, "application/json", Login(JObject.Parse(body)));
                }
                else if (path.StartsWith("/signalr/"))
                {
                    ServeHub(context, path.Substring("/signalr/".Length), body);
                }
                else if (path.StartsWith("/orders/"))
                {
                    int sent = SendToClients(path.Substring("/orders/".Length), JToken.Parse(body));
                    Reply(context, "text/plain", "Sent to " + sent + " client(s)");
                }
                else if (path.StartsWith("/api/PrinterServiceApi/"))
                {
                    ServePrintProcess(context, path.Substring("/api/PrinterServiceApi/".Length));
                }
                else if (path == "/api1/sales/GetInvoice" || path == "/api1/Common/DownloadFile"
                    || path == "/api1/salesreturn/GetSaleReturnFile" || path == "/api1/ledgers/GetGroupLedgers")
                {
                    // The first query value names the document; an empty name or id 0 names none.
                    string name = request.QueryString[0];
                    if (string.IsNullOrEmpty(name) || name == "0")
                    {
                        Status(context, 404);
                        return;
                    }
                    context.Response.ContentType = "application/pdf";
                    byte[] pdf = Document(path, request.QueryString);
                    context.Response.OutputStream.Write(pdf, 0, pdf.Length);
                    context.Response.Close();
                }
                else
                {
                    Status(context, 404);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine("Error: " + ex.Message);
                try
                {
                    Status(context, 500);
                }
                catch (Exception)
                {
                }
            }
        }

        private static void Status(HttpListenerContext context, int code)
        {
            context.Response.StatusCode = code;
            context.Response.Close();
        }

        private static void Reply(HttpListenerContext context, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.ContentType = contentType;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string Login(JObject login)
        {
            string username = (string)login["Username"];
            string password;
            var response = new CrudAjaxResponse();
            if (username == null || !users.TryGetValue(username, out password) || password != (string)login["Password"])
            {
                response.Message = "Invalid username or password";
                return response.GetResponse();
            }
            string processKey = (string)login["ProcessKey"];
            string systemName = (string)login["SystemName"];
            lock (processes)
            {
                var process = processes.FirstOrDefault(c => c.ProcessKey == processKey);
                if (process == null)
                {
                    process = new PrinterServiceDTO { Id = processes.Count + 1, ProcessKey = processKey };
                    processes.Add(process);
                }
                process.Name = systemName;
            }
            Log.WriteLine("Login of {0} from {1}, ProcessKey {2}", username, systemName, processKey);
            response.isError = false;
            response.Data = Guid.NewGuid().ToString();
            string key = Guid.NewGuid().ToString("N");
            authKeys[key] = username;
            response.ChangedData = key;
            return response.GetResponse();
        }

        private void ServeHub(HttpListenerContext context, string action, string body)
        {
            var query = context.Request.QueryString;
            string token = query["connectionToken"];
            if (action == "negotiate")
            {
                string id = Guid.NewGuid().ToString();
                // The negotiate reply always sets TryWebSockets to false, and any transport other
                // than longPolling gets 400 below, whereas a SignalR 2 server also offers
                // WebSockets, server-sent events and forever frame.
                Reply(context, "application/json", JsonConvert.SerializeObject(new
                {
                    Url = "/signalr",
                    ConnectionToken = id,
                    ConnectionId = id,
                    KeepAliveTimeout = 20.0,
                    DisconnectTimeout = 30.0,
                    ConnectionTimeout = 110.0,
                    TryWebSockets = false,
                    ProtocolVersion = query["clientProtocol"],
                    TransportConnectTimeout = 5.0,
                    LongPollDelay = 0.0
                }));
            }
            else if (query["transport"] != "longPolling")
            {
                Status(context, 400);
            }
            else if (action == "connect")
            {
                clients[token] = new BlockingCollection<JToken>();
                Reply(context, "application/json", "{\"C\":\"" + Interlocked.Increment(ref cursor) + "\",\"S\":1,\"M\":[]}");
            }
            else if (action == "start")
            {
                Reply(context, "application/json", "{\"Response\":\"started\"}");
            }
            else if (action == "poll" || action == "reconnect")
            {
                // A client that was connected before this site started is taken back as it is.
                var messages = clients.GetOrAdd(token, key => new BlockingCollection<JToken>());
                var taken = new JArray();
                JToken message;
                if (messages.TryTake(out message, action == "poll" ? PollMilliseconds : 0))
                {
                    taken.Add(message);
                    while (messages.TryTake(out message))
                    {
                        taken.Add(message);
                    }
                }
                Reply(context, "application/json", new JObject(new JProperty("C", Interlocked.Increment(ref cursor).ToString()), new JProperty("M", taken)).ToString(Formatting.None));
            }
            else if (action == "send")
            {
                // The stub only logs the client's hub call and echoes its invocation id I, so no
                // hub method runs and no result R comes back, unlike a real SignalR hub.
                var call = JObject.Parse(WebUtility.UrlDecode(body.Substring(body.IndexOf('=') + 1)));
                Log.WriteLine("{0}.{1}({2})", call["H"], call["M"], string.Join(", ", call["A"].Select(c => c.ToString(Formatting.None))));
                Reply(context, "application/json", new JObject(new JProperty("I", call["I"])).ToString(Formatting.None));
            }
            else if (action == "abort")
            {
                BlockingCollection<JToken> gone;
                if (clients.TryRemove(token, out gone))
                {
                    // Ends the client's pending poll at once.
                    gone.CompleteAdding();
                }
                Reply(context, "text/plain", "");
            }
            else
            {
                Status(context, 404);
            }
        }

        /// <summary>
        /// Queues the hub call {"H":"DaltedorHub","M":method,"A":[argument]} for every connected
        /// client's next poll.
        /// </summary>
        public int SendToClients(string method, JToken argument)
        {
            var call = new JObject(new JProperty("H", "DaltedorHub"), new JProperty("M", method), new JProperty("A", new JArray(argument)));
            foreach (var messages in clients.Values)
            {
                messages.TryAdd(call);
            }
            Log.WriteLine("Order {0} sent to {1} client(s): {2}", method, clients.Count, argument.ToString(Formatting.None));
            return clients.Count;
        }

        private void ServePrintProcess(HttpListenerContext context, string action)
        {
            string username = null;
            string header = context.Request.Headers["Authorization"];
            if (header != null && header.StartsWith("Basic "))
            {
                // GetAuthorizationHeader encodes "<name> <key>".
                string param = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6)));
                int space = param.LastIndexOf(' ');
                string user;
                if (space > 0 && authKeys.TryGetValue(param.Substring(space + 1), out user) && user == param.Substring(0, space))
                {
                    username = param.Substring(0, space);
                }
            }
            if (username == null)
            {
                Status(context, 401);
                return;
            }
            var response = new CrudAjaxResponse();
            lock (processes)
            {
                if (action == "GetPrintProcess")
                {
                    response.isError = false;
                    response.isSaved = true;
                    response.Data = processes.ToList();
                }
                else
                {
                    long processId;
                    long.TryParse(context.Request.QueryString["processid"], out processId);
                    var process = processes.FirstOrDefault(c => c.Id == processId);
                    if (process == null)
                    {
                        response.Message = CrudAjaxResponse.GetRecordNotFound();
                    }
                    else
                    {
                        response.isError = false;
                        response.isSaved = true;
                        response.Message = CrudAjaxResponse.GetUpdateMessage();
                        Log.WriteLine("Print process {0} ({1}) assigned to {2}", process.Id, process.Name, context.Request.QueryString["username"]);
                    }
                }
            }
            Reply(context, "application/json", response.GetResponse());
        }

        /// <summary>
        /// A one-page PDF that names the document asked for and its query values.
        /// </summary>
        private static byte[] Document(string path, System.Collections.Specialized.NameValueCollection query)
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            var page = builder.AddPage(PageSize.A4);
            var lines = new List<string> { path.Substring(path.LastIndexOf('/') + 1) };
            lines.AddRange(query.AllKeys.Select(key => key + " = " + query[key]));
            double y = 780;
            foreach (string line in lines)
            {
                page.AddText(line, 14, new PdfPoint(50, y), font);
                y -= 22;
            }
            return builder.Build();
        }
    }
}
