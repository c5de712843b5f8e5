// Stand-in for the game's server, and for the outside services the client calls besides it:
// WeChat sign-in (sns/...), the QR-code service (api/qrcode/...), blank head and chip images
// (img/...) and the forced-update download (download/...). One HttpListener on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QRCoder;

namespace GameServer
{
    public partial class Server : IDisposable
    {
        /// <summary>The encrypted game endpoints (lowercase, without slashes at either end).</summary>
        static readonly HashSet<string> GamePaths = new HashSet<string>
        {
            "config/getgameconfig", "config/getwithdrawconfig",
            "data/register", "data/getuserdata", "data/getuserdatawithdraw", "data/checkadult",
            "data/getgamedata", "data/save", "data/getselftxdata", "data/gettxdata",
            "data/refreshonlinetime", "data/getjbpdata",
            "game/normalgetred", "game/normalgetres", "game/withdrawal", "game/share",
            "game/rewardvideofirst", "game/rewardvideocheck", "game/gameguide", "game/movetxpotred",
            "event/record",
        };

        /// <summary>An 8x8 white PNG: the art of every img/*.png.</summary>
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAYAAADED76LAAAAD0lEQVR42mP4TwAwjAwFAIS1/wHNOWXHAAAAAElFTkSuQmCC");

        static readonly Regex WxCode = new Regex("^[A-Za-z0-9_-]{1,128}$");

        readonly object gate = new object();
        Dictionary<string, User> users = new Dictionary<string, User>();
        long nextUserId = 100001;
        HttpListener listener;
        int port;

        readonly string statePath;

        /// <summary>statePath, when given, keeps the users and the port from one run to the next.</summary>
        public Server(string settingsPath = null, string statePath = null)
        {
            this.statePath = statePath;
            if (statePath != null && File.Exists(statePath))
            {
                var state = JsonConvert.DeserializeObject<State>(File.ReadAllText(statePath));
                users = state.users;
                nextUserId = state.nextUserId;
                port = state.port;
            }
            if (settingsPath == null)
            {
                string dir = Path.GetDirectoryName(typeof(Server).Assembly.Location);
                settingsPath = Path.Combine(string.IsNullOrEmpty(dir) ? AppContext.BaseDirectory : dir, "settings.json");
            }
            Settings = Settings.Load(settingsPath);
        }

        public Settings Settings { get; }

        /// <summary>"http://127.0.0.1:PORT/" once started.</summary>
        public string Url { get; private set; }

        /// <summary>On the given port, else on the one of the last run (addresses the client saved still answer), else a free one.</summary>
        public void Start(int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : attempt == 0 && this.port != 0 ? this.port : FreePort();
                HttpListener l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try
                {
                    l.Start();
                }
                catch (HttpListenerException) when (port == 0 && attempt < 5)
                {
                    l.Close();
                    continue;
                }
                listener = l;
                this.port = p;
                Url = "http://127.0.0.1:" + p + "/";
                break;
            }
            Task.Run(Loop);
        }

        public void Dispose()
        {
            HttpListener l = listener;
            listener = null;
            if (l == null) return;
            try { l.Stop(); } catch (ObjectDisposedException) { }
            l.Close();
        }

        /// <summary>The user with this UserID, or null.</summary>
        public User User(string userId)
        {
            lock (gate)
            {
                return userId != null && users.TryGetValue(userId, out User u) ? u : null;
            }
        }

        public IEnumerable<User> Users
        {
            get { lock (gate) return users.Values.ToList(); }
        }

        class State
        {
            public Dictionary<string, User> users;
            public long nextUserId;
            public int port;
        }

        static int FreePort()
        {
            TcpListener t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int p = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return p;
        }

        async Task Loop()
        {
            HttpListener l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await l.GetContextAsync();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            try
            {
                string raw = ctx.Request.RawUrl ?? "/";
                int q = raw.IndexOf('?');
                string path = (q >= 0 ? raw.Substring(0, q) : raw).Trim('/').ToLowerInvariant();
                if (ctx.Request.HttpMethod == "POST" && GamePaths.Contains(path))
                    HandleGame(ctx, path);
                else if (ctx.Request.HttpMethod == "GET")
                    HandleGet(ctx, path);
                else
                    Send(ctx, 404, "text/plain", "not found");
            }
            catch (Exception e)
            {
                try { Send(ctx, 500, "text/plain", e.ToString()); } catch (Exception) { }
            }
        }

        void HandleGame(HttpListenerContext ctx, string path)
        {
            string key = ctx.Request.Headers["key"];
            if (!Protocol.IsKey(key))
            {
                // Without the key no reply can be encrypted for the client.
                Send(ctx, 400, "text/plain", "missing or bad key header");
                return;
            }
            string form;
            using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                form = r.ReadToEnd();
            string hex = HttpUtility.ParseQueryString(form)["body"];
            string text = hex == null ? null : Protocol.Decrypt(hex, key);
            JObject req = null;
            if (text != null)
            {
                try { req = JObject.Parse(text); } catch (JsonReaderException) { }
            }
            string reply;
            if (req == null)
                reply = Protocol.Refuse("body cannot be decrypted or parsed");
            else
                lock (gate)
                {
                    reply = Answer(path, req, hex, ctx.Request.Headers["wtoken"]);
                    if (statePath != null)
                        File.WriteAllText(statePath, JsonConvert.SerializeObject(new State { users = users, nextUserId = nextUserId, port = port }));
                }
            // An empty reply (data/GetGameData with nothing saved) goes out as an empty body.
            Send(ctx, 200, "text/plain", reply.Length == 0 ? "" : Protocol.Encrypt(reply, key));
        }

