// The start: plays Unity's part on the stand-in engine in stubs/. It builds the splash and level scenes
// in code (no scene files are written), runs frames and prints what the game's objects show.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Set before the first load: Host.Load builds a scene only through this callback, so without it
// every scene would come up empty.
Host.build = Scenes.Build;
Host.Load("splash");
// Taken while the splash is live; after the switch Host.Load destroys these objects and Find no
// longer returns them, but their fields can still be read for the report below.
var cart = GameObject.Find("splash").GetComponent<splash>().cart;
var splashMusic = GameObject.Find("splash").GetComponent<AudioSource>();
// A requested scene change takes effect at the start of the next Host.Frame, so the loop stops on
// the first frame that runs in the new scene.
while (SceneManager.GetActiveScene().name == "splash")
    Host.Frame(0.1f);
Console.WriteLine($"MusicOn {PlayerPrefs.GetString("MusicOn")}, splash music playing {splashMusic.isPlaying}, cart at x {cart.localPosition.x}, scene {SceneManager.GetActiveScene().name}");

// The main menu scene is not in this code: a player picks level 1 of the first track set, sound and music on.
MainMenuScript.levelSelection = true;
// PlayerPrefs and static flags survive scene loads, so these values are in place when the level
// starts.
PlayerPrefs.SetInt("Mission", 1);
PlayerPrefs.SetString("SoundOn", "True");
PlayerPrefs.SetString("MusicOn", "True");
SceneManager.LoadScene("level");
// One frame: it loads the pending level through Scenes.Level, and the Awake, Start and first
// Update of the new active objects all run within it.
Scenes.Run(0.1f);
var game = gameController.selfinstance;
while (!gameController.gameStart)
    Host.Frame(0.1f);
Console.WriteLine($"ride playing {game.anim_.isPlaying}, items group {Scenes.ActiveItems(game)} active, roller sound {game.rollercoaster.GetComponent<AudioSource>().isPlaying}, music {game.bgmusicObj.GetComponent<AudioSource>().isPlaying}");

var player = GameObject.Find("cart");
Application.isEditor = true;
Input.SetAxis("Horizontal", 1);
// Five frames of 0.1 s, with t from 0 to 0.4; SetAxis holds its value until it is set again.
Scenes.Run(0.5f);
Input.SetAxis("Horizontal", 0);
Console.WriteLine($"steered right to x {player.transform.localPosition.x:F2}");

// Collisions reach the cart's enabled behaviours at once, with no frame in between; each pickup
// joins the current scene when it is constructed.
Host.Collide(player, new GameObject("coin") { tag = "Coin" });
Host.Collide(player, new GameObject("diamond") { tag = "Coin" });
Console.WriteLine($"last pickup sound {player.GetComponent<AudioSource>().oneShot.name}");
Host.Collide(player, new GameObject("rock") { tag = "avoid" });
Scenes.Run(0.1f);
Console.WriteLine($"score {game.scoreTex_L.text}/{game.scoreTex_R.text}, health {game.healthbarfg_L.fillAmount}/{game.healthbarfg_R.fillAmount}, rock left {GameObject.Find("rock") != null}, camera shaken to {game.myvrCam.transform.localPosition}, shake {shakerJS.shake:F1}");
// Twelve frames. Each Update the shaker lowers shake by deltaTime times decreaseFactor, and at
// zero it restores the camera and disables itself, which the next line checks.
Scenes.Run(1.2f);
Console.WriteLine($"camera back at {game.myvrCam.transform.localPosition}, shaker on {game.myvrCam.GetComponent<shakerJS>().enabled}");

Scenes.Tap(KeyCode.Escape);
Console.WriteLine($"paused: panel {game.pausePanel.activeSelf}, score {game.scoreStat_pause.text}, items {game.itemsStat_pause.text}, timeScale {Time.timeScale}, volume {AudioListener.volume}");
// This Tap counts as a new press only because the first one released Escape; GetKeyDown ignores a
// key that stays held.
Scenes.Tap(KeyCode.Escape);
Console.WriteLine($"resumed: panel {game.pausePanel.activeSelf}, timeScale {Time.timeScale}, volume {AudioListener.volume}");

Host.Trigger(player, new GameObject("level1end") { tag = "levelend" });
Console.WriteLine($"clear panel {game.levelClearPanel.activeSelf}, score {game.scoreStatright_levelClear.text}, items {game.itemsStatright_levelClear.text}, ride playing {game.anim_.isPlaying}, Mission {PlayerPrefs.GetInt("Mission")}, Level1Clear {PlayerPrefs.GetString("Level1Clear")}");
Scenes.Run(3.1f);
// Read again because reloading the level runs Scenes.Level again, which makes a new
// gameController; a reference from before still points at the destroyed one.
game = gameController.selfinstance;
Scenes.Run(3.6f);
Console.WriteLine($"scene {SceneManager.GetActiveScene().name} reloaded, items group {Scenes.ActiveItems(game)} active");

