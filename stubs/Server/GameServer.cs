// Stand-in for the game's server: a small HTTP server bound to 127.0.0.1 that answers the scripts the
// game's requests call (load.php, create.php, rename.php, gift.php, gacha.php, kpi.php, the gem record,
// the user item/skill/weapon writes, the server save and login). Every answer is computed from the
// request and from what the server keeps: Master rows from data/<table>.json, users in memory and in
// a json file in the store folder (setting GAME_SERVER_STORE).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public class Server : IDisposable
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        readonly HttpListener listener = new HttpListener();
        readonly string dataDir, storeFile;
        readonly object sync = new object();
        readonly Random random = new Random();
        JsonObject store;
        Thread thread;

        public int Port { get; }
        public string BaseUrl => "http://127.0.0.1:" + Port + "/";

        /// <summary>The server's clock (server dates of rows, gifts and trips).</summary>
        public Func<DateTime> Now = () => DateTime.Now;

        public Server(int port, string dataDir, string storeDir)
        {
            Port = port;
            this.dataDir = dataDir;
            Directory.CreateDirectory(storeDir);
            storeFile = Path.Combine(storeDir, "server_store.json");
            store = File.Exists(storeFile) ? JsonNode.Parse(File.ReadAllText(storeFile)).AsObject() : new JsonObject();
            foreach (var k in new[] { "users", "kpi", "orders" })
                if (store[k] == null) store[k] = k == "users" ? new JsonObject() : new JsonArray();
            listener.Prefixes.Add(BaseUrl);
        }

        public static int PortSetting => int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out var p) ? p : 8765;

        public static void Main(string[] args)
        {
            string data = Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? Path.Combine(AppContext.BaseDirectory, "data");
            string st = Environment.GetEnvironmentVariable("GAME_SERVER_STORE") ?? Path.Combine(Environment.CurrentDirectory, "server_store");
            using var server = new Server(PortSetting, data, st);
            server.Start();
            Console.WriteLine("Game server stand-in on " + server.BaseUrl + " (data " + data + ", store " + st + ")");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { break; }
                    try { Handle(ctx); } catch (Exception e) { Console.Error.WriteLine("server: " + e); try { Reply(ctx, 500, new JsonObject { ["error"] = e.Message }); } catch { } }
                }
            }) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            try { listener.Stop(); listener.Close(); } catch { }
        }

        // ------------------------------------------------------------------ requests

        class Fail : Exception { public int Code; public Fail(int code, string msg) : base(msg) { Code = code; } }

        void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            if (path.StartsWith("/assetbundle/") || path.StartsWith("/web/"))
            {
                // Asset bundles and web pages: the bundle is its name (the engine stand-in makes
                // its assets blank placeholders); a page names what it shows.
                string name = path.Split('/').Last();
                // A bundle names its asset's kind (data/asset_kinds.json: name prefix -> engine type).
                string asset = Path.GetFileNameWithoutExtension(name);
                var kind = AssetKinds().FirstOrDefault(k => asset.StartsWith(k.Key));
                byte[] body = Encoding.UTF8.GetBytes(path.StartsWith("/web/") ? "<html><body><h1>" + WebUtility.HtmlEncode(name) + "</h1></body></html>" : kind.Key == null ? name : asset + ": " + kind.Value);
                ctx.Response.StatusCode = 200;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
                return;
            }
            var p = ReadParams(ctx.Request);
            string script = ctx.Request.Url.AbsolutePath.Split('/').Last();
            JsonObject answer;
            lock (sync)
            {
                try
                {
                    answer = script switch
                    {
                        "load.php" => Load(p),
                        "create.php" => Create(p),
                        "login.php" => Login(p),
                        "rename.php" => Rename(p),
                        "gift.php" => Gift(p),
                        "gacha.php" => Gacha(p),
                        "kpi.php" => Kpi(p),
                        "user_gem.php" => Gem(p),
                        "user_item_write.php" => WriteList(p, "items"),
                        "user_skill_write.php" => WriteList(p, "skills"),
                        "user_weapon_write.php" => WriteList(p, "weapons"),
                        "save.php" => Save(p),
                        _ => throw new Fail(404, "no script " + script),
                    };
                }
                catch (Fail f) { Reply(ctx, f.Code, new JsonObject { ["error"] = f.Message }); return; }
                Persist();
            }
            Reply(ctx, 200, answer);
        }

        IEnumerable<KeyValuePair<string, string>> AssetKinds()
        {
            string file = Path.Combine(dataDir, "asset_kinds.json");
            return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject().Select(k => new KeyValuePair<string, string>(k.Key, k.Value.GetValue<string>())) : Enumerable.Empty<KeyValuePair<string, string>>();
        }

        static Dictionary<string, string> ReadParams(HttpListenerRequest req)
        {
            var p = new Dictionary<string, string>();
            void parse(string q)
            {
                foreach (var pair in q.Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int i = pair.IndexOf('=');
                    string k = WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i));
                    p[k] = i < 0 ? "" : WebUtility.UrlDecode(pair.Substring(i + 1));
                }
            }
            parse(req.Url.Query.TrimStart('?'));
            if (req.HasEntityBody)
            {
                string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
                string type = req.ContentType ?? "";
                int b = type.IndexOf("boundary=");
                if (b >= 0)
                {
                    string boundary = "--" + type.Substring(b + 9).Trim('"');
                    foreach (var part in body.Split(boundary))
                    {
                        int n = part.IndexOf("name=\"");
                        int hdr = part.IndexOf("\r\n\r\n");
                        if (n < 0 || hdr < 0) continue;
                        string name = part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6);
                        string val = part.Substring(hdr + 4);
                        p[name] = val.EndsWith("\r\n") ? val.Substring(0, val.Length - 2) : val;
                    }
                }
                else parse(body);
            }
            return p;
        }

        static void Reply(HttpListenerContext ctx, int code, JsonObject answer)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
            ctx.Response.StatusCode = code;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        void Persist()
        {
            File.WriteAllText(storeFile + ".tmp", store.ToJsonString());
            File.Move(storeFile + ".tmp", storeFile, true);
        }

        string NowText => Now().ToString(DateFormat);
        JsonObject Users => store["users"].AsObject();

        // ------------------------------------------------------------------ master rows

        /// <summary>Rows of a table: data/&lt;table&gt;.json is an array of row objects whose fields are strings.</summary>
        public List<JsonObject> Table(string name)
        {
            string file = Path.Combine(dataDir, name + ".json");
            if (name.Any(c => !char.IsLetterOrDigit(c) && c != '_') || !File.Exists(file)) return new List<JsonObject>();
            return JsonNode.Parse(File.ReadAllText(file)).AsArray().Select(n => n.AsObject()).ToList();
        }

        static string S(JsonObject o, string k) => o[k] == null ? null : o[k].GetValueKind() == JsonValueKind.String ? o[k].GetValue<string>() : o[k].ToJsonString();
        static int I(JsonObject o, string k) => int.TryParse(S(o, k), out var v) ? v : 0;

        /// <summary>load.php: rows of table_name whose update_date is newer than table_date, keyed by their place in the table.</summary>
        JsonObject Load(Dictionary<string, string> p)
        {
            string table = p.GetValueOrDefault("table_name") ?? throw new Fail(400, "table_name");
            string since = p.GetValueOrDefault("table_date") ?? "";
            var rows = new JsonObject();
            int i = 0;
            foreach (var row in Table(table))
            {
                i++;
                if (string.CompareOrdinal(S(row, "update_date") ?? "", since) > 0)
                    rows[i.ToString()] = row.DeepClone();
            }
            return rows;
        }

        // ------------------------------------------------------------------ accounts

        static string NewKey()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }

        /// <summary>The user a request speaks for: its login_key, or user_id, or the account name and pass.</summary>
        JsonObject User(Dictionary<string, string> p)
        {
            foreach (var kv in Users)
            {
                var u = kv.Value.AsObject();
                if (p.TryGetValue("login_key", out var key) && key == S(u, "login_key")) return u;
            }
            foreach (var kv in Users)
            {
                var u = kv.Value.AsObject();
                if (p.TryGetValue("user_id", out var id) && id == S(u, "user_id")) return u;
                if (p.TryGetValue("user_name", out var n) && n == S(u, "user_name") && p.GetValueOrDefault("user_pass") == S(u, "user_pass")) return u;
            }
            throw new Fail(403, "unknown user");
        }

        JsonObject GemData(JsonObject u) => new JsonObject
        {
            ["user_id"] = S(u, "user_id"), ["gem"] = S(u, "gem"), ["action"] = S(u, "gem_action"),
            ["item_id"] = S(u, "gem_item_id") ?? "0", ["change_val"] = S(u, "gem_change_val") ?? "0", ["client_id"] = S(u, "client_id"),
        };

        const int InitialGem = 50;

        JsonObject Create(Dictionary<string, string> p)
        {
            string name = p.GetValueOrDefault("user_name"), pass = p.GetValueOrDefault("user_pass");
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pass)) throw new Fail(400, "user_name and user_pass are needed");
            if (Users.Any(kv => S(kv.Value.AsObject(), "user_name") == name)) throw new Fail(409, "name taken");
            string id = (Users.Count + 1).ToString();
            var u = new JsonObject
            {
                ["user_id"] = id, ["user_name"] = name, ["user_pass"] = pass, ["user_uniq"] = p.GetValueOrDefault("user_uniq"),
                ["login_key"] = NewKey(), ["create_date"] = NowText, ["skip_count"] = "0",
                ["gem"] = InitialGem.ToString(), ["gem_action"] = "init", ["gem_change_val"] = InitialGem.ToString(), ["client_id"] = p.GetValueOrDefault("user_uniq"),
                ["items"] = new JsonArray(), ["skills"] = new JsonArray(), ["weapons"] = new JsonArray(), ["gifts"] = new JsonArray(),
            };
            Users[id] = u;
            return new JsonObject
            {
                ["user_id"] = id, ["skip_count"] = S(u, "skip_count"), ["login_key"] = S(u, "login_key"),
                ["boost_limit_date"] = NowText, ["create_date"] = S(u, "create_date"), ["gem_data"] = GemData(u),
            };
        }

        JsonObject Login(Dictionary<string, string> p)
        {
            var u = User(p);
            return new JsonObject { ["user_id"] = S(u, "user_id"), ["skip_count"] = S(u, "skip_count"), ["boost_limit_date"] = NowText, ["create_date"] = S(u, "create_date"), ["gem_data"] = GemData(u) };
        }

        JsonObject Rename(Dictionary<string, string> p)
        {
            var u = User(p);
            string name = p.GetValueOrDefault("new_name"), pass = p.GetValueOrDefault("new_pass");
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pass)) throw new Fail(400, "new_name and new_pass are needed");
            if (Users.Any(kv => kv.Value != u && S(kv.Value.AsObject(), "user_name") == name)) throw new Fail(409, "name taken");
            u["user_name"] = name;
            u["user_pass"] = pass;
            return new JsonObject { ["user_name"] = name };
        }

        JsonObject Kpi(Dictionary<string, string> p)
        {
            var rec = new JsonObject { ["date"] = NowText };
            foreach (var kv in p) rec[kv.Key] = kv.Value;
            store["kpi"].AsArray().Add(rec);
            return new JsonObject();
        }

        // ------------------------------------------------------------------ gems

        /// <summary>user_gem.php: the gem record. The server keeps each user's balance and checks every change against it.</summary>
        JsonObject Gem(Dictionary<string, string> p)
        {
            var u = User(p);
            int balance = I(u, "gem");
            string action = p.GetValueOrDefault("action");
            int change = int.TryParse(p.GetValueOrDefault("change_val"), out var c) ? c : 0;
            switch (action)
            {
                case "use":
                    if (change >= 0 || balance + change < 0) throw new Fail(409, "not enough gems");
                    break;
                case "gift":
                    if (change <= 0) throw new Fail(400, "bad gift");
                    break;
                case "buy":
                    string order = p.GetValueOrDefault("order_id");
                    if (change <= 0 || string.IsNullOrEmpty(order) || store["orders"].AsArray().Any(o => o.GetValue<string>() == order))
                        throw new Fail(409, "bad order");
                    store["orders"].AsArray().Add(order);
                    break;
                case "ready": case "init": case "sync":
                    change = 0;
                    break;
                default:
                    throw new Fail(400, "bad action");
            }
            balance += change;
            if (change != 0 && int.TryParse(p.GetValueOrDefault("gem"), out var client) && client != balance)
                throw new Fail(409, "gem mismatch: server " + (balance - change));
            u["gem"] = balance.ToString();
            u["gem_action"] = action;
            u["gem_change_val"] = change.ToString();
            u["gem_item_id"] = p.GetValueOrDefault("item_id") ?? "0";
            u["client_id"] = p.GetValueOrDefault("client_id");
            return new JsonObject { ["gem_data"] = GemData(u) };
        }

        // ------------------------------------------------------------------ user lists and save

        /// <summary>The user item/skill/weapon writes: the list (json array in the parameter of the same name) replaces what is kept.</summary>
        JsonObject WriteList(Dictionary<string, string> p, string key)
        {
            var u = User(p);
            var list = JsonNode.Parse(p.GetValueOrDefault(key) ?? throw new Fail(400, key)).AsArray();
            u[key] = list;
            return new JsonObject { [key] = list.Count.ToString() };
        }

        JsonObject Save(Dictionary<string, string> p)
        {
            var u = User(p);
            var files = new JsonObject();
            foreach (var kv in p.Where(kv => kv.Key.StartsWith("file_"))) files[kv.Key.Substring(5)] = kv.Value;
            u["save"] = files;
            u["save_date"] = NowText;
            return new JsonObject { ["save_date"] = NowText, ["files"] = files.Count.ToString() };
        }

        public JsonObject GetUser(string name) => Users.Select(kv => kv.Value.AsObject()).FirstOrDefault(u => S(u, "user_name") == name);

        static int CountOf(JsonObject u, string itemId) =>
            u["items"].AsArray().Select(n => n.AsObject()).Where(o => S(o, "item_id") == itemId).Sum(o => I(o, "count"));

        void AddItem(JsonObject u, string itemId, int count)
        {
            var items = u["items"].AsArray();
            var row = items.Select(n => n.AsObject()).FirstOrDefault(o => S(o, "item_id") == itemId);
            if (row == null) items.Add(row = new JsonObject { ["item_id"] = itemId, ["count"] = "0" });
            row["count"] = (I(row, "count") + count).ToString();
        }

        // ------------------------------------------------------------------ gacha

        /// <summary>gacha.php: draws ticket_count rows from the Gacha table (by gacha_id or ticket_id, weighted) and takes the tickets.</summary>
        JsonObject Gacha(Dictionary<string, string> p)
        {
            var u = User(p);
            int count = int.TryParse(p.GetValueOrDefault("ticket_count"), out var c) ? c : 0;
            if (count <= 0) throw new Fail(400, "ticket_count");
            var rows = Table("gacha").Where(r => p.ContainsKey("gacha_id") ? S(r, "gacha_id") == p["gacha_id"] : S(r, "ticket_id") == p.GetValueOrDefault("ticket_id")).ToList();
            if (rows.Count == 0) throw new Fail(404, "no such gacha");
            string ticket = S(rows[0], "ticket_id");
            if (CountOf(u, ticket) < count) throw new Fail(409, "not enough tickets");
            AddItem(u, ticket, -count);
            int total = rows.Sum(r => Math.Max(1, I(r, "weight")));
            var drawn = new JsonObject();
            for (int i = 0; i < count; i++)
            {
                int roll = random.Next(total);
                var pick = rows.First(r => (roll -= Math.Max(1, I(r, "weight"))) < 0);
                var res = new JsonObject { ["kind"] = S(pick, "kind"), ["gacha_id"] = S(pick, "gacha_id") };
                foreach (var k in new[] { "item", "count", "weapon", "skill" }) if (pick[k] != null) res[k] = S(pick, k);
                if (S(pick, "kind") == "Item") AddItem(u, S(pick, "item"), I(pick, "count"));
                drawn[i.ToString()] = res;
            }
            return new JsonObject { ["gacha"] = drawn };
        }

        // ------------------------------------------------------------------ gifts, login bonus, offline trips

        JsonObject Gift(Dictionary<string, string> p)
        {
            var u = User(p);
            string mode = p.GetValueOrDefault("gift_mode") ?? "";
            var gifts = u["gifts"].AsArray();
            DateTime now = Now();
            switch (mode)
            {
                case "MonthlyCheck": case "ShortCheck": case "MonthlyGet": case "ShortGet":
                {
                    bool monthly = mode.StartsWith("Monthly");
                    string kind = monthly ? "Monthly" : "Short";
                    string last = S(u, "bonus_" + kind) ?? "";
                    int got = I(u, "bonus_" + kind + "_count");
                    if (monthly && !last.StartsWith(now.ToString("yyyy-MM"))) got = 0;
                    var rows = Table("loginbonus").Where(r => S(r, "mode") == kind).ToList();
                    bool available = !last.StartsWith(now.ToString("yyyy-MM-dd")) && got < rows.Count;
                    var ans = new JsonObject { ["available"] = available ? "1" : "0", ["count"] = got.ToString() };
                    if (available) ans["bonus"] = rows[got].DeepClone();
                    if (available && mode.EndsWith("Get"))
                    {
                        gifts.Add(NewGift(u, S(rows[got], "kind"), S(rows[got], "item"), I(rows[got], "count"), kind));
                        u["bonus_" + kind] = NowText;
                        u["bonus_" + kind + "_count"] = (got + 1).ToString();
                    }
                    return ans;
                }
                case "List":
                    return new JsonObject { ["gift"] = GiftList(gifts) };
                case "OfflineStart":
                {
                    if (u["offline"] != null) throw new Fail(409, "a trip is running");
                    var offer = Table("offline").FirstOrDefault(r => S(r, "offline_id") == p.GetValueOrDefault("offline_id")) ?? throw new Fail(404, "no such trip");
                    if (!string.IsNullOrEmpty(S(offer, "end_date")) && string.CompareOrdinal(NowText, S(offer, "end_date")) > 0) throw new Fail(410, "offer ended");
                    u["offline"] = new JsonObject { ["offline_id"] = S(offer, "offline_id"), ["start_date"] = NowText, ["end_date"] = now.AddMinutes(I(offer, "minutes")).ToString(DateFormat) };
                    return new JsonObject { ["active"] = u["offline"].DeepClone() };
                }
                case "OfflineCheck":
                {
                    var ans = new JsonObject { ["server_date"] = NowText, ["offline"] = new JsonObject() };
                    foreach (var r in Table("offline")) ans["offline"].AsObject()[S(r, "offline_id")] = r.DeepClone();
                    if (u["offline"] != null)
                    {
                        var act = u["offline"].DeepClone().AsObject();
                        var offer = Table("offline").FirstOrDefault(r => S(r, "offline_id") == S(act, "offline_id"));
                        if (offer != null) act["gift"] = offer.DeepClone();
                        ans["active"] = act;
                    }
                    return ans;
                }
                case "OfflineFinal":
                {
                    var act = u["offline"]?.AsObject() ?? throw new Fail(404, "no trip");
                    // Early: the last gem record must be a use for this trip of a gem per 10 minutes left.
                    double left = (DateTime.ParseExact(S(act, "end_date"), DateFormat, null) - now).TotalMinutes;
                    bool paid = S(u, "gem_action") == "use" && S(u, "gem_item_id") == S(act, "offline_id") && -I(u, "gem_change_val") >= Math.Ceiling(left / 10);
                    if (left > 0 && !paid) throw new Fail(409, "trip not finished");
                    if (left > 0) u["gem_item_id"] = "0";
                    var offer = Table("offline").First(r => S(r, "offline_id") == S(act, "offline_id"));
                    var g = NewGift(u, S(offer, "kind"), S(offer, "item"), Math.Max(1, I(offer, "count")), "Offline");
                    gifts.Add(g);
                    u.Remove("offline");
                    return new JsonObject { ["gift"] = GiftList(new JsonArray(g.DeepClone())) };
                }
                default:
                {
                    // Get: the ids to receive, in gift_ids.
                    var ids = (mode == "Get" ? p.GetValueOrDefault("gift_ids") ?? "" : "").Split(',', StringSplitOptions.RemoveEmptyEntries);
                    if (ids.Length == 0 || ids.Any(s => !uint.TryParse(s, out _))) throw new Fail(400, "bad gift_mode");
                    var taken = new JsonArray();
                    foreach (var g in gifts.ToList())
                        if (ids.Contains(S(g.AsObject(), "gift_id"))) { gifts.Remove(g); taken.Add(g); }
                    if (taken.Count == 0) throw new Fail(404, "no such gift");
                    return new JsonObject { ["gift"] = GiftList(taken) };
                }
            }
        }

        JsonObject NewGift(JsonObject u, string kind, string item, int count, string from)
        {
            int id = I(u, "gift_seq") + 1;
            u["gift_seq"] = id.ToString();
            return new JsonObject { ["gift_id"] = id.ToString(), ["kind"] = kind, ["item"] = item, ["count"] = count.ToString(), ["from"] = from, ["date"] = NowText };
        }

        static JsonObject GiftList(JsonArray gifts)
        {
            var o = new JsonObject();
            foreach (var g in gifts) o[S(g.AsObject(), "gift_id")] = g.DeepClone();
            return o;
        }
    }
}
