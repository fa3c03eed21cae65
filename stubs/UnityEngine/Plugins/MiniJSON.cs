// Stands in for MiniJSON: Json.Deserialize / Json.Serialize, handing on to System.Text.Json.
// Deserialize gives MiniJSON's types: Dictionary<string, object>, List<object>, long, double, string, bool, null.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// null when the text is not JSON
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try {
				using (JsonDocument document = JsonDocument.Parse(json))
					return ToObject(document.RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		static object ToObject(JsonElement element)
		{
			switch (element.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
					dict[property.Name] = ToObject(property.Value);
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(ToObject(item));
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long l;
				if (element.TryGetInt64(out l))
					return l;
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(obj);
		}
	}
}
