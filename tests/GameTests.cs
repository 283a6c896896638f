/*
 * Drives the game only through Scene commands and checks the screen line, labels, saved
 * PlayerPrefs and component fields. Start builds a fresh scene and plays commands in order. Turn
 * fakes the bike's rotation by setting its angle between released frames, because the engine here
 * simulates no physics. Label and Find search inactive objects too, so hidden panels can be
 * checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        // PlayerPrefs and HasCommit are static and outlive a scene, so each test starts with no
        // saved values and no commit.
        PlayerPrefs.DeleteAll();
        CommitPanel.HasCommit = false;
    }

    static Scene Start(params string[] commands)
    {
        Scene scene = new Scene();
        foreach (string command in commands)
        {
            scene.Run(command);
        }
        return scene;
    }

    // One released frame at each z angle, as the bike turns; returns the last screen.
    static string Turn(Scene scene, params float[] angles)
    {
        string screen = null;
        foreach (float z in angles)
        {
            scene.Bike.transform.localEulerAngles = new Vector3(0, 0, z);
            screen = scene.Run("release");
        }
        return screen;
    }

    /// <summary>
    /// This returns the first match in creation order, active or not.
    /// </summary>
    static T Find<T>() => Object.FindObjectsOfType<T>(true).First();

    static string Label(string name) => Object.FindObjectsOfType<Text>(true).First(t => t.gameObject.name == name).text;

    [Fact]
    public void Start_ShowsTheBestScoreAndGemsSaved()
    {
        // The values are saved before the Scene is built, because GameController.Start reads them
        // during the constructor's first frame.
        PlayerPrefs.SetInt("BESTSCORE", 42);
        PlayerPrefs.SetInt("GEMS", 7);
        string screen = new Scene().Screen();
        Assert.Equal("42", Label("T_Best_Menu"));
        Assert.Equal("7", Label("T_Gems_Menu"));
        Assert.StartsWith("MENU", screen);
        Assert.Contains("| MenuPanel |", screen);
    }

    [Fact]
    public void ThrottleOnTheGround_RampsTheMotorsAndScoresTheDistance()
    {
        Scene s = Start("click GameController Play", "land", "press 10");
        WheelJoint2D[] joints = s.Bike.transform.GetComponents<WheelJoint2D>();
        Assert.All(joints, j => Assert.True(j.useMotor));
        // The motor is expected at 0.43 × 600 = 258 after ten held frames on the ground, and at
        // 600 after 24.
        Assert.Equal(0.43 * 600, joints[2].motor.motorSpeed, 1);
        Assert.True(Find<SoundsManager>().Throttle.isPlaying);
        Assert.Equal(12, Find<PlayerController>().FrontWheelRigidbody2D.gravityScale);
        s.Run("press 14");
        Assert.Equal(600, joints[0].motor.motorSpeed);
        s.Run("press 60");
        Assert.True(GameController.SCORE >= 5);
        // Play was clicked with the bike at x 0, so the score is the bike's x cut to a whole
        // number.
        Assert.Equal((int)s.Bike.transform.position.x, GameController.SCORE);
    }

    [Fact]
    public void OneWheelDown_DrivesWithoutTheThrottleSound()
    {
        Scene s = Start("click GameController Play");
        // Grounding only the front wheel makes groundedWheels 1, which is enough for Frame to
        // drive the bike.
        Find<PlayerController>().F_Wheel.SendMessage("OnCollisionEnter2D", new Collision2D());
        s.Run("press 30");
        Assert.True(s.Bike.transform.position.x > 0);
        Assert.False(Find<SoundsManager>().Throttle.isPlaying);
    }

    [Fact]
    public void Release_BrakesAndFadesTheThrottleSoundOut()
    {
        Scene s = Start("click GameController Play", "land", "press 30", "release");
        WheelJoint2D joint = s.Bike.GetComponent<WheelJoint2D>();
        AudioSource throttle = Find<SoundsManager>().Throttle;
        Assert.False(joint.useMotor);
        Assert.Equal(0, joint.motor.motorSpeed);
        Assert.Equal(0.9, throttle.volume, 3);
        s.Run("release 43");
        // 44 released frames in all leave the fading throttle playing; the 45th stops it.
        Assert.True(throttle.isPlaying);
        s.Run("release");
        Assert.False(throttle.isPlaying);
        s.Run("press");
        // One press after braking starts the ramp again from zero: 0.043 × 600 = 25.8.
        Assert.Equal(0.043 * 600, joint.motor.motorSpeed, 1);
    }

    [Fact]
    public void HoldInTheAir_TurnsTheBikeAfterAQuarterSecond()
    {
        // 15 frames are a quarter of a second; the bike is not expected to turn yet.
        Scene s = Start("click GameController Play", "air", "press 15");
        Transform bike = s.Bike.transform;
        Assert.Equal(0, bike.localEulerAngles.z);
        Assert.Equal(3, Find<PlayerController>().FrontWheelRigidbody2D.gravityScale);
        s.Run("press 3");
        float turned = bike.localEulerAngles.z;
        Assert.True(turned > 0);
        s.Run("press");
        // Once turning, each held frame adds 12 degrees, the flipTorque set in Scene.
        Assert.Equal(turned + 12, bike.localEulerAngles.z, 3);
    }

    [Fact]
    public void FullTurn_CountsAFlipWithItsSoundAndBumpsTheCounter()
    {
        Scene s = Start("click GameController Play", "release");
        Transform bike = s.Bike.transform;
        // Going 60, 120, 60, 0 turns back the way it came, so no flip is counted.
        Assert.Contains("flips 0", Turn(s, 60, 120, 60, 0));
        s.Run("air");
        // Held frames are played one by one, up to 90, until the counter changes.
        for (int i = 0; i < 90 && Label("T_FlipText") == "0"; i++)
        {
            s.Run("press");
        }
        Text counter = Find<PlayerController>().T_FlipText;
        Assert.Equal(("1", 0f), (counter.text, bike.localEulerAngles.z));
        Assert.True(Find<SoundsManager>().Flip.isPlaying);
        Assert.Equal(110, counter.fontSize);
        s.Run("release 9");
        // The counter text grows to 200 nine frames after the flip and is back at 100 twenty
        // frames later.
        Assert.Equal(200, counter.fontSize);
        s.Run("release 20");
        Assert.Equal(100, counter.fontSize);
    }

    [Fact]
    public void CrashInARun_SavesTheStatsThenShowsTheCommitPanelAndTheMenu()
    {
        PlayerPrefs.SetInt("RACES", 2);
        PlayerPrefs.SetInt("TSCORE", 200);
        Scene s = Start("click GameController Play", "gem", "release");
        Transform bike = s.Bike.transform;
        // Moving the bike 50 ahead makes the run's score 50 on the next Update.
        bike.position += Vector3.right * 50;
        // Zeroing the background shows that the crash sets one of the listed colours.
        Find<SpriteRenderer>().color = new Color32();
        Turn(s, 120, 240, 0, 120, 240);
        s.Run("crash");
        // RACES goes from 2 to 3 and TSCORE from 200 to 250. ASCORE is 83, which is 250 / 3 in
        // whole numbers. The one gem and the single wrap from 240 back to 0 give TGEMS 1 and
        // TFLIPS 1.
        Assert.Equal(new[] { 3, 250, 83, 1, 1 }, new[] { "RACES", "TSCORE", "ASCORE", "TGEMS", "TFLIPS" }.Select(PlayerPrefs.GetInt));
        Assert.True(Find<ParticleSystemManager>().DieParticleSystems[0].isPlaying);
        Assert.Equal(GameController.GameState.DEAD, GameController.gameState);
        s.Run("wait 2.4");
        Assert.Equal(GameController.GameState.DEAD, GameController.gameState);
        // Still dead after 144 frames; 12 more frames bring the menu back.
        string screen = s.Run("wait 0.2");
        Assert.StartsWith("MENU score 50", screen);
        // With no commit yet, the commit panel is shown after game over.
        Assert.Contains("flips 0 (100) | CommitPanel |", screen);
        Assert.Equal(50, PlayerPrefs.GetInt("BESTSCORE"));
        Assert.Equal((0f, 0f), (bike.position.x, bike.localEulerAngles.z));
        Color32 c = Find<SpriteRenderer>().color;
        Assert.Contains((c.r, c.g, c.b), new[] { (0, 23, 255), (255, 0, 0), (251, 0, 255), (0, 255, 213), (101, 255, 0) });
        Assert.Contains("| MenuPanel |", s.Run("click CommitPanel Commit"));
        Assert.True(CommitPanel.HasCommit);
        s.Run("click GameController Play");
        // A new run starts its flip count at 0, and turning to 300 without wrapping counts none.
        Assert.Contains("flips 0", Turn(s, 0, 120, 240, 300));
    }

    [Fact]
    public void GameOverWithACommit_OpensTheMenuAndKeepsAHigherBest()
    {
        PlayerPrefs.SetInt("BESTSCORE", 100);
        CommitPanel.HasCommit = true;
        Scene s = Start("click GameController Play", "crash", "crash", "wait 3");
        // Two crashes in one run count as one race, and a score of 0 leaves the saved best of 100
        // as it was.
        Assert.Equal(1, PlayerPrefs.GetInt("RACES"));
        Assert.Equal(100, PlayerPrefs.GetInt("BESTSCORE"));
        Assert.Contains("| MenuPanel |", s.Screen());
    }

    [Fact]
    public void EnemyEndsTheRun_ACrashInTheTutorialRightsTheBike()
    {
        Start("click GameController Play", "enemy");
        Assert.Equal(GameController.GameState.DEAD, GameController.gameState);
        // A second Scene is built, so the tutorial starts on a fresh scene.
        Scene s = Start("click TutorialManager StartTutorial");
        s.Bike.transform.localEulerAngles = new Vector3(0, 0, 90);
        s.Run("crash");
        Assert.Equal(GameController.GameState.TUTORIAL, GameController.gameState);
        // The tutorial crash sets the bike upright and at a height of 1, and play goes on.
        Assert.Equal((0f, 1f), (s.Bike.transform.localEulerAngles.z, s.Bike.transform.position.y));
    }

    [Fact]
    public void Tutorial_StopsTimeAtEachStopAndAPressGoesOn()
    {
        Scene s = Start("click TutorialManager StartTutorial", "land", "press 10", "release");
        // The first stop moves the phase to FLIP and stops time, and that TutoStop is no longer
        // found as active.
        Assert.Contains("tutorial FLIP time 0", s.Run("stop"));
        Assert.Null(GameObject.Find("TutoStop1"));
        // The press is a new button-down, so TutorialManager sets time running again.
        Assert.Contains("tutorial FLIP time 1", s.Run("press"));
        Assert.Contains("tutorial END time 0", s.Run("stop"));
        // Releasing first lets the next press count as a new down.
        s.Run("release");
        Assert.StartsWith("MENU", s.Run("press"));
        Assert.Contains("| MenuPanel | tutorial END time 1", s.Screen());
    }

    [Fact]
    public void Gem_CountsOnceWithItsSound()
    {
        Scene s = Start("gem");
        Assert.Equal(1, PlayerPrefs.GetInt("GEMS"));
        Assert.True(Find<SoundsManager>().Gem.isPlaying);
        s.Run("gem");
        s.Run("gem");
        // Each gem goes inactive when collected, so a fourth command finds no gem and GEMS stays
        // at 3.
        Assert.Equal("no Gem left", s.Run("gem"));
        Assert.Equal(3, GameController.GEMS);
    }

    [Fact]
    public void BoostPad_PushesEveryFrameOrOnceWhenItCanDisable()
    {
        Scene s = Start("boost 3");
        Assert.Equal(15, s.Bike.transform.position.x, 3);
        Find<PushPowerUp>().canDisable = true;
        s.Run("boost 3");
        // With canDisable set, the pad pushes once instead of three times, adding 5 to reach 20.
        Assert.Equal(20, s.Bike.transform.position.x, 3);
    }

    [Fact]
    public void Settings_SwitchSoundAndMusicAndOpenTheLinks()
    {
        Scene s = Start("click SettingsController ChangeSoundState", "click SettingsController ChangeMusicState", "gem");
        SettingsController settings = Find<SettingsController>();
        Assert.Equal((false, false), (settings.SoundsContainer.activeSelf, settings.MusicContainer.activeSelf));
        Assert.Equal((settings.SoundOff, settings.MusicOff), (settings.SoundImage.sprite, settings.MusicImage.sprite));
        // Sounds and Music are both off, so the gem sound and the song are not listed.
        Assert.Contains("playing  |", s.Screen());
        s.Run("click SettingsController ChangeSoundState");
        Assert.True(settings.SoundsContainer.activeSelf);
        Assert.Same(settings.SoundOn, settings.SoundImage.sprite);
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter printed = new System.IO.StringWriter();
        // OpenURL prints to the console here, so the console output is captured and restored
        // afterwards.
        System.Console.SetOut(printed);
        s.Run("click SettingsController OpenFacebookURL");
        s.Run("click SettingsController OpenTwitterURL");
        System.Console.SetOut(console);
        Assert.Equal($"OpenURL {settings.facebookLink}\nOpenURL {settings.twitterLink}\n", printed.ToString());
    }

    [Fact]
    public void Stats_ShowTheShareOfBikesAndThemesUnlocked()
    {
        Scene s = new Scene();
        // The values are set after the scene is built, because the button reads them only when
        // clicked.
        PlayerPrefs.SetInt("UNLOCKEDBIKES", 3);
        PlayerPrefs.SetInt("UNLOCKEDTHEMES", 2);
        s.Run("click StatsManager LoadStatsValues");
        Assert.Equal(("37.5%", "50.0%"), (Label("T_unlockedBikes"), Label("T_unlockedThemes")));
        StatsManager stats = Find<StatsManager>();
        Assert.Equal((0.375f, 0.5f), (stats.BikeFill.fillAmount, stats.ThemeFill.fillAmount));
    }

    [Fact]
    public void Labels_TheGameOnesRefreshOnlyDuringAGame()
    {
        Scene s = new Scene();
        GameController.GEMS = 5;
        s.Run("release");
        // GEMS is set after Start loaded 0. The game label stays unset while in the menu, then
        // reads 5 during the game, while the menu label keeps the 0 shown at Start.
        Assert.Null(Label("T_Gems_Game"));
        s.Run("click GameController Play");
        s.Run("release");
        Assert.Equal(("5", "0"), (Label("T_Gems_Game"), Label("T_Gems_Menu")));
        s.Run("click TextManager UpdateShopTexts");
        Assert.Equal("5", Label("T_Gems_Shop"));
    }

    [Fact]
    public void PlayerPrefsManager_StaticAndInstanceMethodsReachTheSameKeys()
    {
        new Scene();
        PlayerPrefsManager ppm = Find<PlayerPrefsManager>();
        // A purchase that was never saved reads as 0.
        Assert.Equal(0, ppm.LoadBikePurchased(3));
        PlayerPrefsManager.StaticMethod_SaveBikePurchased(3);
        PlayerPrefsManager.StaticMethod_SaveThemePurchased(2);
        PlayerPrefsManager.StaticMethod_SaveGems(9);
        Assert.Equal(1, PlayerPrefs.GetInt("BIKEPURCHASED3"));
        Assert.Equal((1, 1, 9), (ppm.LoadBikePurchased(3), ppm.LoadThemePurchased(2), ppm.LoadGems()));
    }

    [Fact]
    public void RotateScript_TurnsItsObjectEachFrame()
    {
        Scene s = new Scene();
        Transform saw = GameObject.Find("Saw").transform;
        float before = saw.localEulerAngles.z;
        s.Run("release 3");
        // 2 degrees a frame over three frames gives 6.
        Assert.Equal(before + 6, saw.localEulerAngles.z, 3);
    }
}
