using UnityEngine;

/// <summary>
/// Holds the game state, the run's score and the gems. The score is the distance the bike has gone
/// forward since the run began, in whole units.
/// </summary>
public class GameController : MonoBehaviour
{
    public enum GameState { MENU, GAME, DEAD, TUTORIAL }
    public static GameState gameState;
    public static int SCORE;
    public static int GEMS;
    public static int bestScore;

    [Header("Managers")]
    public PlayerPrefsManager PPM;
    public TextManager TM;
    private Transform Player;
    private Vector3 startPosition;
    private float runStartX;

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player").transform;
        startPosition = Player.position;
        gameState = GameState.MENU;
        SCORE = 0;
        bestScore = PPM.LoadBestScore();
        GEMS = PPM.LoadGems();
        TM.UpdateMenuTexts();
    }

    void Update()
    {
        if (gameState == GameState.GAME)
        {
            SCORE = (int)(Player.position.x - runStartX);
        }
    }

    /// <summary>
    /// The play button.
    /// </summary>
    public void Play()
    {
        SCORE = 0;
        runStartX = Player.position.x;
        gameState = GameState.GAME;
        SceneManager.mInstance.Open(SceneManager.mSceneNameEnum.GamePanel);
    }

    /// <summary>
    /// Keeps and saves a new best score, puts the bike back at its start, upright, and shows the menu
    /// texts.
    /// </summary>
    public void SetMenuFromPause()
    {
        if (SCORE > bestScore)
        {
            bestScore = SCORE;
            PPM.SaveBestScore(bestScore);
        }
        Player.position = startPosition;
        Player.localEulerAngles = Vector3.zero;
        gameState = GameState.MENU;
        TM.UpdateMenuTexts();
    }
}
