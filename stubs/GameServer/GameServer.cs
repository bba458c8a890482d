// Stand-in for the game's server (hb.php, reached at the setting HB_SERVER): an HTTP listener on
// 127.0.0.1 with an in-memory store, answering the actions the client posts (sync, getAttribute,
// getMessages, sendMessage, receiveMessage, receiveAllMessages, sendRequests, getFriendRanking,
// checkRankup) in the shapes the client parses. Answers are computed from what was sent and
// stored. It knows no Facebook: every player bound to a Facebook id counts as a friend of the
// others, and a player's name is the Facebook id. The staticDataApi.php tables are not served.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using MiniJSON;

public sealed class GameServer
{
	/// <summary>How long a player waits before sending another heart to the same friend.</summary>
	public static readonly TimeSpan HeartInterval = TimeSpan.FromHours(24);
	const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

	class Player { public int Id; public Dictionary<string, object> Data; public string FacebookId => Data.GetValueOrDefault("facebookID") as string; }
	class Message { public string From, To, Type, Time; public bool Accepted; }

	readonly List<Player> _Players = new List<Player>();
	readonly List<Message> _Messages = new List<Message>();
	readonly Dictionary<(string, string), DateTime> _LastHeart = new Dictionary<(string, string), DateTime>();
	HttpListener _Listener;

	public int Port { get; private set; }

	static GameServer _Current;

	/// <summary>Where the setting (HB_SERVER, a base URL) points at this machine, serves it with
	/// an empty store; a listener already on that port is kept and emptied.</summary>
	public static void StartFor(string setting)
	{
		if (string.IsNullOrEmpty(setting) || !Uri.TryCreate(setting, UriKind.Absolute, out Uri uri) || !uri.IsLoopback) return;
		if (_Current != null && _Current.Port == uri.Port) { _Current.Clear(); return; }
		_Current?.Stop();
		_Current = new GameServer();
		_Current.Start(uri.Port);
	}

	public void Start(int port)
	{
		Port = port;
		_Listener = new HttpListener();
		_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		_Listener.Start();
		Task.Run(Serve);
	}

	public void Stop() { try { _Listener.Close(); } catch (ObjectDisposedException) { } }

	void Clear() { lock (_Players) { _Players.Clear(); _Messages.Clear(); _LastHeart.Clear(); } }

