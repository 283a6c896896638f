/*
 * Backs the settings panel. Each toggle flips a flag, swaps the button sprite, and activates or
 * deactivates the container holding the sound or music objects. Two more buttons open the
 * configured social links.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
    [Header("Sound n Music Containers")]
    public GameObject SoundsContainer;
    public GameObject MusicContainer;
    [Header("Sound & Music Images")]
    public Image SoundImage;
    public Image MusicImage;
    [Header("Sound Sprites")]
    public Sprite SoundOn;
    public Sprite SoundOff;
    [Header("Sound Variables")]
    bool soundOn;
    [Header("Music Sprites")]
    public Sprite MusicOn;
    public Sprite MusicOff;
    [Header("Music Variables")]
    bool musicOn;


    [Header("Facebook n Twitter Links")]
    public string facebookLink;
    public string twitterLink;

    void Start()
    {
        // Both flags start true whatever the scene's containers and sprites show, so the first
        // press of each toggle always turns it off.
        soundOn = true;
        musicOn = true;
    }

    void Update()
    {

    }

    public void ChangeSoundState()
    {
        soundOn = !soundOn;
        if (soundOn)
        {
            SoundImage.sprite = SoundOn;
            SoundsContainer.SetActive(true);
        }
        else
        {
            SoundImage.sprite = SoundOff;
            // Deactivating the container deactivates every object under it, which stops the audio
            // sources it holds.
            SoundsContainer.SetActive(false);
        }
    }
    public void ChangeMusicState()
    {
        musicOn = !musicOn;
        if (musicOn)
        {
            MusicImage.sprite = MusicOn;
            MusicContainer.SetActive(true);
        }
        else
        {
            MusicImage.sprite = MusicOff;
            MusicContainer.SetActive(false);
        }
    }


    public void OpenFacebookURL()
    {
        Application.OpenURL(facebookLink);
    }
    public void OpenTwitterURL()
    {
        Application.OpenURL(twitterLink);
    }

}
