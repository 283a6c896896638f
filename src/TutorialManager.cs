using UnityEngine;

/// <summary>
/// PlayerController stops time at each TutoStop and moves the phase on; a press sets time going
/// again, and after END that press ends the tutorial and returns to the menu.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public enum tutoPhase { THROTTLE, FLIP, END }
    public static tutoPhase tutorialPhase;

    [Header("Managers")]
    public GameController GC;

    void Update()
    {
        if (Time.timeScale == 0 && Input.GetMouseButtonDown(0))
        {
            Time.timeScale = 1;
            if (tutorialPhase == tutoPhase.END)
            {
                GC.SetMenuFromPause();
                SceneManager.mInstance.Open(SceneManager.mSceneNameEnum.MenuPanel);
            }
        }
    }

    /// <summary>
    /// The tutorial button.
    /// </summary>
    public void StartTutorial()
    {
        tutorialPhase = tutoPhase.THROTTLE;
        GameController.gameState = GameController.GameState.TUTORIAL;
        SceneManager.mInstance.Open(SceneManager.mSceneNameEnum.GamePanel);
    }
}
