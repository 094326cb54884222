/*
 * jsonDecode parses with System.Text.Json and copies the element tree into plain objects through
 * the recursive ToObject. jsonEncode walks an object graph in Write and emits it through a
 * Utf8JsonWriter into a memory stream.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

/// <summary>
/// JSON 與 Hashtable / ArrayList 互轉: 物件 -> Hashtable, 陣列 -> ArrayList, 數字 -> double.
/// 解析失敗時 jsonDecode 回傳 null.
/// </summary>
public static class MiniJSON
{
	public static object jsonDecode(string json)
	{
		try
		{
			// ToObject copies every value out before the document is disposed, so the result holds
			// no reference to the document's pooled buffers.
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return ToObject(document.RootElement);
			}
		}
		catch (JsonException)
		{
			// Only JsonException is caught, so a null json string still throws from Parse.
			return null;
		}
	}

	public static string jsonEncode(object json)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			// The writer is disposed, which flushes its buffered output, before stream.ToArray
			// reads the bytes.
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
			{
				Write(writer, json);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	static object ToObject(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					// A repeated property name overwrites the earlier value, so {"a":1,"a":2}
					// decodes to a = 2.
					table[property.Name] = ToObject(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(ToObject(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	static void Write(Utf8JsonWriter writer, object value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
		}
		else if (value is string)
		{
			writer.WriteStringValue((string)value);
		}
		else if (value is bool)
		{
			writer.WriteBooleanValue((bool)value);
		}
		else if (value is IDictionary)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				writer.WritePropertyName(entry.Key.ToString());
				Write(writer, entry.Value);
			}
			writer.WriteEndObject();
		}
		else if (value is IList)
		{
			writer.WriteStartArray();
			foreach (object item in (IList)value)
			{
				Write(writer, item);
			}
			writer.WriteEndArray();
		}
		else if (value is IConvertible && !(value is char))
		{
			writer.WriteNumberValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
		}
		else
		{
			writer.WriteStringValue(value.ToString());
		}
	}
}
