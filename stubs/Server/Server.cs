// Stand-in for the tours server (a server that can't be had): the API that the app's IServerApi calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ToursServer
{
    public class Server
    {
        private HttpListener listener;

        public string DataFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "data");

        public JObject Data { get; private set; }

        public List<JObject> Invoices { get; } = new List<JObject>();

        public static Server Current { get; private set; }

        public void Start(int port)
        {
            Reload();
            listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Current = this;
            Task.Run(Loop);
        }

        public void Stop()
        {
            listener?.Close();
            listener = null;
        }

        public void Reload()
        {
            Data = JObject.Parse(System.IO.File.ReadAllText(Path.Combine(DataFolder, "server.json")));
            Invoices.Clear();
        }

        public void PublishNewVersion(int tourId)
        {
            var tour = Tour(tourId);
            if (tour?["newVersion"] is not JObject next) return;
            foreach (var p in next.Properties()) tour[p.Name] = p.Value;
            tour.Remove("newVersion");
        }

        private async Task Loop()
        {
            var l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await l.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var (status, type, body) = Answer(context.Request);
                response.StatusCode = status;
                response.ContentType = type;
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"ToursServer :: {context.Request.Url} : {e}");
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        private (int, string, byte[]) Answer(HttpListenerRequest request)
        {
            var path = request.Url.AbsolutePath.Trim('/');
            if (!path.StartsWith("api/")) return Error(404, "Not found");
            var parts = path.Substring(4).Split('/');
            var user = UserOf(request);
            lock (this)
            {
                switch (request.HttpMethod, parts[0], parts.Length)
                {
                    case ("POST", "login", 1):
                        return Login(JObject.Parse(ReadBody(request)));
                    case ("GET", "estates", 1):
                        return user == null ? Error(401, "Sign in to see your estates") : Json(Estates(IdsOf(user["estates"])));
                    case ("GET", "portfolio", 1):
                        return Json(Estates(IdsOf(Data["portfolio"])));
                    case ("GET", "estates", 3) when parts[2] == "tours":
                        return ToursOfEstate(int.Parse(parts[1]), user);
                    case ("GET", "tours", 3) when parts[2] == "files":
                        return Refused(int.Parse(parts[1]), user) ?? Files(int.Parse(parts[1]), request.QueryString["resolution"]);
                    case ("GET", "tours", 3) when parts[2] == "meta":
                        return Refused(int.Parse(parts[1]), user) ?? Meta(int.Parse(parts[1]));
                    case ("POST", "tours", 3) when parts[2] == "invoices":
                        var invoice = JObject.Parse(ReadBody(request));
                        invoice["tourId"] = int.Parse(parts[1]);
                        Invoices.Add(invoice);
                        Console.WriteLine($"invoice {invoice.ToString(Formatting.None)}");
                        return Json(new JObject { ["ok"] = true });
                    case ("GET", "update", 1):
                        return Json(Data["update"] ?? JValue.CreateNull());
                    case ("GET", "files", _):
                        return (parts.Length > 1 && int.TryParse(parts[1], out var tourId) ? Refused(tourId, user) : null)
                               ?? File(string.Join("/", parts));
                    case ("GET", "previews", _):
                        return File(string.Join("/", parts));
                }
            }

            return Error(404, "Not found");
        }

        private (int, string, byte[]) Login(JObject body)
        {
            var user = Users().FirstOrDefault(u =>
                (string) u["login"] == (string) body["login"] && (string) u["password"] == (string) body["password"]);
            if (user == null) return Error(401, "Wrong login or password");
            return Json(new JObject
            {
                ["id"] = user["id"], ["email"] = user["login"], ["name"] = user["name"], ["token"] = user["token"],
                ["expires"] = DateTime.UtcNow.AddDays(30).ToString("o"),
            });
        }

        private (int, string, byte[]) ToursOfEstate(int estateId, JObject user)
        {
            var estate = Estate(estateId);
            if (estate == null) return Error(404, "No such estate");
            if (!IdsOf(Data["portfolio"]).Contains(estateId))
            {
                if (user == null) return Error(401, "Sign in to see this estate");
                if (!IdsOf(user["estates"]).Contains(estateId)) return Error(403, "This estate is not yours");
            }

            return Json(new JArray(IdsOf(estate["tours"]).Select(Tour).Where(t => t != null).Select(t => new JObject
            {
                ["id"] = t["id"], ["title"] = t["title"], ["preview"] = t["preview"], ["updated"] = t["updated"],
            })));
        }

        private (int, string, byte[]) Files(int tourId, string resolution)
        {
            var files = (JObject) Tour(tourId)["files"];
            var wanted = int.TryParse(resolution, out var r) ? r : int.MaxValue;
            var available = files.Properties().Select(p => int.Parse(p.Name)).OrderBy(x => x).ToArray();
            var chosen = available.Where(x => x <= wanted).DefaultIfEmpty(available.First()).Max();
            var list = (JArray) files[chosen.ToString()];
            return Json(new JObject
            {
                ["id"] = tourId, ["resolution"] = chosen,
                ["files"] = new JArray(list.Select((f, i) => new JObject { ["id"] = i + 1, ["url"] = f["url"], ["size"] = f["size"] })),
            });
        }

        private (int, string, byte[]) Meta(int tourId)
        {
            var file = Path.Combine(DataFolder, "meta", tourId + ".json");
            return System.IO.File.Exists(file)
                ? (200, "application/json", System.IO.File.ReadAllBytes(file))
                : Error(404, "This tour has no meta");
        }

        private (int, string, byte[]) File(string path)
        {
            var file = Path.Combine(DataFolder, path);
            if (System.IO.File.Exists(file)) return (200, "application/octet-stream", System.IO.File.ReadAllBytes(file));
            var size = Data.SelectTokens("tours[*]..files.*[*]").FirstOrDefault(f => (string) f["url"] == path)?["size"];
            if (size == null && !Data.SelectTokens("..preview").Any(p => (string) p == path)) return Error(404, "No such file");
            var bytes = new byte[size != null ? (int) size : 1024];
            var seed = path.Aggregate(2166136261u, (h, c) => (h ^ c) * 16777619u);
            for (var i = 0; i < bytes.Length; i++) bytes[i] = (byte) ((seed >> (i % 4 * 8)) + i * 31);
            return (200, "application/octet-stream", bytes);
        }

        private (int, string, byte[])? Refused(int tourId, JObject user)
        {
            if (Tour(tourId) == null) return Error(404, "No such tour");
            var estates = Data["estates"].Where(e => IdsOf(e["tours"]).Contains(tourId)).Select(e => (int) e["id"]).ToArray();
            if (estates.Intersect(IdsOf(Data["portfolio"])).Any()) return null;
            if (user == null) return Error(401, "Sign in to see this tour");
            return estates.Intersect(IdsOf(user["estates"])).Any() ? null : Error(403, "This tour is not yours");
        }

        private JObject UserOf(HttpListenerRequest request)
        {
            var header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Bearer ")) return null;
            var token = header.Substring(7);
            lock (this) return Users().FirstOrDefault(u => (string) u["token"] == token);
        }

        private IEnumerable<JObject> Users() => Data["users"].Cast<JObject>();

        private JObject Tour(int id) => Data["tours"].Cast<JObject>().FirstOrDefault(t => (int) t["id"] == id);

        private JObject Estate(int id) => Data["estates"].Cast<JObject>().FirstOrDefault(e => (int) e["id"] == id);

        private JArray Estates(int[] ids) => new JArray(ids.Select(Estate).Where(e => e != null).Select(e => new JObject
        {
            ["id"] = e["id"], ["title"] = e["title"], ["tourCount"] = e["tours"].Count(), ["preview"] = e["preview"],
            ["created"] = e["created"],
        }));

        private static int[] IdsOf(JToken token) => token?.Select(x => (int) x).ToArray() ?? new int[0];

        private static string ReadBody(HttpListenerRequest request)
        {
            using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
            return reader.ReadToEnd();
        }

        private static (int, string, byte[]) Json(JToken token)
            => (200, "application/json", Encoding.UTF8.GetBytes(token.ToString(Formatting.None)));

        private static (int, string, byte[]) Error(int status, string message)
            => (status, "application/json", Encoding.UTF8.GetBytes(new JObject { ["message"] = message }.ToString(Formatting.None)));
    }
}