        void HandleGet(HttpListenerContext ctx, string path)
        {
            var qs = ctx.Request.QueryString;
            switch (path)
            {
                case "sns/oauth2/access_token":
                    SendJson(ctx, WxAccessToken(qs["code"], qs["grant_type"]));
                    return;
                case "sns/userinfo":
                    SendJson(ctx, WxUserInfo(qs["access_token"], qs["openid"]));
                    return;
                case "sns/auth":
                    SendJson(ctx, WxTokenOk(qs["access_token"], qs["openid"])
                        ? new { errcode = 0, errmsg = "ok" }
                        : (object)new { errcode = 40001, errmsg = "invalid credential" });
                    return;
                case "api/qrcode/code":
                    {
                        string text = qs["text"];
                        if (string.IsNullOrEmpty(text)) { Send(ctx, 400, "text/plain", "text is empty"); return; }
                        // The client keeps what follows `<img src="//` up to the next quote.
                        string html = "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>QR code</title></head><body>"
                            + "<img src=\"//127.0.0.1:" + port + "/api/qrcode/img?text=" + Uri.EscapeDataString(text) + "\" alt=\"QR code\">"
                            + "</body></html>";
                        Send(ctx, 200, "text/html; charset=utf-8", html);
                        return;
                    }
                case "api/qrcode/img":
                    {
                        string text = qs["text"];
                        if (string.IsNullOrEmpty(text)) { Send(ctx, 400, "text/plain", "text is empty"); return; }
                        Send(ctx, 200, "image/png", PngByteQRCodeHelper.GetQRCode(text, QRCodeGenerator.ECCLevel.M, 8));
                        return;
                    }
            }
            if (path.StartsWith("img/") && path.EndsWith(".png"))
                Send(ctx, 200, "image/png", BlankPng);
            else if (path.StartsWith("download/") && path.EndsWith(".apk"))
                Send(ctx, 200, "application/vnd.android.package-archive", Apk());
            else if (path.StartsWith("invite/"))
                Send(ctx, 200, "text/html; charset=utf-8",
                    "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>邀请</title></head><body>好友 "
                    + WebUtility.HtmlEncode(path.Substring(7)) + " 邀请你一起摆摊</body></html>");
            else
                Send(ctx, 404, "text/plain", "not found");
        }

        // WeChat stand-in: everything derives from the code, so the same code gives the same openid,
        // and every value is plain hex (nothing that Url2Json would split on).

        object WxAccessToken(string code, string grantType)
        {
            // Any code of 1 to 128 letters, digits, underscores or hyphens is accepted, and the
            // same code can be exchanged again and again for the same openid, unlike WeChat, where
            // a code is good for one exchange only and lapses within minutes.
            if (code == null || !WxCode.IsMatch(code)) return new { errcode = 40029, errmsg = "invalid code" };
            if (grantType != "authorization_code") return new { errcode = 40002, errmsg = "invalid grant_type" };
            string openid = "o" + Protocol.Md5Hex("openid:" + code).Substring(0, 27);
            return new
            {
                access_token = WxToken(openid),
                expires_in = 7200,
                refresh_token = "rt" + Protocol.Md5Hex("refresh:" + openid),
                openid,
                scope = "snsapi_userinfo",
                unionid = "u" + Protocol.Md5Hex("unionid:" + openid).Substring(0, 27),
            };
        }

        object WxUserInfo(string token, string openid)
        {
            if (!WxTokenOk(token, openid)) return new { errcode = 40001, errmsg = "invalid credential" };
            string h = Protocol.Md5Hex("user:" + openid);
            return new
            {
                openid,
                nickname = "食客" + h.Substring(0, 4).ToUpperInvariant(),
                sex = h[4] % 2 + 1,
                province = "Guangdong",
                city = "Shenzhen",
                country = "CN",
                headimgurl = Url + "img/head.png",
                // The client's UserInfo.privilege is a string, so an array here would not deserialize.
                privilege = "",
                unionid = "u" + Protocol.Md5Hex("unionid:" + openid).Substring(0, 27),
            };
        }

        static string WxToken(string openid)
        {
            return "at" + Protocol.Md5Hex("token:" + openid);
        }

        static bool WxTokenOk(string token, string openid)
        {
            // A token is checked only against the hash of the openid, so it never expires here
            // even though expires_in says 7200 seconds, unlike WeChat, where the access token
            // stops working once that time has passed.
            return !string.IsNullOrEmpty(openid) && token == WxToken(openid);
        }

        static byte[] apk;

        /// <summary>The forced-update download: 384 KiB that start like a zip, as an APK does.</summary>
        static byte[] Apk()
        {
            if (apk == null)
            {
                byte[] b = new byte[384 * 1024];
                new Random(7).NextBytes(b);
                b[0] = (byte)'P'; b[1] = (byte)'K'; b[2] = 3; b[3] = 4;
                apk = b;
            }
            return apk;
        }

        static void SendJson(HttpListenerContext ctx, object value)
        {
            Send(ctx, 200, "application/json; charset=utf-8", JsonConvert.SerializeObject(value));
        }

        static void Send(HttpListenerContext ctx, int status, string type, string body)
        {
            Send(ctx, status, type, Encoding.UTF8.GetBytes(body));
        }

        static void Send(HttpListenerContext ctx, int status, string type, byte[] body)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }
    }
}
