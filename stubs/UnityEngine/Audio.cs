// Stand-in for Unity's audio: sources keep their clip, loop, volume and playing state and play nothing;
// a mixer's snapshots change nothing that is heard.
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
	public class AudioMixer : Object { }

	public class AudioMixerSnapshot : Object
	{
		public void TransitionTo(float timeToReach) { }
	}
}
