/*
 * Writes the score, best score and gem count from GameController's static values into the menu,
 * game and shop texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour
{
    [Header("MENU PANEL TEXTS")]
    public Text T_Score_Menu;
    public Text T_Best_Menu;
    public Text T_Gems_Menu;
    [Header("GAME PANEL TEXTS")]
    public Text T_Score_Game;
    public Text T_Gems_Game;
    [Header("SHOP PANEL TEXTS")]
    public Text T_Gems_Shop;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Game texts refresh every frame, but only in the GAME state. Menu and shop texts change
        // only when UpdateMenuTexts or UpdateShopTexts is called.
        if(GameController.gameState == GameController.GameState.GAME)
        {
            T_Score_Game.text = $"{GameController.SCORE}";
            T_Gems_Game.text = $"{GameController.GEMS}";

        }
    }

    public void UpdateMenuTexts()
    {
        T_Score_Menu.text = $"{GameController.SCORE}";
        T_Best_Menu.text = $"{GameController.bestScore}";
        T_Gems_Menu.text = $"{GameController.GEMS}";
    }

    public void UpdateShopTexts()
    {
        T_Gems_Shop.text = $"{GameController.GEMS}";
    }
}
