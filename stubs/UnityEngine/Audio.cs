// Stands in for the Unity engine: audio and animation components that hold their state and play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object { }

	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!_states.TryGetValue(name, out state)) _states[name] = state = new AnimationState { clip = new AnimationClip { name = name } };
				return state;
			}
		}

		public AnimationClip GetClip(string name) { return this[name].clip; }
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		public int layer { get; set; }
		public float weight { get; set; }
		public float speed { get; set; } = 1f;
		public bool enabled { get; set; }
		public float time { get; set; }
		// Clips hold no frames here: every state is 0 seconds long.
		public float length { get { return 0f; } }
		public float normalizedTime { get { return 0f; } }
	}

	public class AnimationClip : Object
	{
		public WrapMode wrapMode { get; set; }
	}

	public enum WrapMode { Loop }
}
