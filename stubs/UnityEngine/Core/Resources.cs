// Stands in for the Unity engine: Resources, served from the Resources folder beside the program.
// ScriptableObject JSON names its class in "m_Script"; prefab JSON has "components"/"children" (and optional "tag",
// "localPosition": [x, y, z], "active": false per object; a reference field given as null stays null, wiring leaves it;
// a reference given as "#path", also as an array element, is the object at that path inside the prefab, "#" its root);
// other files are TextAssets;
// a missing asset is a blank placeholder named after the path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			string file = FindFile(path);
			string key = file != null && type != typeof(TextAsset) ? file : path + "|" + type.FullName;
			if (!s_Cache.TryGetValue(key, out Object asset) || !Object.IsAlive(asset))
			{
				asset = file != null ? LoadFile(file, Path.GetFileName(path), type) : Placeholder(path, type);
				s_Cache[key] = asset;
			}
			// Asking for a Component type returns that component on the prefab, adding one when it
			// is missing, where Unity's Load gives null for a prefab without it.
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
				return go.GetComponent(type) ?? go.AddComponent(type);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest request = new ResourceRequest();
			request.m_Finish = () => request.asset = Load(path, type);
			Engine.AddAsync(request);
			return request;
		}

		/// <summary>
		/// Nothing is unloaded here; the operation only goes through Engine's async list, whereas
		/// Unity frees assets that nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			Engine.AddAsync(op);
			return op;
		}

		internal static void Reset()
		{
			foreach (Object asset in s_Cache.Values)
				Engine.DestroyNow(asset);
			s_Cache.Clear();
		}

		internal static bool HasFile(string path) { return FindFile(path) != null; }

		static string FindFile(string path)
		{
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir))
				return null;
			string[] files = Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta") && !f.EndsWith(".cs")).OrderBy(f => f, StringComparer.Ordinal).ToArray();
			return files.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name)
				?? files.FirstOrDefault(f => Path.GetFileName(f).StartsWith(name + "."));
		}

		static Object LoadFile(string file, string name, Type type)
		{
			byte[] bytes = File.ReadAllBytes(file);
			string text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
			if (type != typeof(TextAsset) && text.StartsWith("{"))
				using (JsonDocument doc = JsonDocument.Parse(text))
				{
					JsonElement root = doc.RootElement;
					if (root.TryGetProperty("components", out _) || root.TryGetProperty("children", out _))
					{
						List<(object, System.Reflection.FieldInfo, int, string)> outer = JsonUtility.PrefabRefs;
						JsonUtility.PrefabRefs = new List<(object, System.Reflection.FieldInfo, int, string)>();
						GameObject go = BuildPrefab(root, name, null);
						foreach ((object target, System.Reflection.FieldInfo field, int index, string path) in JsonUtility.PrefabRefs)
						{
							Transform t = path == "" ? go.transform : go.transform.Find(path);
							Type refType = index < 0 ? field.FieldType : Serialized.ElementType(field.FieldType);
							object found = t == null ? null : refType == typeof(GameObject) ? t.gameObject : (object)t.GetComponent(refType);
							if (found != null && index < 0)
								field.SetValue(target, found);
							else if (found != null)
								((System.Collections.IList)field.GetValue(target))[index] = found;
						}
						JsonUtility.PrefabRefs = outer;
						Wiring.Wire(go);
						return go;
					}
					if (root.TryGetProperty("m_Script", out JsonElement script))
					{
						Type soType = Engine.FindType(script.GetString(), typeof(ScriptableObject));
						if (soType == null)
						{
							Debug.LogError("Resources: no ScriptableObject class " + script.GetString() + " for " + file);
							return null;
						}
						ScriptableObject so = ScriptableObject.CreateInstance(soType);
						so.name = name;
						JsonUtility.ReadObject(root, so);
						return so;
					}
				}
			return new TextAsset(bytes) { name = name };
		}

		static GameObject BuildPrefab(JsonElement json, string name, Transform parent)
		{
			if (json.TryGetProperty("m_Name", out JsonElement n))
				name = n.GetString();
			GameObject go = parent == null ? new GameObject(name, true) : new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent, false);
			if (json.TryGetProperty("tag", out JsonElement tag))
				go.tag = tag.GetString();
			if (json.TryGetProperty("localPosition", out JsonElement p) && p.GetArrayLength() == 3)
				go.transform.localPosition = new Vector3(p[0].GetSingle(), p[1].GetSingle(), p[2].GetSingle());
			if (json.TryGetProperty("active", out JsonElement active))
				go.m_ActiveSelf = active.GetBoolean();
			if (json.TryGetProperty("components", out JsonElement components))
				foreach (JsonElement c in components.EnumerateArray())
				{
					string script = c.GetProperty("m_Script").GetString();
					Type type = Engine.FindType(script, typeof(Component));
					if (type == null)
					{
						Debug.LogError("Resources: no component class " + script + " in prefab " + name);
						continue;
					}
					JsonUtility.ReadObject(c, go.GetComponent(type) ?? go.AddComponent(type));
				}
			if (json.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement child in children.EnumerateArray())
					BuildPrefab(child, "GameObject", go.transform);
			return go;
		}

		/// <summary>
		/// A plain Object request for a path named like a ScriptableObject class gives that asset,
		/// a GameObject placeholder also gets the MonoBehaviour named like the file, and TextAsset
		/// or abstract types still give null, as Unity does for a missing asset.
		/// </summary>
		static Object Placeholder(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == typeof(Object) && Engine.FindType(name, typeof(ScriptableObject)) is Type soType)
				type = soType;
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name, true);
				Type main = Engine.FindType(name, typeof(MonoBehaviour));
				if (main != null)
					go.AddComponent(main);
				if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && go.GetComponent(type) == null)
					go.AddComponent(type);
				Wiring.Wire(go);
				return go;
			}
			if (type == typeof(TextAsset) || type.IsAbstract)
				return null;
			Object asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
	}
}
