// Stands in for Prime31's JSON helpers (JsonExtensions.dictionaryFromJson): a JSON object becomes a
// Dictionary<string, object> (arrays List<object>, numbers long or double); anything else gives null.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Prime31
{
	public static class JsonExtensions
	{
		public static Dictionary<string, object> dictionaryFromJson(this string json)
		{
			try
			{
				using (var document = JsonDocument.Parse(json))
				{
					return ToObject(document.RootElement) as Dictionary<string, object>;
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					return element.EnumerateObject().ToDictionary(_p => _p.Name, _p => ToObject(_p.Value));
				case JsonValueKind.Array:
					return element.EnumerateArray().Select(ToObject).ToList();
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long number;
					return element.TryGetInt64(out number) ? number : (object)element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
