// Stands in for the Unity engine's legacy Animation. Nothing moves: a clip plays for its length (one second
// for a clip without data) on scaled time, then the next queued clip plays.
using System.Collections.Generic;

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
			m_Run.Playing.time += Time.deltaTime * m_Run.Playing.speed;
			if (m_Run.Playing.time >= 0f && m_Run.Playing.time < m_Run.Playing.m_Clip.length)
				return;
			m_Run.Playing.time = 0f;
			m_Run.Playing = m_Run.Queue.Count > 0 ? this[m_Run.Queue.Dequeue()] : null;
		}
	}
}
