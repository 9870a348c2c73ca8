/*
 * Keeps named clips and a fixed set of AudioSources, and plays each effect by swapping the clip on
 * a chosen source and restarting it, so two effects routed to one source cut each other off. Music
 * start picks a random track and snaps the mixer to a full snapshot. After a short tween-based
 * delay, it fades over eight seconds to the music or menu snapshot. Muting records each source's
 * volume once and zeroes it, unmuting restores those recorded values, and both report status to
 * TG_AudioDebugger.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Audio;

public class TG_SoundManager : MonoBehaviour 
{
	public static TG_SoundManager instance;

    public List<AudioClip> breakGlassSounds;
    public List<AudioClip> punchSounds;
    public List<AudioClip> dieSounds;
    public List<AudioClip> hitObstacleSounds;
    public List<AudioClip> jumpSounds;
    public List<AudioClip> jumpDoubleSounds;
    public AudioClip scoreCalcSound;
    public AudioClip textSound;
    public AudioClip clickSound;
    public List<AudioClip> coinSounds;
	public AudioClip motorSound;
    public AudioClip powerUpSound;
    public List<AudioClip> landingSounds;
	
	public List<AudioClip> musics;
	public List<AudioClip> menuMusics;
	
    public AudioClip laserSound;

    public AudioClip missileSound;

    public AudioClip droneShootSound;

    public AudioClip horseBoingSound;

    public AudioClip ufoUpSound;
    public AudioClip ufoFlySound;
    public AudioClip ufoFlyDown;

    public AudioClip flyUpSound;
    public AudioClip flyBlastSound;
    public AudioClip flyAwaySound;

    public AudioClip luckySpinSound;

    public AudioClip getLetterSound;
    public AudioClip letterCompletedSound;

    public AudioClip buildSound;

    public AudioSource sfxUISound;

    public AudioSource sfxMotorSound;

    public AudioSource sfxEnemySound;

    public AudioSource sfxDieSound;

    public AudioSource sfxCoinSound;

    public AudioSource sfxHitObstacle;

    public AudioSource sfxPunchSound;

    public AudioSource sfxJumpSound;

    public AudioSource sfxBreakGlassSound;

    public AudioSource sfxLetterSound;

    public AudioSource sfxMultifunction;

    public AudioSource musicSource;

    public AudioSource menuMusicSource;
	
	public AudioMixer audioMixer;

    public AudioMixerSnapshot musicSnapShot;
    public AudioMixerSnapshot menuMusicSnapShot;
    public AudioMixerSnapshot fullSnapShot;

    public bool isSoundOn = true;

    /// <summary>
    /// -1 marks a volume not yet recorded; MuteAll fills these from the sources on its first call.
    /// </summary>
    private float sfxUISourceVolume = -1;

    private float sfxMotorSourceVolume = -1;

    private float sfxEnemySourceVolume = -1;

    private float sfxDieSourceVolume = -1;

    private float sfxCoinSourceVolume = -1;

    private float sfxHitSourceVolume = -1;

    private float sfxPunchSourceVolume = -1;

    private float sfxJumpSourceVolume = -1;

    private float sfxBreakGlassSourceVolume = -1;

    private float sfxLetterSourceVolume = -1;

    private float sfxMultifunctionSourceVolume = -1;

    private float musicSourceVolume = -1;
    private float menuMusicSourceVolume = -1;
	
	void Awake()
	{
		// An earlier instance has its component destroyed and the static reference points to this
		// one, so the newest manager wins.
		if(instance != null)
		{
			Destroy(instance);
		}
		
		instance = this;
	}

    public void PlayMusic()
    {
        PlayRandomSound(musics, musicSource);

        fullSnapShot.TransitionTo(0.1f);

        // The 0.3-second scale tween to 1 acts as a delay. When it completes, the mixer begins an
        // 8-second transition to the music snapshot, after the 0.1-second jump to the full
        // snapshot.
        transform.DOScale(1, 0.3f).OnComplete(TransitionToMusicSnapShot);
    }

    private void TransitionToMusicSnapShot()
    {
        musicSnapShot.TransitionTo(8);
    }

    public void PlayMenuMusic()
    {
        PlayRandomSound(menuMusics, menuMusicSource);

        fullSnapShot.TransitionTo(0.1f);

        // Same timing as PlayMusic, ending on the menu music snapshot instead.
        transform.DOScale(1, 0.3f).OnComplete(TransitionToMenuMusicSnapShot);
    }

    private void TransitionToMenuMusicSnapShot()
    {
        menuMusicSnapShot.TransitionTo(8);
    }

    public void PlaySound(AudioClip audio, AudioSource source)
    {
        // Assigning a new clip and calling Play restarts the source, stopping whatever that source
        // was playing.
        source.clip = audio;
        source.Play();
    }

    public void MuteAll()
    {
        // Volumes are recorded only while the sentinel is still -1, so muting twice does not
        // overwrite the saved levels with zeros. Only the UI source's value is checked, which
        // works because all thirteen are recorded together.
        if(sfxUISourceVolume < 0)
        {
            sfxUISourceVolume = sfxUISound.volume;

            sfxMotorSourceVolume = sfxMotorSound.volume;

            sfxEnemySourceVolume = sfxEnemySound.volume;

            sfxDieSourceVolume = sfxDieSound.volume;

            sfxCoinSourceVolume = sfxCoinSound.volume;

            sfxHitSourceVolume = sfxHitObstacle.volume;

            sfxPunchSourceVolume = sfxPunchSound.volume;

            sfxJumpSourceVolume = sfxJumpSound.volume;

            sfxBreakGlassSourceVolume = sfxBreakGlassSound.volume;

            sfxLetterSourceVolume = sfxLetterSound.volume;

            sfxMultifunctionSourceVolume = sfxMultifunction.volume;

            musicSourceVolume = musicSource.volume;
            menuMusicSourceVolume = menuMusicSource.volume;
        }

        sfxUISound.volume = 0;

        sfxMotorSound.volume = 0;

        sfxEnemySound.volume = 0;

        sfxDieSound.volume = 0;

        sfxCoinSound.volume = 0;

        sfxHitObstacle.volume = 0;

        sfxPunchSound.volume = 0;

        sfxJumpSound.volume = 0;

        sfxBreakGlassSound.volume = 0;

        sfxLetterSound.volume = 0;

        sfxMultifunction.volume = 0;

        musicSource.volume = 0;
        menuMusicSource.volume = 0;

        isSoundOn = false;

        TG_AudioDebugger.instance.DebugAudioStatus();
    }

    public void EnableAll()
    {
        // Restores the levels recorded by the first MuteAll. These are never re-read, so any
        // volume changes made to the sources while sound is on are replaced by the recorded values
        // after a later mute and unmute.
        sfxUISound.volume = sfxUISourceVolume;

        sfxMotorSound.volume = sfxMotorSourceVolume;

        sfxEnemySound.volume = sfxEnemySourceVolume;

        sfxDieSound.volume = sfxDieSourceVolume;

        sfxCoinSound.volume = sfxCoinSourceVolume;

        sfxHitObstacle.volume = sfxHitSourceVolume;

        sfxPunchSound.volume = sfxPunchSourceVolume;

        sfxJumpSound.volume = sfxJumpSourceVolume;

        sfxBreakGlassSound.volume = sfxBreakGlassSourceVolume;

        sfxLetterSound.volume = sfxLetterSourceVolume;

        sfxMultifunction.volume = sfxMultifunctionSourceVolume;

        musicSource.volume = musicSourceVolume;
        menuMusicSource.volume = menuMusicSourceVolume;

        Debug.Log(sfxUISound.volume);

        Debug.Log(musicSource.volume);

        isSoundOn = true;

        TG_AudioDebugger.instance.DebugAudioStatus();
    }

    public void PlayRandomSound(List<AudioClip> list, AudioSource source)
    {
        // The int overload of Random.Range excludes the upper bound, so a list of three clips
        // yields index 0, 1 or 2; an empty list makes the index lookup throw.
        int randomNum = Random.Range(0, list.Count);

        AudioClip clip = list[randomNum];

        source.clip = clip;

        source.Play();
    }

    public void PlayMissileSound()
    {
        PlaySound(missileSound, sfxEnemySound);
    }

    public void PlayLaserSound()
    {
        PlaySound(laserSound, sfxEnemySound);
    }

    public void PlayMotorSound()
    {
        PlaySound(motorSound, sfxMotorSound);
        // loop is set after Play and is left true, so any later clip on sfxMotorSound, including
        // the fly-away clip, repeats until StopMotorSound.
        sfxMotorSound.loop = true;
    }

    public void StopMotorSound()
    {
        sfxMotorSound.Stop();
    }

    public void PlayPowerUpSound()
    {
        PlaySound(powerUpSound, sfxUISound);
    }

    public void PlayCoinSound()
    {
        PlayRandomSound(coinSounds, sfxCoinSound);
    }

    public void PlayBreakGlassSound()
    {
        PlayRandomSound(breakGlassSounds, sfxBreakGlassSound);
    }

    public void PlayPunchSound()
    {
        PlayRandomSound(punchSounds, sfxPunchSound);
    }

    public void PlayDieSound()
    {
        PlayRandomSound(dieSounds, sfxDieSound);
    }

    public void PlayHitObstacleSound()
    {
        PlayRandomSound(hitObstacleSounds, sfxHitObstacle);
    }

    public void PlayLandingSound()
    {
        // Landing, jump and double-jump share sfxJumpSound, so each one cuts off the previous.
        PlayRandomSound(landingSounds, sfxJumpSound);
    }

    public void PlayJumpSound()
    {
        PlayRandomSound(jumpSounds, sfxJumpSound);
    }

    public void PlayJumpDoubleSound()
    {
        PlayRandomSound(jumpDoubleSounds, sfxJumpSound);
    }

    public void PlayClickSound()
    {
        PlaySound(clickSound, sfxUISound);
    }

    public void PlayBuildSound()
    {
        PlaySound(buildSound, sfxUISound);
    }

    public void PlayScoreCalcSound()
    {
        PlaySound(scoreCalcSound, sfxUISound);
    }

    public void PlayTextSound()
    {
        PlaySound(textSound, sfxUISound);
    }

    public void PlayDroneShootSound()
    {
        // The shared multifunction source keeps its loop flag between calls, so each one-shot sets
        // it false first, while the UFO fly and lucky spin sounds set it true.
        sfxMultifunction.loop = false;
        PlaySound(droneShootSound, sfxMultifunction);
    }

    public void PlayHorseBoingSound()
    {
        sfxMultifunction.loop = false;
        PlaySound(horseBoingSound, sfxMultifunction);
    }

    public void PlayUFOUpSound()
    {
        sfxMultifunction.loop = false;
        PlaySound(ufoUpSound, sfxMultifunction);
    }

    public void PlayUFOFlySound()
    {
        // This clip repeats until stopMultiFunctionSound stops it or another multifunction call
        // replaces it.
        sfxMultifunction.loop = true;
        PlaySound(ufoFlySound, sfxMultifunction);
    }

    public void PlayUFODownSound()
    {
        // Played on sfxBreakGlassSound rather than the multifunction source, so a looping UFO fly
        // sound there keeps playing.
        PlaySound(ufoFlyDown, sfxBreakGlassSound);
    }

    public void PlayFlyUpSound()
    {
        sfxMultifunction.loop = false;
        PlaySound(flyUpSound, sfxMultifunction);
    }

    public void PlayFlyBlastSound()
    {
        sfxMultifunction.loop = false;
        PlaySound(flyBlastSound, sfxMultifunction);
    }

    public void PlayFlyAwaySound()
    {
        PlaySound(flyAwaySound, sfxMotorSound);
    }

    public void PlayLuckySpinSound()
    {
        sfxMultifunction.loop = true;
        // Loops like the UFO fly sound, until stopMultiFunctionSound clears loop and stops the
        // source.
        PlaySound(luckySpinSound, sfxMultifunction);
    }

    public void PlayGetLetterSound()
    {
        sfxMultifunction.loop = false;
        PlaySound(getLetterSound, sfxLetterSound);
    }

    public void PlayCompletedLetterSound()
    {
        sfxMultifunction.loop = false;
        PlaySound(letterCompletedSound, sfxUISound);
    }

    public void stopMultiFunctionSound()
    {
        // Stops whatever the multifunction source plays, including the looping UFO fly and lucky
        // spin clips.
        sfxMultifunction.loop = false;
        sfxMultifunction.Stop();
    }
}
