/*
 * Central sound player: a singleton MonoBehaviour that holds one AudioSource for each game event
 * plus a music source, and saves the music and effect volumes in PlayerPrefs. Awake publishes the
 * instance and applies the stored music volume. Effect sounds go through PlayAudio, which
 * reapplies the stored effect volume and a pitch before playing, so a change to AudioVolume is
 * heard on the next sound. Main-menu music is picked from MusicClips, either by index or at
 * random.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioSystem : MonoBehaviour {

    public AudioSource music;
    public AudioSource correctTile;
    public AudioSource wrongTile;
    public AudioSource beep;
    public AudioSource click;
    public AudioSource coin;
    public AudioSource masterCombo;
    public AudioSource perfectCombo;
    public AudioSource goodCombo;
    public AudioSource fireCombo;
    public AudioSource comboBreaker;
    public AudioSource timerFinishing;
    public AudioSource unlockAchievement;
    public AudioSource unlockTileSet;
    public AudioSource unlockColorSet;
    public AudioSource correctRound;
    public AudioSource wrongRound;

    public List<AudioClip> MusicClips = new List<AudioClip>();
    public List<AudioClip> GameBoardMusicClips = new List<AudioClip>();

    /// <summary>
    /// Pitch added for each step in PlayTileAudio; n = 3 gives a pitch of 1.0 + 0.08 * 3 = 1.24.
    /// </summary>
    private float TilePitchStep = 0.08f;

    /// <summary>
    /// Set in Awake; CoinSystem and TileSet play sounds through it, so it must be awake before they
    /// do.
    /// </summary>
    public static AudioSystem instance;

	// Use this for initialization
	void Awake () {

        instance = this;

        music.volume = MusicVolume;

	}
	
    public float MusicVolume
    {
        get { return PlayerPrefs.GetFloat("MusicVolume", 0.3f); }
        set { 
            // Values outside 0 to 1 are ignored, and neither the preference nor the source
            // changes.
            if (value >= 0.0f && value <= 1.0f)
            {
                PlayerPrefs.SetFloat("MusicVolume", value);
                this.music.volume = value;
            }
        }
    }

    public float AudioVolume
    {
        get { return PlayerPrefs.GetFloat("AudioVolume", 1.0f); }
        set { 
            if (value >= 0.0f && value <= 1.0f)
            {
                // Only stored here; sources take up the value when PlayAudio next sets their
                // volume.
                PlayerPrefs.SetFloat("AudioVolume", value);
            }
        }
    }

    public void PlayMainMenuMusic(int index)
    {
        music.volume = MusicVolume;
        // index must fall within MusicClips.
        music.clip = MusicClips[index];
        music.Play();
    }
    
    public void PlayMainMenuMusic()
    {
		// Integer Random.Range leaves out the upper bound, so index falls in 0 to Count - 1.
		int index = UnityEngine.Random.Range(0, MusicClips.Count);
        PlayMainMenuMusic(index);
    }

    public void PlayTileAudio(AudioSource source, int n)
    {
        PlayAudio(source, 1.0f + (TilePitchStep * n));
    }

    public void PlayMusic(AudioSource source)
    {
        source.volume = MusicVolume;
        source.Play();
    }

    public void clickButton()
    {
        PlayAudio(click, 1.0f);
    }

    public void PlayAudio(AudioSource source)
    {
        PlayAudio(source, 1.0f);
    }

    public void PlayAudio(AudioSource source, float pitch)
    {
        source.volume = AudioVolume;
        source.pitch = pitch;
        source.Play();
    }

    public void StopMusic()
    {
        music.Stop();
    }

    public void PauseMusic()
    {
        music.Pause();
    }
}
