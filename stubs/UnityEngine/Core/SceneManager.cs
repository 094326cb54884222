// Stands in for the Unity engine: UnityEngine.SceneManagement (a scene is made from its name; see the scene table below;
// a root's serialized values, where they matter, come from prefab data under Resources/Scenes/<scene>/<root>
// or Resources/Scenes/<root>).
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		public string name { get; internal set; }

		public bool isLoaded { get { return Engine.LoadedScenes.Contains(name); } }

		public GameObject[] GetRootGameObjects() { return Engine.SceneRoots(name).ToArray(); }
	}

	public static class SceneManager
	{
		// Scenes whose roots follow no "root named after the scene" rule: scene name -> roots,
		// each root given as { object name, type name, type name, ... } (type names are the game's short class names).
		static readonly Dictionary<string, string[][]> s_SceneTable = new Dictionary<string, string[][]>
		{
			{ "StartPage", new[] { new[] { "StartPage", "UIStartPage" } } },
			{ "UIRank", new[] { new[] { "UILobby", "UILobby" } } },
			{ "UIFriends", new[] { new[] { "UILobby", "UILobby" } } },
			{ "UISingleAndVersus", new[] { new[] { "UILobby", "UILobby" } } },
			{ "UICapsule", new[] { new[] { "UILobby", "UILobby" } } },
			{ "UITeamEdit", new[] { new[] { "UILobby", "UILobby" } } },
			{ "Battle", new[] { new[] { "DiceThrowThing", "UIDiceShake" } } },
		};

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			op.m_Finish = () => Load(Normalize(sceneName), mode);
			Engine.AddAsync(op);
			return op;
		}

		public static bool UnloadScene(string sceneName)
		{
			string name = Normalize(sceneName);
			if (!Engine.LoadedScenes.Remove(name))
				return false;
			foreach (GameObject root in Engine.SceneRoots(name))
				Engine.DestroyNow(root);
			if (Engine.ActiveSceneName == name)
				Engine.ActiveSceneName = Engine.LoadedScenes.Count > 0 ? Engine.LoadedScenes[0] : "";
			return true;
		}

		public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveSceneName }; }

		public static Scene GetSceneByName(string name) { return new Scene { name = Normalize(name) }; }

		static string Normalize(string sceneName)
		{
			string name = Path.GetFileName(sceneName);
			return name.EndsWith(".unity") || name.EndsWith(".scene") ? Path.GetFileNameWithoutExtension(name) : name;
		}

		static void Load(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject root in Engine.RootObjects)
					if (root.m_Scene != Engine.DontDestroyScene)
						Engine.DestroyNow(root);
				Engine.LoadedScenes.Clear();
				Engine.ActiveSceneName = name;
			}
			if (!Engine.LoadedScenes.Contains(name))
				Engine.LoadedScenes.Add(name);
			if (!s_SceneTable.TryGetValue(name, out string[][] roots))
				roots = new[] { new[] { name, name } };
			List<GameObject> made = new List<GameObject>();
			foreach (string[] root in roots)
			{
				// A root whose serialized values matter is kept as prefab data under Resources/Scenes/<scene>/<root>,
				// or Resources/Scenes/<root> for a root that several scenes carry alike.
				string data = "Scenes/" + name + "/" + root[0];
				if (!Resources.HasFile(data))
					data = "Scenes/" + root[0];
				GameObject go = Resources.HasFile(data) ? (GameObject)Object.Instantiate(Resources.Load(data, typeof(GameObject))) : new GameObject(root[0]);
				go.name = root[0];
				go.m_ActiveSelf = false;
				go.m_Scene = name;
				foreach (string typeName in root.Skip(1))
				{
					System.Type type = Engine.FindType(typeName, typeof(Component));
					if (type != null && go.GetComponent(type) == null)
						go.AddComponent(type);
				}
				Wiring.Wire(go);
				made.Add(go);
			}
			foreach (GameObject go in made)
				go.SetActive(true);
		}
	}
}
