using UnityEngine;

/// <summary>
/// Opened after a game over until a commit exists.
/// </summary>
public class CommitPanel : MonoBehaviour
{
    public static bool HasCommit;

    /// <summary>
    /// The panel's button.
    /// </summary>
    public void Commit()
    {
        HasCommit = true;
        SceneManager.mInstance.Open(SceneManager.mSceneNameEnum.MenuPanel);
    }
}
