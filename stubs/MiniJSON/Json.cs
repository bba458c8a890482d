// Stand-in for MiniJSON: Json.Deserialize and Json.Serialize over Dictionary<string,object>,
// List<object>, long, double, string, bool and null, handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>The parsed value, or null where the text is not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using var doc = JsonDocument.Parse(json);
				return Convert(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var map = new Dictionary<string, object>();
					foreach (var p in e.EnumerateObject()) map[p.Name] = Convert(p.Value);
					return map;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (var item in e.EnumerateArray()) list.Add(Convert(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj) => JsonSerializer.Serialize(Plain(obj));

		static object Plain(object obj)
		{
			switch (obj)
			{
				case null: return null;
				case string s: return s;
				case IDictionary d:
					var map = new Dictionary<string, object>();
					foreach (DictionaryEntry kv in d) map[kv.Key.ToString()] = Plain(kv.Value);
					return map;
				case IEnumerable items:
					var list = new List<object>();
					foreach (var item in items) list.Add(Plain(item));
					return list;
				// Enums are written as numbers here, while MiniJSON writes an enum's name as a
				// string.
				case System.Enum en: return System.Convert.ToInt64(en);
				case char c: return c.ToString();
				default: return obj.GetType().IsPrimitive || obj is decimal ? obj : obj.ToString();
			}
		}
	}
}
