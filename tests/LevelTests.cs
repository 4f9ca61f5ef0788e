/*
 * Drives each scene of the game through the engine host and checks its behaviour frame by frame:
 * the splash sequence, the level intro that picks which mission's items to show, steering,
 * pickups, obstacle hits, pausing, failing and clearing. Each test either loads a scene with
 * Host.Load or goes through Level, which sets the menu flags and saved mission before loading.
 * Time is then advanced with Scenes.Run or Host.Frame. Assertions read the gameController
 * singleton, its panels, PlayerPrefs and the captured console output.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void SplashShowsAnAdNormalisesMusicAndLoadsTheMainMenu()
    {
        // The second-set flag and a zero listener volume are set first so the test can show the
        // splash restoring volume to 1 and saving MusicOn as True.
        MainMenuScript.levelSelection1 = true;
        AudioListener.volume = 0;
        Host.Load("splash");
        var s = GameObject.Find("splash").GetComponent<splash>();
        // Starting the cart at x 10 makes the later check at 160 show that the splash moved it.
        s.cart.localPosition = new Vector3(10, 0, 0);
        Scenes.Run(1.1f);
        Assert.Contains("AdMob interstitial", output.ToString());
        Assert.Equal("True", PlayerPrefs.GetString("MusicOn"));
        Assert.Equal(1, AudioListener.volume);
        Assert.True(s.GetComponent<AudioSource>().isPlaying);
        Scenes.Run(4f);
        Assert.True(splash.L1 && !splash.L && MainMenuScript.ModeSelection && !MainMenuScript.loading);
        Host.Frame(0.1f);
        Assert.Equal(0.25f, s.loadingBar.fillAmount);
        Assert.Equal(160, s.cart.localPosition.x);
        // The menu must not load too early: the scene is still splash after 0.3 s more and becomes
        // mainmenu one 0.1 s frame later.
        Scenes.Run(0.3f);
        Assert.Equal("splash", SceneManager.GetActiveScene().name);
        Host.Frame(0.1f);
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SplashKeepsMusicOffWhenSavedFalse()
    {
        PlayerPrefs.SetString("MusicOn", "False");
        Host.Load("splash");
        // One frame is enough for the splash to read the saved preference; here False must
        // survive, unlike the default case in the previous test.
        Host.Frame(0.1f);
        Assert.Equal("False", PlayerPrefs.GetString("MusicOn"));
        Assert.False(GameObject.Find("splash").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void LevelStartResetsAndStartsTheRideAfterTheIntro()
    {
        // score and isPause are set before loading so the assertions prove that the level start
        // resets them.
        gameController.score = 99;
        gameController.isPause = true;
        MainMenuScript.levelSelection = true;
        PlayerPrefs.SetInt("Mission", 2);
        PlayerPrefs.SetString("SoundOn", "True");
        Host.Load("level");
        Scenes.Run(2.5f);
        var game = gameController.selfinstance;
        Assert.True(gameController.score == 0 && !gameController.isPause && game.objectPanel.activeSelf);
        // At 2.5 s no mission's items are shown yet (-1); the next frame plays slideupObj and
        // shows mission 2's items at index 1.
        Assert.Equal(-1, Scenes.ActiveItems(game));
        Assert.False(game.bgmusicObj.GetComponent<AudioSource>().isPlaying);
        Assert.Contains("Ad hidden: AdMob banner", output.ToString());
        Host.Frame(0.1f);
        Assert.Equal("slideupObj", game.objectPanel.GetComponent<Animation>().played);
        Assert.Equal(1, Scenes.ActiveItems(game));
        Assert.False(game.anim_.isPlaying);
        // The ride, the gameplay panel and the coaster sound start only after about another
        // second, which is why Level runs 3.6 s.
        Scenes.Run(1f);
        Assert.True(game.anim_.isPlaying && game.gamePlayPanel.activeSelf && gameController.gameStart);
        Assert.True(game.rollercoaster.GetComponent<AudioSource>().isPlaying);
    }

    /// <summary>
    /// Each row gives both set flags, both saved missions and the expected item index. The index is
    /// the chosen set's mission minus one, or -1 for mission 0. The first set wins when both flags
    /// are true, so mission 3 gives index 2 over mission1 1.
    /// </summary>
    [Theory]
    [InlineData(true, false, 1, 0, 0)]
    [InlineData(true, false, 3, 0, 2)]
    [InlineData(false, true, 0, 1, 0)]
    [InlineData(false, true, 0, 2, 1)]
    [InlineData(false, true, 0, 3, 2)]
    [InlineData(true, false, 0, 0, -1)]
    [InlineData(true, true, 3, 1, 2)]
    public void IntroShowsTheItemsOfTheChosenMission(bool first, bool second, int mission, int mission1, int active)
    {
        MainMenuScript.levelSelection = first;
        MainMenuScript.levelSelection1 = second;
        PlayerPrefs.SetInt("Mission", mission);
        PlayerPrefs.SetInt("Mission1", mission1);
        Host.Load("level");
        Scenes.Run(2.6f);
        var game = gameController.selfinstance;
        Assert.Equal(active, Scenes.ActiveItems(game));
        // Exactly one item is active for a chosen mission and none when the index is -1.
        Assert.Equal(active < 0 ? 0 : 1, System.Array.FindAll(game.items, i => i.activeSelf).Length);
    }

    [Fact]
    public void SteeringMovesTheCartByAxisInTheEditorAndByTiltOnADevice()
    {
        Level(1);
        Application.isEditor = true;
        Input.SetAxis("Horizontal", 1);
        Host.Frame(0.1f);
        // One 0.1 s frame at full Horizontal axis puts the cart at x 1.3; a tilt of -0.5 on the
        // next frame lands it at 0.3, a move of -1.0.
        Assert.Equal(1.3f, Cart.transform.localPosition.x, 3);
        Application.isEditor = false;
        Input.acceleration = new Vector3(-0.5f, 0, 0);
        Host.Frame(0.1f);
        Assert.Equal(0.3f, Cart.transform.localPosition.x, 3);
    }

    /// <summary>
    /// Rows cover the dead zone (0.2 on the axis, 0.08 on tilt), pushing outward from the limits at
    /// -3 and 3, and each stopped state; in every row x must stay where it was placed.
    /// </summary>
    [Theory]
    [InlineData(true, 0.2f, 0, "")]
    [InlineData(false, 0.08f, 0, "")]
    [InlineData(true, -1, -3, "")]
    [InlineData(false, 1, 3, "")]
    [InlineData(true, 1, 0, "pause")]
    [InlineData(true, 1, 0, "fail")]
    [InlineData(true, 1, 0, "clear")]
    public void SteeringStaysStillInTheDeadZoneAtTheLimitsAndWhenTheRideStops(bool editor, float input, float from, string state)
    {
        Level(1);
        Application.isEditor = editor;
        Input.SetAxis("Horizontal", input);
        // Both inputs get the same value so the one chosen by the editor flag sees it.
        Input.acceleration = new Vector3(input, 0, 0);
        Cart.transform.localPosition = new Vector3(from, 0, 0);
        gameController.isPause = state == "pause";
        gameController.islevelFail = state == "fail";
        gameController.islevelClear = state == "clear";
        Host.Frame(0.1f);
        Assert.Equal(from, Cart.transform.localPosition.x);
    }

    [Fact]
    public void PickupsScoreAndPlayTheirSound()
    {
        var game = Level(1);
        // A diamond_ name plays the gem sound; the plain coin plays the coin sound and starts the
        // score animation on both sides.
        Host.Collide(Cart, Tagged("diamond_1", "Coin"));
        Assert.Equal("gem", Cart.GetComponent<AudioSource>().oneShot.name);
        Host.Collide(Cart, Tagged("coin", "Coin"));
        Assert.Equal("coin", Cart.GetComponent<AudioSource>().oneShot.name);
        Assert.Equal("coinAnim", game.scoreCoin_L.GetComponent<Animation>().played);
        Assert.Equal("coinAnim", game.scoreCoin_R.GetComponent<Animation>().played);
        PlayerPrefs.SetString("SoundOn", "False");
        // The one-shot is cleared so that a null afterwards proves SoundOn False silences pickups
        // while they still score.
        Cart.GetComponent<AudioSource>().oneShot = null;
        Host.Collide(Cart, Tagged("diamond_2", "Coin"));
        Assert.Null(Cart.GetComponent<AudioSource>().oneShot);
        Host.Frame(0.1f);
        // Three pickups give 60, so each adds 20, and the pause stats count 3 items.
        Assert.Equal("60", game.scoreTex_L.text);
        Assert.Equal("60", game.scoreTex_R.text);
        Scenes.Tap(KeyCode.Escape);
        Assert.Equal("3", game.itemsStat_pause.text);
    }

    [Fact]
    public void ObstacleCostsHealthShakesTheCameraAndIsDestroyed()
    {
        var game = Level(1);
        var rock = Tagged("rock", "avoid");
        Host.Collide(Cart, rock);
        // One hit takes a tenth off both health bars, which is why the tenth hit in the next test
        // fails the level.
        Assert.Equal(0.9f, game.healthbarfg_L.fillAmount, 4);
        Assert.Equal(0.9f, game.healthbarfg_R.fillAmount, 4);
        Assert.Equal("warning", Cart.GetComponent<AudioSource>().oneShot.name);
        Assert.True(rock.destroyed);
        var shaker = game.myvrCam.GetComponent<shakerJS>();
        Host.Frame(0.1f);
        // The camera is offset while shaking and returns to the origin, with the shaker disabled,
        // within 1.3 s.
        Assert.NotEqual(0, game.myvrCam.transform.localPosition.sqrMagnitude);
        Scenes.Run(1.2f);
        Assert.Equal(0, game.myvrCam.transform.localPosition.sqrMagnitude);
        Assert.False(shaker.enabled);
    }

    [Fact]
    public void TheTenthHitFailsTheLevelAndReloadsIt()
    {
        var game = Level(1);
        // One coin first makes the failure stats non-zero: score 20 and 1 item.
        Host.Collide(Cart, Tagged("coin", "Coin"));
        for (int i = 0; i < 9; i++)
            Host.Collide(Cart, Tagged("rock", "avoid"));
        // After nine hits the fail panel must still be hidden.
        Host.Frame(0.1f);
        Assert.False(game.levelfailPanel.activeSelf);
        Host.Collide(Cart, Tagged("rock", "avoid"));
        Host.Frame(0.1f);
        Assert.True(game.levelfailPanel.activeSelf && gameController.islevelFail);
        Assert.Equal("20", game.scoreStatright_levelFail.text);
        Assert.Equal("1", game.itemsStatright_levelFail.text);
        Assert.True(AudioListener.volume == 0 && !game.anim_.isPlaying);
        Assert.Contains("AdMob interstitial", output.ToString());
        // After 2.1 s the level has reloaded, so selfinstance is a new controller.
        Scenes.Run(2.1f);
        Assert.NotSame(game, gameController.selfinstance);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        var game = Level(1);
        Scenes.Tap(KeyCode.Escape);
        Assert.True(game.pausePanel.activeSelf && !game.gamePlayPanel.activeSelf);
        // Pausing sets the time scale to 0.001 and mutes the listener; resuming restores both to
        // 1.
        Assert.True(Time.timeScale == 0.001f && AudioListener.volume == 0);
        Assert.Equal("0", game.scoreStat_pause.text);
        Assert.Contains("Unity Ads", output.ToString());
        Assert.Contains("banner (", output.ToString());
        Scenes.Tap(KeyCode.Escape);
        Assert.True(!game.pausePanel.activeSelf && game.gamePlayPanel.activeSelf && Time.timeScale == 1 && AudioListener.volume == 1);
        PlayerPrefs.SetString("SoundOn", "False");
        PlayerPrefs.SetString("MusicOn", "False");
        // With sound and music saved off, resuming must leave the volume at 0 instead of restoring
        // it to 1.
        Scenes.Tap(KeyCode.Escape);
        game.resumeftn();
        Assert.Equal(0, AudioListener.volume);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EscapeAfterClearOrFailLeavesThePanels(bool clear)
    {
        var game = Level(1);
        if (clear)
            game.levelClearfunx();
        else
            game.levelFailfunx();
        // Escape after a clear or a fail must not open the pause panel or change the time scale.
        Scenes.Tap(KeyCode.Escape);
        Assert.False(game.pausePanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartReloadsAndMainMenuLoadsTheMenu()
    {
        var game = Level(1);
        game.Restartftn();
        Host.Frame(0.1f);
        Assert.NotSame(game, gameController.selfinstance);
        Assert.Equal("level", SceneManager.GetActiveScene().name);
        // closedialog is cleared first so the assertion shows that mainmenuftn sets it.
        gameController.closedialog = false;
        gameController.selfinstance.mainmenuftn();
        Host.Frame(0.1f);
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
        Assert.True(gameController.closedialog);
    }

    [Fact]
    public void ReachingTheEndClearsTheLevelSavesProgressAndReloads()
    {
        var game = Level(1);
        // The levelend trigger named level1end clears mission 1 of the first set: Level1Clear is
        // saved, Mission advances to 2, and the level reloads after about 3 s.
        Host.Trigger(Cart, Tagged("level1end", "levelend"));
        Assert.True(game.levelClearPanel.activeSelf && !game.anim_.isPlaying && AudioListener.volume == 0);
        Assert.Equal("0", game.itemsStatright_levelClear.text);
        Assert.Contains("Unity Ads", output.ToString());
        Assert.Equal("true", PlayerPrefs.GetString("Level1Clear"));
        Assert.Equal(2, PlayerPrefs.GetInt("Mission"));
        Scenes.Run(3.1f);
        Assert.Equal("level", SceneManager.GetActiveScene().name);
        Assert.NotSame(game, gameController.selfinstance);
    }

    /// <summary>
    /// Clearing mission 3 wraps its set back to 1 and returns to the main menu; the second set's
    /// clear keys carry a trailing 1.
    /// </summary>
    [Theory]
    [InlineData(true, 3, "Level3Clear", 1, "mainmenu")]
    [InlineData(false, 2, "Level2Clear1", 3, "level")]
    [InlineData(false, 3, "Level3Clear1", 1, "mainmenu")]
    public void ClearAdvancesTheMissionOfItsTrackSet(bool firstSet, int mission, string clearKey, int next, string scene)
    {
        Level(mission, firstSet);
        Host.Trigger(Cart, Tagged("level" + mission + "end", "levelend"));
        Assert.Equal("true", PlayerPrefs.GetString(clearKey));
        Assert.Equal(next, PlayerPrefs.GetInt(firstSet ? "Mission" : "Mission1"));
        Scenes.Run(3.1f);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OtherEndNamesDoNotClear()
    {
        Level(1);
        // The tag alone is not enough: a levelend trigger named level4end leaves islevelClear
        // false.
        Host.Trigger(Cart, Tagged("level4end", "levelend"));
        Assert.False(gameController.islevelClear);
    }
}
