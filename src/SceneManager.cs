/*
 * Open activates the panel at the enum value's index and deactivates all the others; Awake stores
 * the instance in mInstance so other scripts can call Open.
 */
using UnityEngine;

/// <summary>
/// Shows one panel and hides the others.
/// </summary>
public class SceneManager : MonoBehaviour
{
    public enum mSceneNameEnum { CommitPanel, MenuPanel, GamePanel }
    public static SceneManager mInstance;

    [Header("Panels, in the order of mSceneNameEnum")]
    public GameObject[] Panels;

    void Awake()
    {
        mInstance = this;
    }

    public void Open(mSceneNameEnum name)
    {
        for (int i = 0; i < Panels.Length; i++)
        {
            Panels[i].SetActive(i == (int)name);
        }
    }
}
