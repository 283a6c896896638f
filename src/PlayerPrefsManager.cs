/*
 * Wraps Unity's PlayerPrefs so stats, best score, gems and per-item purchase flags are stored as
 * integers under fixed key strings. Each Save method writes one value and the matching Load reads
 * it back, returning 0 for a key never written. Purchase flags use a base key with the item index
 * appended. Static copies of three keys let code without an instance write the same entries.
 */
using UnityEngine;

public class PlayerPrefsManager : MonoBehaviour
{
    [Header("Strings for Player Prefs")]
    #region nestedStrings
    [Header("Stats")]
    string unlockedBikes = "UNLOCKEDBIKES";
    string unlockedThemes = "UNLOCKEDTHEMES";
    string racesPlayed = "RACES";
    string totalScore = "TSCORE";
    string averageScore = "ASCORE";
    string totalGems = "TGEMS";
    string totalFlips = "TFLIPS";
    [Header("General")]
    string bestScore = "BESTSCORE";
    string gems = "GEMS";
    [Header("Bikes & Themes")]
    string bikePurchased = "BIKEPURCHASED";
    string themePurchased = "THEMEPURCHASED";

    /// <summary>
    /// These must match bikePurchased, themePurchased and gems exactly, or the static and instance
    /// methods would use different entries.
    /// </summary>
    static string StaticString_bikePurchased = "BIKEPURCHASED";
    static string StaticString_themePurchased = "THEMEPURCHASED";
    static string StaticString_gems = "GEMS";

    #endregion

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    #region Stats
    //Unlocked bikes
    public void SaveUnlockedBikes(int unlockedBikesAmount)
    {
        PlayerPrefs.SetInt(unlockedBikes, unlockedBikesAmount);
    }
    public int LoadUnlockedBikes()
    {
        return PlayerPrefs.GetInt(unlockedBikes);
    }
    //Unlocked themes
    public void SaveUnlockedThemes(int unlockedThemesAmount)
    {
        PlayerPrefs.SetInt(unlockedThemes, unlockedThemesAmount);
    }
    public int LoadUnlockedThemes()
    {
        return PlayerPrefs.GetInt(unlockedThemes);
    }
    //Races played
    public void SaveRacesPlayed(int rp)
    {
        PlayerPrefs.SetInt(racesPlayed, rp);
    }
    public int LoadRacesPlayed()
    {
        return PlayerPrefs.GetInt(racesPlayed);
    }
    //Total score
    public void SaveTotalScore(int ts)
    {
        PlayerPrefs.SetInt(totalScore, ts);
    }
    public int LoadTotalScore()
    {
        return PlayerPrefs.GetInt(totalScore);
    }
    //Average score
    public void SaveAverageScore(int avs)
    {
        PlayerPrefs.SetInt(averageScore, avs);
    }
    public int LoadAverageScore()
    {
        return PlayerPrefs.GetInt(averageScore);
    }
    //Total gems
    public void SaveTotalGems(int tg)
    {
        PlayerPrefs.SetInt(totalGems, tg);
    }
    public int LoadTotalGems()
    {
        return PlayerPrefs.GetInt(totalGems);
    }
    //Total flips
    public void SaveTotalFlips(int tf)
    {
        PlayerPrefs.SetInt(totalFlips, tf);
    }
    public int LoadTotalFlips()
    {
        return PlayerPrefs.GetInt(totalFlips);
    }
    #endregion

    #region General
    //Best score
    public void SaveBestScore(int bs)
    {
        PlayerPrefs.SetInt(bestScore, bs);
    }
    public int LoadBestScore()
    {
        return PlayerPrefs.GetInt(bestScore);
    }
    //Gems
    public void SaveGems(int g)
    {
        PlayerPrefs.SetInt(gems, g);
    }

    public static void StaticMethod_SaveGems(int g)
    {
        PlayerPrefs.SetInt(StaticString_gems, g);
    }

    public int LoadGems()
    {
        return PlayerPrefs.GetInt(gems);
    }
    #endregion

    #region Bikes & Themes
    public void SaveBikePurchased(int bikeIndex)
    {

        // Index 3 writes 1 under "BIKEPURCHASED3". These methods write only 1, so a load returns 1
        // for bought and 0 otherwise, and no flag is ever cleared here.
        PlayerPrefs.SetInt(bikePurchased + bikeIndex, 1);
        Debug.Log("Bike purchased Saved : " + PlayerPrefs.GetInt(bikePurchased+bikeIndex));
    }


    public static void StaticMethod_SaveBikePurchased(int bikeIndex)
    {
        PlayerPrefs.SetInt(StaticString_bikePurchased + bikeIndex, 1);
    }

    public int LoadBikePurchased(int bikeIndex)
    {

        return PlayerPrefs.GetInt(bikePurchased + bikeIndex);

    }

    public void SaveThemePurchased(int themeIndex)
    {

        PlayerPrefs.SetInt(themePurchased + themeIndex, 1);
    }

    public static void StaticMethod_SaveThemePurchased(int themeIndex)
    {

        PlayerPrefs.SetInt(StaticString_themePurchased + themeIndex, 1);
    }

    public int LoadThemePurchased(int themeIndex)
    {
        // Themes follow the same scheme: index 2 reads "THEMEPURCHASED2", and an unbought index
        // returns 0.
        return PlayerPrefs.GetInt(themePurchased + themeIndex);

    }
    #endregion
}
