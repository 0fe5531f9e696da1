// Stands in for the game's PHP server on the loopback: answers each call from
// what the request carries, as plain text the game parses (fields joined with "` ", a status word
// last). Channels, their users and each id's password live in memory; a receipt check always refuses.
// Tests start it in-process: new GameServer().Start(port) (0 picks a free port), then Stop().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Server
{
    public class GameServer : IDisposable
    {
        public const string Version = "1.0.0";
        public const int ChannelCapacity = 24;  // a channel holds the player and up to 23 rivals
        const string Sep = "` ";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        readonly object gate = new object();
        readonly SortedDictionary<int, HashSet<string>> channels = new SortedDictionary<int, HashSet<string>>();
        readonly Dictionary<string, string> passwords = new Dictionary<string, string>();
        readonly HashSet<string> expandedSlots = new HashSet<string>();
        HttpListener listener;

        public int Port { get; private set; }
        public string Url => "http://127.0.0.1:" + Port + "/";
        public readonly List<string> Log = new List<string>();  // "path [payload] -> reply"
        public Action<string> Echo;

        public GameServer(int channelCount = 12)
        {
            for (int i = 1; i <= channelCount; i++) channels[i] = new HashSet<string>();
        }

        public GameServer Start(int port = 0)
        {
            if (port == 0) { var probe = new TcpListener(IPAddress.Loopback, 0); probe.Start(); port = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop(); }
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            var l = listener;
            Task.Run(async () =>
            {
                while (l.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await l.GetContextAsync(); } catch { break; }
                    try { Handle(ctx); } catch (Exception e) { Echo?.Invoke("error: " + e.Message); }
                }
            });
            return this;
        }

        public void Stop() { try { listener?.Stop(); listener?.Close(); } catch (ObjectDisposedException) { } listener = null; }
        public void Dispose() => Stop();

        void Handle(HttpListenerContext ctx)
        {
            string body;
            using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
            string reply = Answer(path, body);
            var bytes = Encoding.UTF8.GetBytes(reply);
            ctx.Response.StatusCode = reply == "unknown_call" ? 404 : 200;
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        // One call: the PHP path and the posted payload -> the reply text.
        public string Answer(string path, string body)
        {
            string[] f = string.IsNullOrEmpty(body) ? new string[0] : body.Split(Sep);
            string reply;
            lock (gate) reply = Dispatch(path, f);
            string line = path + " [" + body + "] -> " + (reply.Length > 80 ? reply.Substring(0, 80) + "..." : reply);
            lock (Log) Log.Add(line);
            Echo?.Invoke(line);
            return reply;
        }

        string Dispatch(string path, string[] f)
        {
            string id, err;
            switch (path)
            {
                case "version.php": return Version;
                case "initial_set/channel_info.php":  // id, pw -> count, per channel: channel, users, turn, star
                    if ((err = Login(f, 0, out id)) != null) return err;
                    int mine = ChannelOf(id);
                    var sb = new StringBuilder(channels.Count.ToString(Inv));
                    // No call reports a channel's month: every channel stands at turn 0 (1960.01).
                    // The star marks the channel the asking user is in.
                    foreach (var c in channels) sb.Append(Sep).Append(c.Key).Append(Sep).Append(c.Value.Count).Append(Sep).Append(0).Append(Sep).Append(c.Key == mine ? 1 : 0);
                    return sb.Append(Sep).Append("get_channel_info_ok").ToString();
                case "initial_set/select_channel.php":  // channel, id, pw
                    if (f.Length != 3) return "invalid_request";
                    if ((err = Login(f, 1, out id)) != null) return err;
                    if (!int.TryParse(f[0], NumberStyles.Integer, Inv, out int ch) || !channels.TryGetValue(ch, out var users)) return "no_such_channel";
                    if (!users.Contains(id) && users.Count >= ChannelCapacity) return "channel_full";
                    foreach (var c in channels.Values) c.Remove(id);
                    users.Add(id);
                    return "channel_sel_ok";
                case "initial_set/get_city_info.php":  // id, pw -> 487 x (exist, business, tourism, grade, users)
                    return Login(f, 0, out id) ?? CityInfo();
                case "change_user_info/remove_userinfo_in_channel.php":  // nickname, id, pw
                    if (f.Length != 3 || f[0].Length == 0) return "invalid_request";
                    if ((err = Login(f, 1, out id)) != null) return err;
                    if (ChannelOf(id) == 0) return "not_in_channel";
                    foreach (var c in channels.Values) c.Remove(id);
                    return "remove_ok";
                case "info/allow_competitor_detail.php": return Login(f, 0, out id) ?? "allow_competitor_detail_ok";
                case "airport/cancel_airport_build.php": return Login(f, 0, out id) ?? "cancel_airport_build_ok";
                case "plane/order_change_express.php":  // delivery time, id, pw
                    if (f.Length != 3) return "invalid_request";
                    if ((err = Login(f, 1, out id)) != null) return err;
                    return long.TryParse(f[0], NumberStyles.Integer, Inv, out long t) && t >= 0 ? "order_change_express_ok" : "invalid_delivery_time";
                case "plane/expand_order_slot.php":  // the second order slot, once per user
                    if ((err = Login(f, 0, out id)) != null) return err;
                    return expandedSlots.Add(id) ? "expand_order_slot_ok" : "order_slot_max";
                case "in_app/get_cash_credit.php":  // credits bought: none, as every receipt is refused
                    return Login(f, 0, out id) ?? "0" + Sep + "get_cash_credit_ok";
                case "in_app/verify_receipt_android.php":  // signature, signed data, payload: "0" would mean valid
                    return f.Length != 3 ? "invalid_request" : "receipt_refused";
                default: return "unknown_call";
            }
        }

        // id and pw at f[at], f[at+1]: both present; an id's first password is kept and checked after.
        string Login(string[] f, int at, out string id)
        {
            id = null;
            if (f.Length != at + 2) return "invalid_request";
            if (f[at].Trim().Length == 0 || f[at + 1].Trim().Length == 0) return "invalid_user";
            if (passwords.TryGetValue(f[at], out var pw) && pw != f[at + 1]) return "wrong_password";
            passwords[id = f[at]] = f[at + 1];
            return null;
        }

        int ChannelOf(string id) => channels.FirstOrDefault(c => c.Value.Contains(id)).Key;

        // From the city table the game ships (Data/city.txt beside the server): exist, business and
        // tourism levels, airport grade (full), users with that hub (none known to the server).
        static string CityInfo()
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Data", "city.txt");
            if (!File.Exists(file)) return "no_city_data";
            var rows = File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select(l => l.Split('\t')).ToList();
            var sb = new StringBuilder(rows.Count.ToString(Inv));
            foreach (var c in rows) sb.Append(Sep).Append(c[7]).Append(Sep).Append(c[8]).Append(Sep).Append(c[9]).Append(Sep).Append(1).Append(Sep).Append(0);
            return sb.Append(Sep).Append("load_ok").ToString();
        }
    }
}
