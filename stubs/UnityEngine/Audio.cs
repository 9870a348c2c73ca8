// Stand-in for Unity's audio: sources keep their clip, loop, volume and playing state and play nothing;
// a mixer remembers the snapshot last transitioned to.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		public AudioMixerSnapshot currentSnapshot { get; internal set; }
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer;

		public void TransitionTo(float timeToReach)
		{
			if (audioMixer != null) audioMixer.currentSnapshot = this;
		}
	}
}
