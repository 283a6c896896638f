/*
 * Holds the game's AudioSources and plays each one on request. Only the throttle clip has a stop
 * that fades out over repeated calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundsManager : MonoBehaviour
{
    [Header("Audio Sources")]
    public AudioSource Gem;
    public AudioSource Throttle;
    public AudioSource Brake;
    public AudioSource Explode;
    public AudioSource Button;
    [Space(30)]
    public AudioSource Unlock;
    public AudioSource Flip;
    public AudioSource BackToMenu;

    void Start()
    {

    }

    void Update()
    {

    }

    #region Sound Plays

    public void PlayGemSound()
    {
        Gem.Play();
    }

    public void PlayThrottleSound()
    {
        Throttle.Play();
    }

    /// <summary>
    /// Each call moves the volume 10% of the way to 0. From 1 it takes 44 calls to drop below 0.01
    /// (0.9^44 ≈ 0.0097), and the 45th call stops the clip.
    /// </summary>
    public void StopThrottleSound()
    {
        if (Throttle.volume > 0.01f)
        {
            Throttle.volume = Mathf.Lerp(Throttle.volume, 0, 0.1f);
        }
        else
        {
            Throttle.Stop();
        }
    }

    public void PlayBrakeSound()
    {
        Brake.Play();
    }

    public void PlayExplodeSound()
    {
        Explode.Play();
    }

    public void PlayButtonSound()
    {
        Button.Play();
    }

    public void PlayUnlockedSound()
    {
        Unlock.Play();
    }

    public void PlayFlipSound()
    {
        Flip.Play();
    }

    public void PlayBackToMenuSound()
    {
        BackToMenu.Play();
    }


    #endregion
}
