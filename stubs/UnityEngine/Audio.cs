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
		public AnimationClip clip { get; internal set; }
		public string name { get { return clip.name; } }
		public int layer { get; set; }
		public float weight { get; set; }
		public float speed { get; set; } = 1f;
		public bool enabled { get; set; }
		public float time { get; set; }
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length == 0 ? 0 : time / length; } set { time = value * length; } }
	}

	public class AnimationClip : Object
	{
		public WrapMode wrapMode { get; set; }
		public float length { get; set; }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
}
