// Stand-in for the MiniJSON library: JSON to and from dictionaries, lists and plain values, handing on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON {
	public static class Json {
		// Returns null when the text is not JSON.
		public static object Deserialize(string json) {
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		static object Convert(JsonElement e) {
			long l;
			switch (e.ValueKind) {
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj) { return JsonSerializer.Serialize(obj); }
	}
}
