// Stand-in for the game server: a small HTTP server on 127.0.0.1 (port chosen at start) serving the
// paths the scripts POST to, keeping users, sessions, scores, Facebook links, life asks and gifts and
// push tokens in memory. Every reply carries RESULT {STATUS, MSG} and each key its parser reads;
// a bad session or a missing field answers STATUS false. Receipt verify always refuses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServerStandIn
{
	public class User
	{
		public long Uid;
		public string DeviceId, Nick, Session, FacebookId, FacebookExpiration, Token;
		public long BallId = 1, Level = 1, Wins, Plays;
		public List<string> FacebookFriends = new List<string>();
	}

	public class GameServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly object gate = new object();
		long nextUid = 1000;
		public readonly List<User> Users = new List<User>();
		public readonly Dictionary<(long uid, string level), long> Scores = new Dictionary<(long, string), long>();
		public readonly HashSet<(long from, long to)> Asks = new HashSet<(long, long)>();
		public readonly HashSet<(long from, long to)> Gifts = new HashSet<(long, long)>();
		public int SecondsPerLife = 1800;
		public bool UnderMaintenance;
		/// <summary>When set, clients on another version are told to update (forced or not).</summary>
		public string LatestVersion;
		public bool ForceUpdate;
		public string Url { get; private set; }

		public GameServer()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port;
			listener.Prefixes.Add(Url + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public User UserByDevice(string deviceId) { lock (gate) return Users.FirstOrDefault(u => u.DeviceId == deviceId); }

		/// <summary>A player of another device, for friends' rankings and lives.</summary>
		public User AddPlayer(string deviceId, string nick, string facebookId)
		{
			lock (gate)
			{
				var u = new User { Uid = nextUid++, DeviceId = deviceId, Nick = nick, FacebookId = facebookId, Session = Guid.NewGuid().ToString("N") };
				Users.Add(u);
				return u;
			}
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); } catch { return; }
				try
				{
					string body;
					using (var reader = new StreamReader(ctx.Request.InputStream)) body = reader.ReadToEnd();
					string reply;
					lock (gate) reply = Handle(ctx.Request.Url.AbsolutePath, Parse(body));
					byte[] bytes = Encoding.UTF8.GetBytes(reply);
					ctx.Response.ContentType = "application/json";
					ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
					ctx.Response.Close();
				}
				catch (Exception ex)
				{
					if (listener.IsListening) Console.Error.WriteLine("game server: " + ex.Message);
					try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch { }
				}
			}
		}

		static Dictionary<string, string> Parse(string body)
		{
			var fields = new Dictionary<string, string>();
			foreach (string pair in body.Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0) fields[pair.Substring(0, eq)] = WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return fields;
		}

		static List<string> Ids(string list)
		{
			return (list ?? "").Trim('[', ']').Split(',').Select(s => s.Trim().Trim('"')).Where(s => s.Length > 0).ToList();
		}

		static Dictionary<string, object> Game(User u)
		{
			if (u == null) return null;
			return new Dictionary<string, object> {
				{ "UID", u.Uid }, { "BALL_ID", u.BallId }, { "AID", 1L }, { "NICKNAME", u.Nick }, { "LEVEL_NUM", u.Level },
				{ "EXP", 0.0 }, { "GEM", 0.0 }, { "USER_COINS", 0.0 }, { "USER_MAX_COINS", 0.0 }, { "WIN_COUNT", u.Wins }, { "PLAY_COUNT", u.Plays } };
		}

		string Handle(string path, Dictionary<string, string> f)
		{
			var reply = new Dictionary<string, object>();
			string error = null;
			User me = null;
			switch (path)
			{
				case "/user/login/v1.0":
					reply["SYS_OPENMESS_INFO"] = null; reply["USER_INFO"] = null; reply["SYS_STAGEINFO"] = null; reply["SYS_TAPJOY_CONF_INFO"] = null;
					reply["USER_GAMEINFO"] = null; reply["SYS_APP_VERSION_INFO"] = null; reply["SESSION_ID"] = "";
					reply["SYS_CHARTBOOST_CONF"] = new Dictionary<string, object> { { "STAND_ALONE_NUM", 3L }, { "STAND_ALONE_TIME", 60L } };
					reply["SERVER_MAINTAIN_FLAG"] = UnderMaintenance; reply["SYS_LIFETIME_CONF"] = (long)SecondsPerLife;
					if (!f.TryGetValue("deviceid", out string device) || device == "") { error = "missing field: deviceid"; break; }
					if (UnderMaintenance) { error = "server under maintenance"; break; }
					me = Users.FirstOrDefault(u => u.DeviceId == device) ?? AddPlayer(device, f.GetValueOrDefault("nickname", ""), null);
					me.Session = Guid.NewGuid().ToString("N");
					reply["USER_GAMEINFO"] = Game(me);
					reply["SESSION_ID"] = me.Session;
					if (LatestVersion != null && LatestVersion != f.GetValueOrDefault("version"))
						reply["SYS_APP_VERSION_INFO"] = new Dictionary<string, object> { { "FUP", ForceUpdate }, { "NEED_UP", true },
							{ "DEVICE_TYPE", 1L }, { "VERSION", LatestVersion }, { "DL_URL", "https://play.google.com/store/apps/details?id=com.example.android.basketball" } };
					break;
				case "/ranking/upload/levelscore/v1.0":
				case "/ranking/level/friend/v1.0":
				case "/friend/bind/facebook/v1.0":
				case "/friend/asklife/v1.0":
				case "/friend/asklife/received/v1.0":
				case "/friend/givelife/v1.0":
				case "/friend/givelife/list/v1.0":
				case "/friend/givelife/accept/v1.0":
				case "/user/iospush/create/v1.0":
				case "/goods/androidverify/v1.0":
					me = Users.FirstOrDefault(u => u.Uid.ToString() == f.GetValueOrDefault("userid") && u.Session == f.GetValueOrDefault("sessionid"));
					error = Session(path, f, me, reply);
					break;
				default:
					error = "unknown path " + path;
					break;
			}
			reply["RESULT"] = new Dictionary<string, object> { { "STATUS", error == null }, { "MSG", error ?? "" } };
			return Json(reply);
		}

		string Session(string path, Dictionary<string, string> f, User me, Dictionary<string, object> reply)
		{
			// the keys each parser reads, present on every answer
			if (path.Contains("/friend/asklife/received") || path.Contains("/givelife/list")) reply["FRIENDS"] = new List<object>();
			if (path.Contains("/ranking/level/")) { reply["ME"] = null; reply["RANK100"] = new List<object>(); reply["RANK200"] = null; reply["RANK300"] = null; reply["RANK500"] = null; reply["HAS_MORE"] = false; }
			if (path.Contains("/bind/")) { reply["USER_GAMEINFO"] = null; reply["NEW_FRIENDS"] = new List<object>(); }
			if (path.Contains("/accept/")) reply["SUCCESS"] = 0L;
			if (path.Contains("/androidverify/")) reply["VALIDATE"] = 0L;
			if (me == null) return "invalid session";
			string missing = new Dictionary<string, string> {
				{ "/ranking/upload/levelscore/v1.0", "lv,score" }, { "/ranking/level/friend/v1.0", "lv,page" },
				{ "/friend/bind/facebook/v1.0", "facebookuid,fbuids" }, { "/friend/asklife/v1.0", "fbuids" }, { "/friend/givelife/v1.0", "fuids" },
				{ "/friend/givelife/accept/v1.0", "fuids" }, { "/user/iospush/create/v1.0", "token" }, { "/goods/androidverify/v1.0", "receiptdata" } }
				.GetValueOrDefault(path, "").Split(',').FirstOrDefault(k => k != "" && string.IsNullOrEmpty(f.GetValueOrDefault(k)));
			if (missing != null) return "missing field: " + missing;
			List<User> friends = Users.Where(u => u != me && u.FacebookId != null && me.FacebookFriends.Contains(u.FacebookId)).ToList();
			switch (path)
			{
				case "/ranking/upload/levelscore/v1.0":
					var key = (me.Uid, f["lv"]);
					Scores[key] = Math.Max(Scores.GetValueOrDefault(key), long.Parse(f["score"]));
					me.Plays++;
					return null;
				case "/ranking/level/friend/v1.0":
					var ranked = friends.Append(me).Where(u => Scores.ContainsKey((u.Uid, f["lv"])))
						.OrderByDescending(u => Scores[(u.Uid, f["lv"])]).ToList();
					int page = int.Parse(f["page"]);
					reply["RANK100"] = ranked.Skip(page * 20).Take(20).Select(u => (object)new Dictionary<string, object> {
						{ "UID", u.Uid }, { "COINSGEMS", (double)Scores[(u.Uid, f["lv"])] }, { "USER_GAMEINFO", Game(u) } }).ToList();
					reply["HAS_MORE"] = ranked.Count > (page + 1) * 20;
					int myRank = ranked.IndexOf(me);
					if (myRank >= 0) reply["ME"] = new Dictionary<string, object> { { "RANK", (long)myRank + 1 }, { "COINSGEMS", (double)Scores[(me.Uid, f["lv"])] } };
					var all = Scores.Where(s => s.Key.level == f["lv"]).OrderByDescending(s => s.Value).ToList();
					foreach (int n in new[] { 200, 300, 500 })
						if (all.Count >= n) reply["RANK" + n] = new Dictionary<string, object> { { "UID", all[n - 1].Key.uid }, { "COINSGEMS", (double)all[n - 1].Value } };
					return null;
				case "/friend/bind/facebook/v1.0":
					me.FacebookId = f["facebookuid"];
					me.FacebookExpiration = f.GetValueOrDefault("expirationdate");
					me.FacebookFriends = Ids(f["fbuids"]);
					if (!string.IsNullOrEmpty(f.GetValueOrDefault("nickname"))) me.Nick = f["nickname"];
					reply["USER_GAMEINFO"] = Game(me);
					reply["NEW_FRIENDS"] = Users.Where(u => u != me && u.FacebookId != null && me.FacebookFriends.Contains(u.FacebookId)).Select(u => (object)Game(u)).ToList();
					return null;
				case "/friend/asklife/v1.0":
					foreach (User u in Users.Where(u => u != me && u.FacebookId != null && Ids(f["fbuids"]).Contains(u.FacebookId))) Asks.Add((me.Uid, u.Uid));
					return null;
				case "/friend/asklife/received/v1.0":
					reply["FRIENDS"] = Asks.Where(a => a.to == me.Uid).Select(a => (object)Game(Users.First(u => u.Uid == a.from))).ToList();
					return null;
				case "/friend/givelife/v1.0":
					foreach (string id in Ids(f["fuids"]))
					{
						User u = Users.FirstOrDefault(x => x.Uid.ToString() == id);
						if (u == null) return "unknown user " + id;
						Gifts.Add((me.Uid, u.Uid));
						Asks.Remove((u.Uid, me.Uid));
					}
					return null;
				case "/friend/givelife/list/v1.0":
					reply["FRIENDS"] = Gifts.Where(g => g.to == me.Uid).Select(g => (object)Game(Users.First(u => u.Uid == g.from))).ToList();
					return null;
				case "/friend/givelife/accept/v1.0":
					long accepted = 0;
					foreach (string id in Ids(f["fuids"])) if (long.TryParse(id, out long from) && Gifts.Remove((from, me.Uid))) accepted++;
					reply["SUCCESS"] = accepted;
					return null;
				case "/user/iospush/create/v1.0":
					me.Token = f["token"];
					return null;
				default:
					return "receipt refused";
			}
		}

		static string Json(object v)
		{
			switch (v)
			{
				case null: return "null";
				case bool b: return b ? "true" : "false";
				case string s: return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
				case double d: return d.ToString("0.0###", CultureInfo.InvariantCulture);
				case long l: return l.ToString(CultureInfo.InvariantCulture);
				case Dictionary<string, object> o: return "{" + string.Join(",", o.Select(p => Json(p.Key) + ":" + Json(p.Value))) + "}";
				case IEnumerable<object> list: return "[" + string.Join(",", list.Select(Json)) + "]";
				default: throw new ArgumentException("no JSON for " + v.GetType());
			}
		}

		public void Dispose() { listener.Close(); }
	}
}
