/*
 * Drives the pause screen's sound and music toggles and its exit button, keeping each on/off
 * button pair in step with the stored preference or with the state SoundManager returns.
 */
using UnityEngine;

public class PauseButtons : MonoBehaviour 
{
    public GameObject soundOnButton, soundOffButton;
    public GameObject musicOnButton, musicOffButton;

    private void Start()
    {
        // Both settings default to on; a missing key is written as 1 so later reads see the same
        // default, and any nonzero stored value counts as on.
        bool isSound = true, isMusic = true;
        if (PlayerPrefs.HasKey("isSound"))
        {
            isSound = PlayerPrefs.GetInt("isSound") == 0 ? false : true;
        }
        else
        {
            PlayerPrefs.SetInt("isSound", 1);
        }

        if (PlayerPrefs.HasKey("isMusic"))
        {
            isMusic = PlayerPrefs.GetInt("isMusic") == 0 ? false : true;
        }
        else
        {
            PlayerPrefs.SetInt("isMusic", 1);
        }
        soundOnButton.gameObject.SetActive(isSound);
        soundOffButton.gameObject.SetActive(!isSound);
        musicOnButton.gameObject.SetActive(isMusic);
        musicOffButton.gameObject.SetActive(!isMusic);
    }

    public void ExitPressed()
    {
        Notification.Notify.ClosePopUp();
        // Manager.DoPause sets timeScale to 0, so exit puts it back to 1 along with clearing the
        // pause and tutorial flags.
        Time.timeScale = 1;
        AdService.IS_IN_REVIVAL = false;
        GlobalData.isInTutorial = false;
        GlobalData.isInPause = false;
        Manager.gameStarted = false;
        // Lowers the background music by 0.02 per call, 25 calls about 0.01 s apart, 0.5 volume in
        // all.
        LeanTween.delayedCall(0.01f, () =>
        {
            SoundManager.Instance.bgSound1.volume -= 0.02f;
        }).setRepeat(25);
        Navigation.Instance.LoadLevel("GamePlay");

    }
    public void DoResume()
    {
        Manager.Instance.DoResume();
    }

    public void SoundOn()
    {

    }

    public void SoundOff()
    {

    }

    public void ToggleAudio()
    {
        // SoundManager flips the setting and returns the new state; the click plays only when it
        // ends up on.
        bool isSound = SoundManager.Instance.ToggleSound();
        soundOnButton.gameObject.SetActive(isSound);
        soundOffButton.gameObject.SetActive(!isSound);
        if(isSound)
        {
            PlaySound();
        }
    }

    public void ToggleMusic()
    {
        bool isMusic = SoundManager.Instance.ToggleMusic();
        musicOnButton.gameObject.SetActive(isMusic);
        musicOffButton.gameObject.SetActive(!isMusic);
        if (isMusic)
        {
            PlaySound();
        }
    }

    public void PlaySound()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.buttonSound);
    }
}
