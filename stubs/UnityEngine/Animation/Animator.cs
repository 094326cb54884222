// Stands in for the Unity engine's Animator. Nothing is animated: parameters are recorded, and each layer is in
// one named state, counted as finished (normalizedTime >= 1) once its length has passed on scaled time.
//
// Controller data (optional), a file under Resources: AnimatorEvents/<controller>.json, where <controller> is the
// name of runtimeAnimatorController, or the Animator's GameObject name when it has none. Scene or prefab data names
// a shared controller as Unity serializes it, "m_Controller": "Controller/<controller>" (a placeholder asset named
// after the path). Without a file every layer stays in state "Idle"; Play still enters the named state.
// {
//   "default": "Idle",                    state each layer starts in (default "Idle")
//   "states": [
//     {
//       "name": "In",                     state name (IsName, Play)
//       "layer": 0,                       default 0
//       "when": "InOut",                  entered when trigger InOut is set or bool InOut turns true;
//                                         "!InOut": when bool InOut turns false; default: the state's own name
//       "length": 0.5,                    seconds (default 1)
//       "next": "Idle",                   state entered once length has passed (default: stay)
//       "events": [ { "time": 0.3, "method": "SetAddAction", "argument": 1 } ],
//                                         time in seconds from entering; the method is sent to the MonoBehaviours
//                                         on the Animator's GameObject, or, when none there has it, on the nearest
//                                         parent that has it (wiring puts Animators on child objects)
//                                         (argument optional: number or string)
//       "active": { "Page/Shop": true },  objects (paths from the Animator's GameObject) the state's clip shows or
//                                         hides (an m_IsActive curve), set on entering
//       "behaviours": [ "StateMachineCallback" ]
//                                         StateMachineBehaviour classes on the state (GetBehaviour finds them):
//                                         OnStateEnter/OnStateMachineEnter on entering, OnStateExit/OnStateMachineExit on leaving
//     }
//   ]
// }
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

	public struct AnimatorStateInfo
	{
		internal string m_Name;

		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }

		public bool IsName(string name) => m_Name == name;
	}

	public sealed class AnimatorControllerParameter
	{
		public string name { get; internal set; }
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public sealed class Animator : Behaviour
	{
		class EventData
		{
			public float Time;
			public string Method;
			public JsonElement? Argument;
		}

		class StateData
		{
			public string Name;
			public int Layer;
			public string When;
			public float Length = 1f;
			public string Next;
			public List<EventData> Events = new List<EventData>();
			public List<StateMachineBehaviour> Behaviours = new List<StateMachineBehaviour>();
			public Dictionary<string, bool> Active = new Dictionary<string, bool>();
		}

		class Layer
		{
			public StateData State;
			public float Time;
		}

		// Runtime state, in one object so that a copy made by Instantiate starts afresh, as in Unity.
		class Runtime
		{
			public readonly Dictionary<int, bool> Bools = new Dictionary<int, bool>();
			public readonly Dictionary<int, float> Floats = new Dictionary<int, float>();
			public readonly HashSet<int> Triggers = new HashSet<int>();
			public readonly List<Layer> Layers = new List<Layer>();
			public List<StateData> States;
			public string Default = "Idle";
			public string LoadedFor;
		}

		static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

		Runtime m_Run = new Runtime();
		[SerializeField]
		RuntimeAnimatorController m_Controller;

		public AnimatorCullingMode cullingMode { get; set; }
		public bool isInitialized => true;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; m_Run = new Runtime(); }
		}

		public AnimatorControllerParameter[] parameters
		{
			get
			{
				Load();
				HashSet<int> ids = new HashSet<int>(m_Run.Bools.Keys);
				ids.UnionWith(m_Run.Floats.Keys);
				ids.UnionWith(m_Run.Triggers);
				foreach (StateData s in m_Run.States)
					ids.Add(StringToHash(s.When.TrimStart('!')));
				List<AnimatorControllerParameter> list = new List<AnimatorControllerParameter>();
				foreach (int id in ids)
					list.Add(new AnimatorControllerParameter { name = s_Names[id] });
				return list.ToArray();
			}
		}

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name)
				h = (h ^ c) * 16777619;
			int id = (int)h;
			lock (s_Names)
				s_Names[id] = name;
			return id;
		}

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

		public void SetTrigger(int id)
		{
			Load();
			StateData s = m_Run.States.Find(x => StringToHash(x.When) == id);
			if (s != null)
				Enter(s);
			else
				m_Run.Triggers.Add(id);
		}

		public void ResetTrigger(string name) { m_Run.Triggers.Remove(StringToHash(name)); }

		public bool GetBool(string name) => m_Run.Bools.TryGetValue(StringToHash(name), out bool v) && v;

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }

		public void SetBool(int id, bool value)
		{
			Load();
			bool was = m_Run.Bools.TryGetValue(id, out bool v) && v;
			m_Run.Bools[id] = value;
			if (was == value)
				return;
			StateData s = m_Run.States.Find(x => StringToHash(x.When) == id && value || x.When.StartsWith("!") && StringToHash(x.When.Substring(1)) == id && !value);
			if (s != null)
				Enter(s);
		}

		public void SetFloat(string name, float value) { m_Run.Floats[StringToHash(name)] = value; }

		public void Play(string stateName) { Play(stateName, 0); }

		public void Play(string stateName, int layer)
		{
			Load();
			StateData s = m_Run.States.Find(x => x.Name == stateName && x.Layer == layer) ?? new StateData { Name = stateName, Layer = layer, When = stateName };
			Enter(s);
		}

		public bool IsInTransition(int layerIndex) => false;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Layer l = GetLayer(layerIndex);
			float length = l.State.Length;
			return new AnimatorStateInfo { m_Name = l.State.Name, length = length, normalizedTime = length > 0f ? l.Time / length : 1f };
		}

		public T GetBehaviour<T>() where T : StateMachineBehaviour
		{
			Load();
			foreach (StateData s in m_Run.States)
				foreach (StateMachineBehaviour b in s.Behaviours)
					if (b is T t)
						return t;
			return null;
		}

		internal override void EngineTick()
		{
			// The base layer plays its state from the start, whether or not anything has asked about it yet.
			GetLayer(0);
			for (int i = 0; i < m_Run.Layers.Count; i++)
			{
				Layer l = m_Run.Layers[i];
				StateData s = l.State;
				float before = l.Time;
				l.Time += Time.deltaTime;
				foreach (EventData e in s.Events)
					if (e.Time > before && e.Time <= l.Time && l.State == s)
						Fire(e);
				if (l.State == s && s.Next != null && l.Time >= s.Length)
				{
					StateData next = m_Run.States.Find(x => x.Name == s.Next && x.Layer == s.Layer) ?? new StateData { Name = s.Next, Layer = s.Layer, When = s.Next };
					Enter(next);
				}
			}
		}

		Layer GetLayer(int index)
		{
			Load();
			while (m_Run.Layers.Count <= index)
			{
				int n = m_Run.Layers.Count;
				StateData s = m_Run.States.Find(x => x.Name == m_Run.Default && x.Layer == n) ?? new StateData { Name = m_Run.Default, Layer = n, When = m_Run.Default };
				m_Run.Layers.Add(new Layer { State = s });
			}
			return m_Run.Layers[index];
		}

		void Enter(StateData s)
		{
			Layer l = GetLayer(s.Layer);
			StateData old = l.State;
			foreach (StateMachineBehaviour b in old.Behaviours)
			{
				b.OnStateExit(this, GetCurrentAnimatorStateInfo(s.Layer), s.Layer);
				b.OnStateMachineExit(this, StringToHash(old.Name));
			}
			l.State = s;
			l.Time = 0f;
			foreach (KeyValuePair<string, bool> a in s.Active)
				transform.Find(a.Key)?.gameObject.SetActive(a.Value);
			foreach (StateMachineBehaviour b in s.Behaviours)
			{
				b.OnStateEnter(this, GetCurrentAnimatorStateInfo(s.Layer), s.Layer);
				b.OnStateMachineEnter(this, StringToHash(s.Name));
			}
			foreach (EventData e in s.Events)
				if (e.Time <= 0f)
					Fire(e);
		}

		void Fire(EventData e)
		{
			object arg = null;
			GameObject receiver = Receiver(gameObject, e.Method);
			if (e.Argument.HasValue)
			{
				JsonElement a = e.Argument.Value;
				Type type = typeof(string);
				foreach (MonoBehaviour mb in receiver.GetComponents<MonoBehaviour>())
				{
					System.Reflection.MethodInfo m = Engine.FindMethod(mb.GetType(), e.Method);
					if (m != null && m.GetParameters().Length == 1)
					{
						type = m.GetParameters()[0].ParameterType;
						break;
					}
				}
				if (a.ValueKind == JsonValueKind.Number && type == typeof(int))
					arg = a.GetInt32();
				else if (a.ValueKind == JsonValueKind.Number && type == typeof(float))
					arg = a.GetSingle();
				else
					arg = a.ValueKind == JsonValueKind.String ? a.GetString() : a.GetRawText();
			}
			Engine.SendMessage(receiver, e.Method, arg);
		}

		// The object an animation event goes to: the animated object, or the nearest parent with a script that has the method.
		internal static GameObject Receiver(GameObject go, string method)
		{
			GameObject receiver = go;
			while (receiver.transform.parent != null && !HasMethod(receiver, method))
				receiver = receiver.transform.parent.gameObject;
			return HasMethod(receiver, method) ? receiver : go;
		}

		static bool HasMethod(GameObject go, string method)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				if (Engine.FindMethod(mb.GetType(), method) != null)
					return true;
			return false;
		}

		// Reads the controller data the first time it is needed (and again after the controller changes).
		void Load()
		{
			string controller = m_Controller != null ? m_Controller.name : gameObject.name.Replace("(Clone)", "");
			if (m_Run.LoadedFor == controller && m_Run.States != null)
				return;
			m_Run.LoadedFor = controller;
			m_Run.States = new List<StateData>();
			m_Run.Default = "Idle";
			m_Run.Layers.Clear();
			TextAsset file = Resources.Load<TextAsset>("AnimatorEvents/" + controller);
			if (file == null)
				return;
			using (JsonDocument doc = JsonDocument.Parse(file.text))
			{
				JsonElement root = doc.RootElement;
				if (root.TryGetProperty("default", out JsonElement d))
					m_Run.Default = d.GetString();
				if (!root.TryGetProperty("states", out JsonElement states))
					return;
				foreach (JsonElement js in states.EnumerateArray())
				{
					StateData s = new StateData { Name = js.GetProperty("name").GetString() };
					s.When = js.TryGetProperty("when", out JsonElement w) ? w.GetString() : s.Name;
					if (js.TryGetProperty("layer", out JsonElement layer))
						s.Layer = layer.GetInt32();
					if (js.TryGetProperty("length", out JsonElement length))
						s.Length = length.GetSingle();
					if (js.TryGetProperty("next", out JsonElement next))
						s.Next = next.GetString();
					if (js.TryGetProperty("events", out JsonElement events))
						foreach (JsonElement je in events.EnumerateArray())
							s.Events.Add(new EventData
							{
								Time = je.GetProperty("time").GetSingle(),
								Method = je.GetProperty("method").GetString(),
								Argument = je.TryGetProperty("argument", out JsonElement arg) ? arg.Clone() : (JsonElement?)null
							});
					if (js.TryGetProperty("active", out JsonElement active))
						foreach (JsonProperty ja in active.EnumerateObject())
							s.Active[ja.Name] = ja.Value.GetBoolean();
					if (js.TryGetProperty("behaviours", out JsonElement behaviours))
						foreach (JsonElement jb in behaviours.EnumerateArray())
						{
							Type t = Engine.FindType(jb.GetString(), typeof(StateMachineBehaviour));
							if (t != null)
								s.Behaviours.Add((StateMachineBehaviour)ScriptableObject.CreateInstance(t));
						}
					m_Run.States.Add(s);
				}
			}
		}
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
	}
}
