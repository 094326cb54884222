// Stands in for the Unity engine: JsonUtility (serialized fields as Unity picks them, enums as numbers).
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
				return "";
			MemoryStream stream = new MemoryStream();
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
				WriteObject(writer, obj, 0);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			// Unity's FromJson refuses types derived from UnityEngine.Object, but this stub builds
			// a ScriptableObject through CreateInstance and fills it.
			object obj = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Serialized.New(type);
			FromJsonOverwrite(json, obj);
			return obj;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				ReadObject(doc.RootElement, objectToOverwrite);
		}

		static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
		{
			writer.WriteStartObject();
			if (depth < 10)
				foreach (FieldInfo f in Serialized.Fields(obj.GetType(), false))
				{
					writer.WritePropertyName(f.Name);
					WriteValue(writer, f.GetValue(obj), f.FieldType, depth);
				}
			writer.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter writer, object v, Type type, int depth)
		{
			Type element = Serialized.ElementType(type);
			if (type == typeof(string))
				writer.WriteStringValue((string)v ?? "");
			else if (type == typeof(bool))
				writer.WriteBooleanValue((bool)v);
			else if (type.IsEnum)
				writer.WriteNumberValue(Convert.ToInt64(v));
			else if (type == typeof(float))
				writer.WriteNumberValue((float)v);
			else if (type == typeof(double))
				writer.WriteNumberValue((double)v);
			else if (type == typeof(ulong))
				writer.WriteNumberValue((ulong)v);
			else if (type.IsPrimitive)
				writer.WriteNumberValue(Convert.ToInt64(v));
			else if (typeof(Object).IsAssignableFrom(type))
			{
				writer.WriteStartObject();
				writer.WriteNumber("instanceID", Object.IsAlive((Object)v) ? ((Object)v).GetInstanceID() : 0);
				writer.WriteEndObject();
			}
			else if (element != null)
			{
				writer.WriteStartArray();
				if (v != null)
					foreach (object item in (IEnumerable)v)
						WriteValue(writer, item, element, depth);
				writer.WriteEndArray();
			}
			else
				WriteObject(writer, v ?? Serialized.New(type), depth + 1);
		}

		// References to objects inside the prefab that Resources is building (null when it builds none);
		// index is the element's place in an array or list field, -1 for the field itself.
		[ThreadStatic]
		internal static System.Collections.Generic.List<(object target, FieldInfo field, int index, string path)> PrefabRefs;

		static bool IsPrefabRef(JsonElement json)
		{
			return PrefabRefs != null && json.ValueKind == JsonValueKind.String && json.GetString().StartsWith("#");
		}

		internal static void ReadObject(JsonElement json, object target)
		{
			if (json.ValueKind != JsonValueKind.Object)
				return;
			if (target is Object o && json.TryGetProperty("m_Name", out JsonElement n) && n.ValueKind == JsonValueKind.String)
				o.name = n.GetString();
			foreach (FieldInfo f in Serialized.Fields(target.GetType(), false))
				if (json.TryGetProperty(f.Name, out JsonElement value))
				{
					if (value.ValueKind == JsonValueKind.Null && typeof(Object).IsAssignableFrom(f.FieldType))
						Wiring.KeptNull.GetOrCreateValue(target).Add(f.Name);
					// "#path": an object inside the prefab being built ("#" its root), resolved once the prefab is whole.
					if (IsPrefabRef(value) && typeof(Object).IsAssignableFrom(f.FieldType))
					{
						PrefabRefs.Add((target, f, -1, value.GetString().Substring(1)));
						continue;
					}
					if (value.ValueKind == JsonValueKind.Array && typeof(Object).IsAssignableFrom(Serialized.ElementType(f.FieldType) ?? typeof(object)))
						for (int i = 0; i < value.GetArrayLength(); i++)
							if (IsPrefabRef(value[i]))
								PrefabRefs.Add((target, f, i, value[i].GetString().Substring(1)));
					f.SetValue(target, ReadValue(value, f.FieldType, f.GetValue(target)));
				}
		}

		static object ReadValue(JsonElement json, Type type, object existing)
		{
			Type element = Serialized.ElementType(type);
			switch (json.ValueKind)
			{
				case JsonValueKind.String:
					if (type == typeof(string))
						return json.GetString();
					if (type.IsEnum)
						return Enum.Parse(type, json.GetString(), true);
					if (typeof(Object).IsAssignableFrom(type))
						return IsPrefabRef(json) ? null : Resources.Load(json.GetString(), type);
					return existing;
				case JsonValueKind.True:
				case JsonValueKind.False:
					return type == typeof(bool) ? json.GetBoolean() : existing;
				case JsonValueKind.Number:
					if (type.IsEnum)
						return Enum.ToObject(type, json.GetInt64());
					if (type == typeof(bool))
						return json.GetDouble() != 0;
					if (!type.IsPrimitive)
						return existing;
					return json.TryGetInt64(out long l) ? Convert.ChangeType(l, type) : Convert.ChangeType(json.GetDouble(), type);
				case JsonValueKind.Array:
					if (element == null)
						return existing;
					IList list = type.IsArray ? Array.CreateInstance(element, json.GetArrayLength()) : (IList)Activator.CreateInstance(type);
					int i = 0;
					foreach (JsonElement item in json.EnumerateArray())
					{
						object value = ReadValue(item, element, element.IsValueType ? Activator.CreateInstance(element) : null);
						if (type.IsArray)
							list[i++] = value;
						else
							list.Add(value);
					}
					return list;
				case JsonValueKind.Object:
					if (typeof(Object).IsAssignableFrom(type) || element != null)
						return existing;
					object obj = existing ?? Serialized.New(type);
					if (obj != null)
						ReadObject(json, obj);
					return obj;
				default:
					return existing;
			}
		}
	}
}
