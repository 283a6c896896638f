using UnityEngine;

/// <summary>
/// A gem the bike collects by passing it. It leaves play when collected, so it counts once.
/// </summary>
public class GemBehavior : MonoBehaviour
{
    [Header("Particles")]
    public ParticleSystem GemParticles;
    private SoundsManager SNM;

    void Start()
    {
        SNM = GameObject.FindGameObjectWithTag("SoundsManager").GetComponent<SoundsManager>();
    }

    public void ActivateParticles()
    {
        GemParticles.Play();
        SNM.PlayGemSound();
        GameController.GEMS++;
        PlayerPrefsManager.StaticMethod_SaveGems(GameController.GEMS);
        gameObject.SetActive(false);
    }
}
