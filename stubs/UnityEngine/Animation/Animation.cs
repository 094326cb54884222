// Stands in for the Unity engine's legacy Animation. Nothing moves: a clip plays for its length (one second
// for a clip without data) on scaled time, then the next queued clip plays.
//
// Clip data (optional), a file under Resources: AnimatorEvents/<GameObject name>.json
// { "clips": [ { "name": "SetCover",        clip name ("" for the default clip)
//                "length": 0.4,             seconds (default 1)
//                "localEulerAngles": [0, 0, 0],   the object's local rotation once the clip has played (optional)
//                "events": [ { "time": 0.4, "method": "UpdateOrbState" } ] } ] }
//                                           sent as the Animator's events are (the object, else the nearest parent with it)
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
	public enum QueueMode { CompleteOthers = 0 }

	public sealed class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public sealed class AnimationState
	{
		internal AnimationClip m_Clip;

		public float speed { get; set; } = 1f;
		public float time { get; set; }
	}

	public sealed class Animation : Behaviour
	{
		// Runtime state, in one object so that a copy made by Instantiate starts afresh, as in Unity.
		class Runtime
		{
			public readonly Dictionary<string, AnimationState> States = new Dictionary<string, AnimationState>();
			public readonly Queue<string> Queue = new Queue<string>();
			public AnimationState Playing;
			public Dictionary<string, ClipData> Clips;
		}

		class ClipData
		{
			public float Length = 1f;
			public Vector3? Pose;
			public readonly List<(float time, string method)> Events = new List<(float, string)>();
		}

		Runtime m_Run = new Runtime();

		public AnimationClip clip { get; set; } = new AnimationClip();

		public bool isPlaying => m_Run.Playing != null;

		public AnimationState this[string name]
		{
			get
			{
				if (!m_Run.States.TryGetValue(name, out AnimationState s))
				{
					s = new AnimationState { m_Clip = clip != null && clip.name == name ? clip : new AnimationClip { name = name } };
					if (Data().TryGetValue(name ?? "", out ClipData d))
						s.m_Clip.length = d.Length;
					m_Run.States[name] = s;
				}
				return s;
			}
		}

		public bool Play() => Play(clip != null ? clip.name : "");

		// Plays from the state's time (0 unless set), stopping the others and the queue.
		public bool Play(string animation)
		{
			m_Run.Queue.Clear();
			m_Run.Playing = this[animation];
			return true;
		}

		public AnimationState PlayQueued(string animation) => PlayQueued(animation, QueueMode.CompleteOthers);

		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			if (m_Run.Playing == null)
				Play(animation);
			else
				m_Run.Queue.Enqueue(animation);
			return this[animation];
		}

		internal override void EngineTick()
		{
			if (m_Run.Playing == null)
				return;
			AnimationState playing = m_Run.Playing;
			float before = playing.time;
			playing.time += Time.deltaTime * playing.speed;
			if (Data().TryGetValue(playing.m_Clip.name ?? "", out ClipData d))
			{
				if (playing.time >= playing.m_Clip.length && d.Pose.HasValue)
					transform.localEulerAngles = d.Pose.Value;
				foreach ((float time, string method) e in d.Events)
					if (e.time > before && e.time <= System.Math.Min(playing.time, playing.m_Clip.length))
						Engine.SendMessage(Animator.Receiver(gameObject, e.method), e.method, null);
			}
			if (m_Run.Playing != playing || playing.time >= 0f && playing.time < playing.m_Clip.length)
				return;
			m_Run.Playing.time = 0f;
			m_Run.Playing = m_Run.Queue.Count > 0 ? this[m_Run.Queue.Dequeue()] : null;
		}

		// Reads the clip data the first time it is needed.
		Dictionary<string, ClipData> Data()
		{
			if (m_Run.Clips != null)
				return m_Run.Clips;
			m_Run.Clips = new Dictionary<string, ClipData>();
			TextAsset file = Resources.Load<TextAsset>("AnimatorEvents/" + gameObject.name.Replace("(Clone)", ""));
			if (file == null)
				return m_Run.Clips;
			using (JsonDocument doc = JsonDocument.Parse(file.text))
			{
				if (!doc.RootElement.TryGetProperty("clips", out JsonElement clips))
					return m_Run.Clips;
				foreach (JsonElement jc in clips.EnumerateArray())
				{
					ClipData d = new ClipData();
					if (jc.TryGetProperty("length", out JsonElement length))
						d.Length = length.GetSingle();
					if (jc.TryGetProperty("localEulerAngles", out JsonElement p))
						d.Pose = new Vector3(p[0].GetSingle(), p[1].GetSingle(), p[2].GetSingle());
					if (jc.TryGetProperty("events", out JsonElement events))
						foreach (JsonElement je in events.EnumerateArray())
							d.Events.Add((je.GetProperty("time").GetSingle(), je.GetProperty("method").GetString()));
					m_Run.Clips[jc.GetProperty("name").GetString()] = d;
				}
			}
			return m_Run.Clips;
		}
	}
}
