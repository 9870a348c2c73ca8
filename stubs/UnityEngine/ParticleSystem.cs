// Stand-in for Unity's ParticleSystem: it shows nothing and keeps whether it is playing (until stopped).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { Set(transform, true, withChildren); }
		public void Stop() { Set(transform, false, true); }

		static void Set(Transform t, bool playing, bool withChildren)
		{
			ParticleSystem ps = t.GetComponent<ParticleSystem>();
			if (ps != null) ps.isPlaying = playing;
			if (withChildren)
				for (int i = 0; i < t.childCount; i++) Set(t.GetChild(i), playing, true);
		}
	}
}
