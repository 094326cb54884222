// The start's loader: makes the first scene, runs frames and carries out one typed command at a time.
// Tests boot the game through it as the host does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public class Loader
	{
		// The first scene: a root carrying the class that checks Firebase and then loads "GameInitializer".
		public const string FirstSceneClass = "Assets.OO.Scripts.FirebaseCheck.FirebaseCheckController";
		const float CommandSeconds = 0.2f;

		readonly TextWriter m_Out;

		public Loader(TextWriter output)
		{
			m_Out = output;
		}

		public bool Boot()
		{
			Type first = FindType(FirstSceneClass);
			if (first == null)
			{
				m_Out.WriteLine("The first scene's class " + FirstSceneClass + " is not in the build yet.");
				Engine.Frame();
				return false;
			}
			new GameObject(first.Name).AddComponent(first);
			Engine.Frame();
			return true;
		}

		// The program ends: the game is left as a player leaves it on a phone, so it saves what it keeps.
		public void End()
		{
			Engine.PauseApplication(true);
		}

		// Carries out one command; false when the command is "quit".
		public bool Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return true;
			string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
			try
			{
				switch (words[0])
				{
					case "screen": Screen(); break;
					case "click": Click(rest); break;
					case "call": Call(words.Skip(1).ToArray()); break;
					case "tap": Tap(rest); break;
					case "key": Key(rest); break;
					case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
					case "quit": return false;
					default: m_Out.WriteLine("unknown command: " + words[0]); break;
				}
			}
			catch (Exception e)
			{
				m_Out.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
			}
			return true;
		}

		void Screen()
		{
			foreach (GameObject root in Engine.RootObjects)
				Print(root.transform, 0);
		}

		void Print(Transform t, int depth)
		{
			if (!t.gameObject.activeInHierarchy)
				return;
			Text text = t.GetComponent<Text>();
			Button button = t.GetComponent<Button>();
			Toggle toggle = t.GetComponent<Toggle>();
			if (button != null || toggle != null || text != null && !string.IsNullOrEmpty(text.text))
			{
				string line = new string(' ', depth * 2) + t.name;
				if (button != null)
					line += button.interactable ? " [button]" : " [button, off]";
				if (toggle != null)
					line += toggle.isOn ? " [toggle, on]" : " [toggle, off]";
				if (text != null && !string.IsNullOrEmpty(text.text))
					line += ": " + text.text.Replace("\n", " ");
				m_Out.WriteLine(line);
			}
			foreach (Transform child in t)
				Print(child, depth + 1);
		}

		void Click(string name)
		{
			Button button = Active(name).Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null);
			if (button == null)
				throw new ArgumentException("no active button " + name);
			if (button.interactable)
				button.onClick.Invoke();
			Engine.Run(CommandSeconds);
		}

		void Call(string[] words)
		{
			string[] parts = words[0].Split('.');
			if (parts.Length != 2)
				throw new ArgumentException("call [<object>/]<Component>.<Method> [args]");
			// "<object>/<Component>": the one on that object.
			int slash = parts[0].LastIndexOf('/');
			IEnumerable<GameObject> objects = slash < 0 ? AllActive() : Active(parts[0].Substring(0, slash));
			parts[0] = parts[0].Substring(slash + 1);
			// The one on an object named after its class (a scene's root) comes first.
			MonoBehaviour target = objects.SelectMany(go => go.GetComponents<MonoBehaviour>())
				.Where(c => c != null && c.GetType().Name == parts[0]).OrderBy(c => c.name == parts[0] ? 0 : 1).FirstOrDefault();
			if (target == null)
				throw new ArgumentException("no active " + parts[0]);
			string[] args = words.Skip(1).ToArray();
			MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
			if (method == null)
				throw new ArgumentException("no public " + words[0] + " with " + args.Length + " arguments");
			object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
			method.Invoke(target, values);
			Engine.Run(CommandSeconds);
		}

		void Tap(string name)
		{
			GameObject go = Active(name).FirstOrDefault();
			if (go == null)
				throw new ArgumentException("no active object " + name);
			InputSimulation.PointerDown(go);
			Engine.Frame();
			InputSimulation.PointerUp();
			Engine.Run(CommandSeconds);
		}

		void Key(string name)
		{
			InputSimulation.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
			Engine.Run(CommandSeconds);
		}

		static object Convert(string value, Type type)
		{
			if (type.IsEnum)
				return Enum.Parse(type, value, true);
			if (type == typeof(Vector2))
			{
				string[] xy = value.Split(',');
				return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
			}
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		static IEnumerable<GameObject> AllActive()
		{
			return Engine.RootObjects.SelectMany(root => root.GetComponentsInChildren<Transform>())
				.Select(t => t.gameObject).Where(go => go.activeInHierarchy);
		}

		// Active objects whose name (or path ending) is the given one; "name#n" is the n-th of them (objects of one name,
		// such as orbs made from one prefab).
		static IEnumerable<GameObject> Active(string name)
		{
			int mark = name.LastIndexOf('#');
			if (mark > 0 && int.TryParse(name.Substring(mark + 1), out int n) && n > 0)
				return Active(name.Substring(0, mark)).Skip(n - 1).Take(1);
			return AllActive().Where(go => go.name == name || PathOf(go.transform).EndsWith("/" + name));
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		static Type FindType(string fullName)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null)
				?? Type.GetType(fullName + ", Assembly-CSharp");
		}
	}
}