	async Task Serve()
	{
		while (_Listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await _Listener.GetContextAsync(); }
			catch (Exception) { return; }
			int status = 200;
			string reply;
			try
			{
				var fields = Fields(context.Request);
				lock (_Players) reply = Answer(fields.GetValueOrDefault("action") ?? "", fields);
				if (reply == null) { status = 400; reply = "unknown action"; }
			}
			catch (Exception e) { status = 400; reply = e.Message; }
			byte[] body = Encoding.UTF8.GetBytes(reply);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	static Dictionary<string, string> Fields(HttpListenerRequest request)
	{
		string text = request.Url.Query.TrimStart('?');
		if (request.HasEntityBody)
			using (var reader = new System.IO.StreamReader(request.InputStream, Encoding.UTF8)) text += "&" + reader.ReadToEnd();
		var fields = new Dictionary<string, string>();
		foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string key = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
			fields[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
		}
		return fields;
	}

	string Answer(string action, Dictionary<string, string> f)
	{
		switch (action)
		{
			case "sync": return Sync(Json.Deserialize(f["json"]) as Dictionary<string, object>);
			case "getAttribute": return GetAttribute(int.Parse(f["playerID"]), f["attributeName"]);
			case "getMessages":
				return Json.Serialize(_Messages.Where(m => m.To == f["facebookID"] && !m.Accepted)
					.Select(m => new List<object> { m.From, m.From, m.Type, m.Time }));
			case "sendMessage": return SendHeart(f["fromFacebookID"], f["toFacebookID"]);
			case "receiveMessage":
				var message = _Messages.FirstOrDefault(m => !m.Accepted && m.From == f["fromFacebookID"] && m.To == f["toFacebookID"]
					&& m.Time == f["time"] && m.Type == f["isRequest"]);
				if (message == null) return Json.Serialize("not found");
				Accept(message);
				return Json.Serialize("received");
			case "receiveAllMessages":
				var open = _Messages.Where(m => m.To == f["facebookID"] && !m.Accepted).ToList();
				open.ForEach(Accept);
				return Json.Serialize(new List<int> { open.Count(m => m.Type == "1"), open.Count(m => m.Type == "0") });
			case "sendRequests":
				var friends = Friends(f["facebookID"]).ToList();
				foreach (var friend in friends) Send(f["facebookID"], friend.FacebookId, "1");
				return Json.Serialize(friends.Count);
			case "getFriendRanking": return Ranking(f["facebookID"], f["stageID"]);
			case "checkRankup": return RankUp(f["facebookID"], f["stageID"], int.Parse(f["score"]));
			default: return null;
		}
	}

	/// <summary>The sender is found by its Facebook id, else by its player id; one found nowhere
	/// is new. The newer lastActionTime wins.</summary>
	string Sync(Dictionary<string, object> sent)
	{
		string fbId = sent.GetValueOrDefault("facebookID") as string;
		int id = int.Parse(sent["playerID"].ToString());
		var player = (string.IsNullOrEmpty(fbId) ? null : _Players.FirstOrDefault(p => p.FacebookId == fbId)) ?? _Players.FirstOrDefault(p => p.Id == id);
		if (player == null)
		{
			player = new Player { Id = _Players.Count + 1, Data = sent };
			sent["playerID"] = (long)player.Id;
			_Players.Add(player);
			return Json.Serialize(new Dictionary<string, object> { { "code", "new" }, { "data", player.Id } });
		}
		int order = Time(sent["lastActionTime"]).CompareTo(Time(player.Data["lastActionTime"]));
		if (order > 0)
		{
			sent["playerID"] = (long)player.Id;
			player.Data = sent;
			return Json.Serialize(new Dictionary<string, object> { { "code", "server updated" } });
		}
		if (order == 0) return Json.Serialize(new Dictionary<string, object> { { "code", "no sync" } });
		// Stored as text, as the client reads it: numbers as strings, no value as "null".
		var data = player.Data.ToDictionary(kv => kv.Key, kv => kv.Value is List<object> ? kv.Value : (object)(kv.Value?.ToString() ?? "null"));
		return Json.Serialize(new Dictionary<string, object> { { "code", "client update" }, { "data", data } });
	}

	static DateTime Time(object text) =>
		DateTime.TryParse(text as string, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime t) ? t : DateTime.MinValue;

	string GetAttribute(int playerId, string name)
	{
		var data = _Players.First(p => p.Id == playerId).Data;
		var tokens = (List<object>)data["ownToken"];
		switch (name)
		{
			case "usingBouncer": return Json.Serialize(data["usingBouncerID"]);
			case "teamMember": return Json.Serialize(data["teamMemberBouncerID"]);
			case "experience": return Json.Serialize(tokens[(int)Token.Experience]);
			case "heart": return Json.Serialize(tokens[(int)Token.Heart]);
			case "egg": return Json.Serialize(tokens[(int)Token.Egg]);
			case "coin": return Json.Serialize(tokens[(int)Token.Coin]);
			case "unlockedBouncer":
				var levels = (List<object>)data["bouncerLevel"];
				return Json.Serialize(Enumerable.Range(0, levels.Count).Where(i => Convert.ToInt64(levels[i]) > 0));
			default: return Json.Serialize(data[name]);
		}
	}

	/// <summary>The other players bound to a Facebook id.</summary>
	IEnumerable<Player> Friends(string fbId) => _Players.Where(p => !string.IsNullOrEmpty(p.FacebookId) && p.FacebookId != fbId);

	static int Score(Player p, string stageId) =>
		(int)Convert.ToInt64(((List<object>)p.Data["highScore"])[(int)Enum.Parse(typeof(Stage), stageId)]);

	static Dictionary<string, object> Row(Player p, string stageId) => new Dictionary<string, object>
	{
		{ "id", p.FacebookId }, { "name", p.FacebookId }, { "exp", Score(p, stageId).ToString() }, { "ub", p.Data["usingBouncerID"].ToString() },
	};

	/// <summary>The player and the friends, best score on the stage first, ten at most.</summary>
	string Ranking(string fbId, string stageId)
	{
		var players = _Players.Where(p => p.FacebookId == fbId).Take(1).Concat(Friends(fbId));
		return Json.Serialize(players.OrderByDescending(p => Score(p, stageId)).Take(10).Select(p => Row(p, stageId)));
	}

	/// <summary>A score above the stored best that passes a friend's score: the player's id and
	/// name, and the best friend passed with its rank, just below the player's; else null.</summary>
	string RankUp(string fbId, string stageId, int score)
	{
		var me = _Players.FirstOrDefault(p => p.FacebookId == fbId);
		int old = me == null ? -1 : Score(me, stageId);
		var passed = Friends(fbId).Where(p => Score(p, stageId) >= Math.Max(old, 0) && Score(p, stageId) < score)
			.OrderByDescending(p => Score(p, stageId)).FirstOrDefault();
		if (score <= old || passed == null) return "null";
		var other = Row(passed, stageId);
		other["rank"] = (Friends(fbId).Count(p => Score(p, stageId) >= score) + 2).ToString();
		return Json.Serialize(new List<object> { new Dictionary<string, object> { { "id", fbId }, { "name", fbId } }, other });
	}

	/// <summary>One heart to a friend per interval; the answer says when the next may go.</summary>
	string SendHeart(string from, string to)
	{
		DateTime now = DateTime.UtcNow;
		if (_LastHeart.TryGetValue((from, to), out DateTime last) && now - last < HeartInterval)
			return Json.Serialize(new Dictionary<string, object> { { "code", "wait" }, { "next", (last + HeartInterval).ToString(TimeFormat) } });
		_LastHeart[(from, to)] = now;
		Send(from, to, "0");
		return Json.Serialize(new Dictionary<string, object> { { "code", "sent" }, { "next", (now + HeartInterval).ToString(TimeFormat) } });
	}

	void Send(string from, string to, string type) =>
		_Messages.Add(new Message { From = from, To = to, Type = type, Time = DateTime.UtcNow.ToString(TimeFormat) });

	/// <summary>Accepting a heart request sends the requester a heart.</summary>
	void Accept(Message m)
	{
		m.Accepted = true;
		if (m.Type == "1") Send(m.To, m.From, "0");
	}
}