player = GameObject.Find("cart");
// Ten hits land at once, before any frame runs, each on a fresh rock.
for (int i = 0; i < 10; i++)
    Host.Collide(player, new GameObject("rock") { tag = "avoid" });
Scenes.Run(0.1f);
Console.WriteLine($"health {game.healthbarfg_L.fillAmount}, fail panel {game.levelfailPanel.activeSelf}, score {game.scoreStatleft_levelFail.text}, items {game.itemsStatleft_levelFail.text}, volume {AudioListener.volume}");
Scenes.Run(2.2f);
Console.WriteLine($"scene {SceneManager.GetActiveScene().name} reloaded: new controller {gameController.selfinstance != game}, fail panel {gameController.selfinstance.levelfailPanel.activeSelf}");

/// <summary>Builds the scenes that this code uses, as Unity would load them, and plays frames.</summary>
public static class Scenes
{
    public static void Build(string name)
    {
        if (name == "splash")
            Splash();
        else if (name == "level")
            Level();
    }

    static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Inactive objects are skipped by the frame loop and by GameObject.Find until SetActive(true),
    /// so these panels stay dormant.
    /// </summary>
    static GameObject Hidden(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static void Splash()
    {
        Make<adsShow>("ads");
        var s = Make<splash>("splash");
        s.gameObject.AddComponent<AudioSource>();
        s.loadingBar = Make<Image>("loadingBar");
        s.cart = Make<RectTransform>("loadingCart");
    }

    static void Level()
    {
        var game = Make<gameController>("controller");
        game.rollercoaster = new GameObject("rollercoaster");
        game.rollercoaster.AddComponent<AudioSource>();
        game.anim_ = game.rollercoaster.AddComponent<Animation>();
        game.bgmusicObj = Make<AudioSource>("music").gameObject;
        game.pausePanel = Hidden("pausePanel");
        game.gamePlayPanel = Hidden("gamePlayPanel");
        game.levelClearPanel = Hidden("levelClearPanel");
        game.levelfailPanel = Hidden("levelfailPanel");
        game.objectPanel = Hidden("objectPanel");
        game.objectPanel.AddComponent<Animation>();
        game.scoreCoin_L = Make<Animation>("scoreCoin_L").gameObject;
        game.scoreCoin_R = Make<Animation>("scoreCoin_R").gameObject;
        game.healthbarfg_L = Make<Image>("healthbarfg_L");
        game.healthbarfg_R = Make<Image>("healthbarfg_R");
        game.items = new[] { Hidden("items1"), Hidden("items2"), Hidden("items3") };
        // Every public Text field of gameController gets a Text object named after the field, so a
        // Text field added later is filled without a change here.
        foreach (var f in typeof(gameController).GetFields().Where(f => f.FieldType == typeof(Text)))
            f.SetValue(game, Make<Text>(f.Name));

        var tilt = Make<tiltControl>("cart");
        tilt.gameObject.AddComponent<AudioSource>();
        tilt.LeftRange = -3;
        tilt.rightRange = 3;
        tilt.coinSound = new AudioClip { name = "coin" };
        tilt.gemSound = new AudioClip { name = "gem" };
        tilt.warningSound = new AudioClip { name = "warning" };
        game.myvrCam = new GameObject("vrCamera");
        game.myvrCam.transform.parent = tilt.transform;
        // Disabled behaviours get no Start or Update, so the shaker records its resting position
        // on the first frame after something enables it.
        game.myvrCam.AddComponent<shakerJS>().enabled = false;
    }

    /// <summary>Runs frames of 0.1 s, scaled by timeScale, for this long.</summary>
    public static void Run(float seconds)
    {
        // t gathers 0.1f steps with rounding drift; the 0.001 margin keeps the count at seconds /
        // 0.1 frames, e.g. ten for Run(1f), whichever way the sum rounds.
        for (float t = 0; t < seconds - 0.001f; t += 0.1f)
            Host.Frame(0.1f);
    }

    /// <summary>Presses a key for one frame.</summary>
    public static void Tap(KeyCode key)
    {
        Input.SetKey(key, true);
        Host.Frame(0.1f);
        Input.SetKey(key, false);
    }

    public static int ActiveItems(gameController game) => Array.FindIndex(game.items, i => i.activeSelf);
}
