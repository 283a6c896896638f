/*
 * Loads the saved stats through PlayerPrefsManager into static fields and derives unlock
 * percentages from how many children the shop's bike and theme containers hold. It shows them as
 * texts and fill bars. PlayerController.Die raises the shared static values and calls SaveStats,
 * which writes all seven and reloads them so the panel shows the new values.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsManager : MonoBehaviour
{
    [Header("Managers")]
    public PlayerPrefsManager PPM;

    [Header("Gems Text")]
    public Text T_Gems_Stats;

    [Header("Stats Texts")]
    public Text T_unlockedBikes;
    public Text T_unlockedThemes;
    public Text T_racesPlayed;
    public Text T_totalScore;
    public Text T_averageScore;
    public Text T_totalGems;
    public Text T_totalFlips;
    [Header("Stats Values")]
    public static int unlockedBikes;
    public static int unlockedThemes;
    float bikesPercentage;
    float themesPercentage;
    public static int racesPlayed;
    public static int totalScore;
    public static int averageScore;
    public static int totalGems;
    public static int totalFlips;

    [Header("Shop Bikes & Themes Transforms")]
    public Transform BikesTransform;
    public Transform ThemesTransform;

    [Header("Bikes & Themes Fill Images")]
    public Image BikeFill;
    public Image ThemeFill;

    void Start()
    {
        LoadStatsValues();
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Loads all the stats values
    /// </summary>
    public void LoadStatsValues()
    {
        unlockedBikes = PPM.LoadUnlockedBikes();
        unlockedThemes = PPM.LoadUnlockedThemes();
        racesPlayed = PPM.LoadRacesPlayed();
        totalScore = PPM.LoadTotalScore();
        averageScore = PPM.LoadAverageScore();
        totalGems = PPM.LoadTotalGems();
        totalFlips = PPM.LoadTotalFlips();

        // Float division keeps the fraction: 2 of 8 bikes gives 0.25, shown as 25.0% and a
        // quarter-filled bar. A container with no children gives Infinity or NaN rather than an
        // error.
        float bike_max_count = BikesTransform.childCount;
        float bk_count_f = unlockedBikes;
        bikesPercentage = bk_count_f /bike_max_count;


        float theme_max_count = ThemesTransform.childCount;
        // Themes count one more than the saved number, so 2 unlocked out of 5 children shows (2 +
        // 1) / 5 = 60.0%.
        float t_count = unlockedThemes + 1;
        themesPercentage = t_count/theme_max_count;
        SetTexts();
        SetFillAmount();
    }
    /// <summary>
    /// Loads values into their corresponing texts
    /// </summary>
    public void SetTexts()
    {
        T_unlockedBikes.text = (bikesPercentage*100).ToString("0.0")+"%";
        T_unlockedThemes.text = (themesPercentage * 100).ToString("0.0")+"%";
        T_racesPlayed.text = $"{racesPlayed}";
        T_totalScore.text = $"{totalScore}";
        T_averageScore.text = $"{averageScore}";
        T_totalGems.text = $"{totalGems}";
        T_totalFlips.text = $"{totalFlips}";


        // The gem figure comes from GameController, not from the stats loaded above.
        T_Gems_Stats.text = $"{GameController.GEMS}";
    }

    public void SetFillAmount()
    {
        BikeFill.fillAmount = bikesPercentage;
        ThemeFill.fillAmount = themesPercentage;
    }

    public void SaveStats()
    {
        PPM.SaveUnlockedBikes(unlockedBikes);
        PPM.SaveUnlockedThemes(unlockedThemes);
        PPM.SaveRacesPlayed(racesPlayed);
        PPM.SaveTotalScore(totalScore);
        PPM.SaveAverageScore(averageScore);
        PPM.SaveTotalFlips(totalFlips);
        PPM.SaveTotalGems(totalGems);

        // Reloading after saving refreshes the percentages, texts and fill bars from what was just
        // stored.
        LoadStatsValues();
    }
}
