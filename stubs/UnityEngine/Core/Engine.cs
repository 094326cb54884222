// Stands in for the Unity engine: this is the stand-in's frame loop that the host drives, not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		internal const string DontDestroyScene = "DontDestroyOnLoad";

		static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_DelayedDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> s_AsyncOperations = new List<AsyncOperation>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		internal static readonly List<string> LoadedScenes = new List<string>();
		internal static string ActiveSceneName = "";

		// Exceptions the game threw inside engine callbacks (logged and swallowed, as Unity does).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static bool QuitRequested { get; internal set; }

		// Every live root GameObject, in all scenes including DontDestroyOnLoad.
		public static GameObject[] RootObjects { get { return s_Roots.ToArray(); } }

		// Unity's main thread runs under its own SynchronizationContext: work posted to it runs in the next frame.
		sealed class MainThreadContext : SynchronizationContext
		{
			public readonly List<Action> Posted = new List<Action>();

			public override void Post(SendOrPostCallback callback, object state)
			{
				lock (Posted)
					Posted.Add(() => callback(state));
			}
		}

		static readonly MainThreadContext s_MainThreadContext = new MainThreadContext();

		class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Due;
			public float Repeat;
		}

		// Runs one frame of virtual time.
		public static void Frame()
		{
			SynchronizationContext.SetSynchronizationContext(s_MainThreadContext);
			Time.Advance();
			List<Behaviour> behaviours = new List<Behaviour>();
			foreach (GameObject go in AllGameObjects())
				foreach (Component c in go.m_Components)
					if (c is Behaviour b)
						behaviours.Add(b);

			foreach (Behaviour b in behaviours)
				if (b is MonoBehaviour mb && !mb.m_Started && mb.isActiveAndEnabled && !mb.m_Destroyed)
				{
					mb.m_Started = true;
					CallMagic(mb, "Start");
				}
			// FixedUpdate runs exactly once per frame in this stub, while Unity runs it on its own
			// fixed timestep, zero or more times per frame.
			ForStarted(behaviours, "FixedUpdate");
			foreach (GameObject go in AllGameObjects())
				foreach (Component c in go.m_Components.ToArray())
					if (c is Rigidbody body)
						Guard(body.Fall);
			ForStarted(behaviours, "Update");
			Action[] posted;
			lock (s_MainThreadContext.Posted)
			{
				posted = s_MainThreadContext.Posted.ToArray();
				s_MainThreadContext.Posted.Clear();
			}
			foreach (Action action in posted)
				Guard(action);

			float now = Time.time;
			foreach (InvokeEntry e in s_Invokes.ToArray())
				while (s_Invokes.Contains(e) && e.Due <= now)
				{
					if (e.Repeat > 0f)
						e.Due += e.Repeat;
					else
						s_Invokes.Remove(e);
					if (!Object.IsAlive(e.Owner))
					{
						s_Invokes.Remove(e);
						break;
					}
					Call(e.Owner, FindMethod(e.Owner.GetType(), e.Method), null);
				}

			ResumeCoroutines(false);
			foreach (Behaviour b in behaviours)
				if (!(b is MonoBehaviour) && !b.m_Destroyed && b.isActiveAndEnabled)
					Guard(b.EngineTick);
			ForStarted(behaviours, "LateUpdate");
			ResumeCoroutines(true);

			foreach (KeyValuePair<Object, float> d in s_DelayedDestroy.ToArray())
				if (d.Value <= Time.time)
				{
					s_DelayedDestroy.Remove(d);
					s_PendingDestroy.Add(d.Key);
				}
			while (s_PendingDestroy.Count > 0)
			{
				Object o = s_PendingDestroy[0];
				s_PendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}

			foreach (AsyncOperation op in s_AsyncOperations.ToArray())
			{
				if (!op.allowSceneActivation)
				{
					op.m_Progress = 0.9f;
					continue;
				}
				s_AsyncOperations.Remove(op);
				Guard(op.Complete);
				ResumeWaiting(op);
			}

			InputSimulation.EndFrame();
		}

		// Runs frames for that much virtual (unscaled) time.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / Time.FrameStep - 0.001);
			for (int i = 0; i < frames; i++)
				Frame();
		}

		// Destroys everything and resets time, so a test can boot again in the same process.
		public static void Reset()
		{
			// OnDestroy may make a singleton anew; destroy those too, so none outlives the reset.
			for (int pass = 0; pass < 3 && s_Roots.Count > 0; pass++)
				foreach (GameObject go in RootObjects)
					DestroyNow(go);
			Resources.Reset();
			s_Roots.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_PendingDestroy.Clear();
			s_DelayedDestroy.Clear();
			s_AsyncOperations.Clear();
			lock (s_MainThreadContext.Posted)
				s_MainThreadContext.Posted.Clear();
			LoadedScenes.Clear();
			ActiveSceneName = "";
			Exceptions.Clear();
			QuitRequested = false;
			Time.Reset();
			Application.Reset();
		}

		// Sends OnApplicationPause to every live MonoBehaviour, as Unity does when the player leaves the game or comes back.
		public static void PauseApplication(bool paused)
		{
			foreach (GameObject go in AllGameObjects())
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
					if (!mb.m_Destroyed && mb.isActiveAndEnabled)
						SendTo(mb, "OnApplicationPause", paused);
		}

		static void ForStarted(List<Behaviour> behaviours, string method)
		{
			foreach (Behaviour b in behaviours)
				if (b is MonoBehaviour mb && mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled)
					CallMagic(mb, method);
		}

		internal static void AddRoot(GameObject go)
		{
			if (!s_Roots.Contains(go))
				s_Roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }

		internal static List<GameObject> AllGameObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in s_Roots.ToArray())
				Collect(root, list);
			return list;
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.m_Children.ToArray())
				Collect(child.gameObject, list);
		}

		internal static IEnumerable<GameObject> SceneRoots(string scene)
		{
			return s_Roots.Where(go => go.m_Scene == scene).ToArray();
		}

		internal static void AddAsync(AsyncOperation op) { s_AsyncOperations.Add(op); }

		// ---- life cycle ----

		internal static void AwakeAndEnable(Behaviour b)
		{
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				CallMagic(b, "Awake");
			}
			if (b.m_Enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.gameObject.isLive)
			{
				b.m_OnEnableCalled = true;
				CallMagic(b, "OnEnable");
			}
		}

		internal static void Disable(Behaviour b)
		{
			if (b.m_OnEnableCalled)
			{
				b.m_OnEnableCalled = false;
				CallMagic(b, "OnDisable");
			}
		}

		// Called when go's activeInHierarchy has just changed; walks the part of its subtree that changed with it.
		internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is Behaviour b && !b.m_Destroyed)
				{
					if (nowActive)
					{
						if (go.isLive)
							AwakeAndEnable(b);
					}
					else
					{
						Disable(b);
						if (b is MonoBehaviour mb)
							StopCoroutines(mb, x => true);
					}
				}
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.gameObject.m_ActiveSelf)
					HierarchyActiveChanged(child.gameObject, nowActive);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (delay > 0f)
				s_DelayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			else if (!s_PendingDestroy.Contains(obj))
				s_PendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj))
				return;
			if (obj is GameObject go)
			{
				if (go.isLive)
					HierarchyActiveChanged(go, false);
				DestroyTree(go);
				Transform parent = go.transform.m_Parent;
				if (parent != null)
					parent.m_Children.Remove(go.transform);
				go.transform.m_Parent = null;
				s_Roots.Remove(go);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.m_Components.Remove(c);
			}
			else
				obj.m_Destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components.ToArray())
				DestroyComponent(c);
			foreach (Transform child in go.transform.m_Children.ToArray())
				DestroyTree(child.gameObject);
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed)
				return;
			if (c is Behaviour b)
			{
				Disable(b);
				if (b.m_Awoken)
					CallMagic(b, "OnDestroy");
			}
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, x => true);
				CancelInvoke(mb, null);
			}
			c.m_Destroyed = true;
		}

		// ---- reflection ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			if (!s_Methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name);
				s_Methods[key] = m;
			}
			return m;
		}

		// Calls a message method (Awake, Update, OnDestroy, ...) if the object's class has one with no parameters.
		internal static void CallMagic(object target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m != null && m.GetParameters().Length == 0)
				Call(target, m, null);
		}

		// Sends a message to every MonoBehaviour on the object that has a method of that name.
		internal static void SendMessage(GameObject go, string methodName, object arg)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb)
					SendTo(mb, methodName, arg);
		}

		// Calls the behaviour's method of that name, with the argument if it takes one.
		static void SendTo(MonoBehaviour mb, string methodName, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), methodName);
			if (m != null)
				Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
		}

		static void Call(object target, MethodInfo m, object[] args)
		{
			if (m == null)
				return;
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator routine && target is MonoBehaviour mb)
					StartCoroutine(mb, routine, null);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// A game class by its short name (any namespace), or its full name where two share one, from every loaded assembly.
		internal static Type FindType(string name, Type baseType)
		{
			string key = baseType.Name + ":" + name;
			if (!s_Types.TryGetValue(key, out Type found))
			{
				try
				{
					Assembly.Load("Assembly-CSharp");
				}
				catch (Exception)
				{
				}
				found = AppDomain.CurrentDomain.GetAssemblies()
					.Where(a => a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
					.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
					.Where(t => (t.Name == name || t.FullName == name) && !t.IsAbstract && !t.IsGenericTypeDefinition && baseType.IsAssignableFrom(t))
					.OrderBy(t => t.Assembly == typeof(Object).Assembly)
					.FirstOrDefault();
				s_Types[key] = found;
			}
			return found;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.isLive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, methodName);
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (c.m_Owner == (object)owner && match(c))
					Finish(c);
		}

		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			s_Coroutines.Remove(c);
			ResumeWaiting(c);
		}

		// As in Unity, a coroutine waiting on another coroutine or an async operation resumes as soon as that is done.
		static void ResumeWaiting(object done)
		{
			foreach (Coroutine w in s_Coroutines.ToArray())
				if (!w.m_Done && w.m_WaitFor == done)
					Step(w);
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (!c.m_Done && c.m_EndOfFrame == endOfFrame && c.m_Ready())
					Step(c);
		}

		static void Step(Coroutine c)
		{
			while (!c.m_Done)
			{
				IEnumerator top = c.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					Finish(c);
					return;
				}
				if (c.m_Done)
					return;
				if (!more)
				{
					c.m_Stack.Pop();
					if (c.m_Stack.Count == 0)
						Finish(c);
					continue;
				}
				object y = top.Current;
				int frame = Time.frameCount;
				c.m_EndOfFrame = false;
				c.m_WaitFor = y;
				if (y is IEnumerator nested)
				{
					c.m_Stack.Push(nested);
					continue;
				}
				if (y is WaitForSeconds w)
				{
					float until = Time.time + w.m_Seconds;
					c.m_Ready = () => Time.frameCount > frame && Time.time >= until;
				}
				else if (y is WaitForEndOfFrame)
				{
					c.m_EndOfFrame = true;
					c.m_Ready = () => true;
				}
				else if (y is Coroutine other)
					c.m_Ready = () => other.m_Done;
				else if (y is AsyncOperation op)
					c.m_Ready = () => op.isDone;
				else
					c.m_Ready = () => Time.frameCount > frame;
				return;
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.time + time, Repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(e => e.Owner == (object)owner && (method == null || e.Method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_Invokes.Any(e => e.Owner == (object)owner && (method == null || e.Method == method));
		}
	}
}
