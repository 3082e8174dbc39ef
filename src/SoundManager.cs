/*
 * Holds the game's audio sources and two on/off settings, sound and music. Both settings are
 * stored in PlayerPrefs and mirrored in the static isSound and isMusic. CheckSound applies the
 * stored settings to the background track bgSound1, and each toggle writes a new value and then
 * calls it. Most one-shot play methods read the stored sound flag on each call, not the static
 * field; PlaySound checks both and skips a null source.
 */
using UnityEngine;
public class SoundManager : MonoBehaviour
{
    public const string IS_SOUND = "isSound";
    const string IS_MUSIC = "isMusic";
    public static bool isSound, isMusic;

    public static SoundManager Instance;

    public AudioSource buttonSound, scoreCollect, giveStar, wheelStopRotation, explodeSound, bgSound1,
        smash, notEnoughCurrency, bonusPoint, keyCollect, wheelRotation, wheelFinishRotation, charFail, charUnlock;

    public AudioSource wheelRotationHook, slowdown, lifeCollect, heartbeat, highScore, glassBreak, timeOver;

    public Sprite soundOnSprite, soundOffSprite;

    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

	void Start ()
	{
        // Sound defaults to on when the key was never written.
        if (!PlayerPrefs.HasKey(IS_SOUND))
			PlayerPrefs.SetInt(IS_SOUND, 1);

		CheckSound();
	}

	public void CheckSound()
	{
		// The stored values decide, and isSound and isMusic are rewritten to match them; a missing
		// music key counts as on.
		isMusic = PlayerPrefs.GetInt(IS_MUSIC, 1) == 1;
		// Sound off pauses bgSound1 whatever the music setting is. Sound on hands the track to
		// PlayBGSound, which applies isMusic.
		if (PlayerPrefs.GetInt(IS_SOUND) == 1)
		{
			isSound = true;
            PlayBGSound();
        }
		else
		{
			isSound = false;
            // Unity's bool conversion treats an unassigned or destroyed source as false.
            if (bgSound1)
                bgSound1.Pause();
        }
	}



    /// <summary>
    /// Plays wheelRotationHook, the same source StopFallSound stops.
    /// </summary>
    public void PlayBlastSound()
    {
        if (PlayerPrefs.GetInt(IS_SOUND) == 1)
        {
            wheelRotationHook.Play();
        }
    }


    public void StopFallSound()
    {

        wheelRotationHook.Stop();
      
    }
   
    public void PlayBGSound()
    {
        // AudioSource.Play restarts a playing clip, so the check keeps music running without a
        // jump back to the start. With music off it is paused instead.
        if (bgSound1 && !bgSound1.isPlaying && isMusic)
            bgSound1.Play();
        else if (bgSound1 && !isMusic)
            bgSound1.Pause();
    }

    public void ToggleSound(System.Action<bool> isSoundOn)
    {
        // The new state is stored before CheckSound so the music follows it, then reported through
        // isSoundOn, which must be non-null.
        if (isSound)
        {
            isSound = false;
            PlayerPrefs.SetInt(IS_SOUND, 0);
            CheckSound();
            isSoundOn(false);
        }
        else
        {
            isSound = true;
            PlayerPrefs.SetInt(IS_SOUND, 1);
            CheckSound();
            isSoundOn(true);
        }
    }

    public void PlayButtonSound()
    {
        if (PlayerPrefs.GetInt(IS_SOUND) == 1)
        {
            buttonSound.Play();
        }
    }

    public void PlayScoreSound()
    {
        if (PlayerPrefs.GetInt(IS_SOUND) == 1)
        {
            Instance.scoreCollect.Play();
        }
    }

    public void PlayFillSound()
    {
        if (PlayerPrefs.GetInt(IS_SOUND) == 1)
        {
            Instance.keyCollect.Play();
        }
    }

    public void PlaySmashSound()
    {
        if (PlayerPrefs.GetInt(IS_SOUND) == 1)
        {
            Instance.smash.Play();
        }
    }

    public void PlayExplodeSound()
    {
        if (PlayerPrefs.GetInt(IS_SOUND) == 1)
        {
            Instance.explodeSound.Play();
        }
    }

    /// <summary>
    /// Plays wheelFinishRotation; PlayDoorOpenSound plays wheelRotation and PlayShootSound plays
    /// wheelStopRotation.
    /// </summary>
    public void PlayDoorCloseSound()
    {
        if (PlayerPrefs.GetInt(IS_SOUND) == 1)
        {
            Instance.wheelFinishRotation.Play();
        }
    }

    public void PlayDoorOpenSound()
    {
        if (PlayerPrefs.GetInt(IS_SOUND) == 1)
        {
            Instance.wheelRotation.Play();
        }
    }

    

    public void PlayShootSound()
    {
        if (PlayerPrefs.GetInt(IS_SOUND) == 1)
        {
            wheelStopRotation.Play();
        }

    }

    /// <summary>
    /// The new state is returned.
    /// </summary>
    public bool ToggleSound()
    {
        if (isSound)
        {
          
            isSound = false;
            PlayerPrefs.SetInt(IS_SOUND, 0);
            CheckSound();
            return isSound;
        }
        else
        {
            
            
            isSound = true;
            PlayerPrefs.SetInt(IS_SOUND, 1);

            CheckSound();
            return isSound;
        }
    }

    /// <summary>
    /// The method flips isMusic, stores 1 or 0 under IS_MUSIC and returns the new state.
    /// </summary>
    public bool ToggleMusic()
    {
        // With sound off, CheckSound keeps bgSound1 paused, so turning music on is silent until
        // sound is turned on.
        if (isMusic)
        {
            isMusic = false;
            PlayerPrefs.SetInt(IS_MUSIC, 0);
            CheckSound();
            return isMusic;
        }
        else
        {
            isMusic = true;
            PlayerPrefs.SetInt(IS_MUSIC, 1);

            CheckSound();
            return isMusic;
        }
    }



    /// <summary>
    /// Plays only when the static isSound and the stored flag are both on and audio is not null.
    /// The other play methods here skip the null check.
    /// </summary>
    public void PlaySound(AudioSource audio)
    {
        if (isSound && PlayerPrefs.GetInt(IS_SOUND) == 1 && audio)
        {
            audio.Play();
        }
    }
}
