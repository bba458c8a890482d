// Stand-in for UnityEngine.PlayerPrefs (kept in a file below Application.persistentDataPath),
// WWW and WWWForm (real HTTP through HttpClient) and Ping (handed on to .NET's Ping). This machine
// is offline: a request to a host other than this machine fails as an offline download does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> _Values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (_Values != null) return _Values;
				_Values = File.Exists(FilePath)
					? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
					: new Dictionary<string, JsonElement>();
				return _Values;
			}
		}
		internal static void Reload() { _Values = null; }

		static void Set(string key, object value) => Values[key] = JsonSerializer.SerializeToElement(value);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static int GetInt(string key, int defaultValue = 0) =>
			Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") =>
			Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) => Values.Remove(key);
		public static void DeleteAll() => Values.Clear();
		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => Fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	public sealed class WWW
	{
		static readonly HttpClient _Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<WWW> _InFlight = new List<WWW>();
		readonly Task _Task;
		byte[] _Bytes = new byte[0];
		string _Error;

		public string url { get; }
		public bool isDone => _Task.IsCompleted;
		public string error { get { Wait(); return _Error; } }
		public byte[] bytes { get { Wait(); return _Bytes; } }
		public string text => Encoding.UTF8.GetString(bytes);
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

		public WWW(string url) : this(url, (HttpContent)null) { }
		public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.Fields)) { }

		WWW(string url, HttpContent content)
		{
			this.url = url;
			_Task = Fetch(content);
			lock (_InFlight) _InFlight.Add(this);
		}

		async Task Fetch(HttpContent content)
		{
			try
			{
				if (!new Uri(url).IsLoopback) throw new HttpRequestException("Could not resolve host: " + new Uri(url).Host);
				using var response = content == null ? await _Client.GetAsync(url) : await _Client.PostAsync(url, content);
				_Bytes = await response.Content.ReadAsByteArrayAsync();
				// response.Headers leaves out the content headers such as Content-Type and
				// Content-Length, which .NET keeps on response.Content.Headers, so they are
				// missing here although Unity lists them.
				foreach (var h in response.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
				if (!response.IsSuccessStatusCode) _Error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { _Error = e is TaskCanceledException ? "Request timeout" : e.InnerException?.Message ?? e.Message; }
		}

		void Wait() { try { _Task.Wait(); } catch { } }

		/// <summary>The engine waits for requests in flight before it resumes coroutines, so that a
		/// request to this machine answers within the frame and runs are repeatable.</summary>
		internal static void WaitInFlight()
		{
			WWW[] pending;
			lock (_InFlight) { pending = _InFlight.ToArray(); _InFlight.Clear(); }
			foreach (var w in pending) w.Wait();
		}

		public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
	}

	public sealed class Ping
	{
		readonly Task<bool> _Task;
		public Ping(string address)
		{
			_Task = Task.Run(() =>
			{
				try { return new System.Net.NetworkInformation.Ping().Send(address, 2000).Status == System.Net.NetworkInformation.IPStatus.Success; }
				catch { return false; }
			});
		}
		public bool isDone => _Task.IsCompleted && _Task.Result;
		/// <summary>
		/// Does nothing here, and a ping already under way runs on, whereas Unity's call releases
		/// the ping.
		/// </summary>
		public void DestroyPing() { }
	}
}
