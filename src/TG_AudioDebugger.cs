using UnityEngine;

/// <summary>
/// Logs the volume of each of the sound manager's audio sources, after it mutes or enables them.
/// </summary>
public class TG_AudioDebugger : MonoBehaviour
{
	public static TG_AudioDebugger instance;

	void Awake()
	{
		if (instance != null)
		{
			Destroy(instance);
		}
		instance = this;
	}

	public void DebugAudioStatus()
	{
		TG_SoundManager sound = TG_SoundManager.instance;
		AudioSource[] sources = {
			sound.sfxUISound, sound.sfxMotorSound, sound.sfxEnemySound, sound.sfxDieSound, sound.sfxCoinSound,
			sound.sfxHitObstacle, sound.sfxPunchSound, sound.sfxJumpSound, sound.sfxBreakGlassSound,
			sound.sfxLetterSound, sound.sfxMultifunction, sound.musicSource, sound.menuMusicSource
		};
		foreach (AudioSource source in sources)
		{
			Debug.Log("audio " + source.name + " volume : " + source.volume);
		}
	}
}
