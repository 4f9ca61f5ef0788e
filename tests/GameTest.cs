using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Sets up what each test needs: the example's scenes, empty prefs and input, captured output.</summary>
public abstract class GameTest
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        Host.build = Scenes.Build;
        Host.Load("test");
        PlayerPrefs.DeleteAll();
        Input.ResetInputAxes();
        Application.isEditor = false;
        Time.timeScale = AudioListener.volume = 1;
        Screen.width = 1920;
        GL.drawn.Clear();
        MainMenuScript.levelSelection = MainMenuScript.levelSelection1 = false;
    }

    /// <summary>Loads the level as the main menu would, with sound and music on, and runs it until the ride starts.</summary>
    protected static gameController Level(int mission, bool firstSet = true)
    {
        MainMenuScript.levelSelection = firstSet;
        MainMenuScript.levelSelection1 = !firstSet;
        PlayerPrefs.SetInt(firstSet ? "Mission" : "Mission1", mission);
        PlayerPrefs.SetString("SoundOn", "True");
        PlayerPrefs.SetString("MusicOn", "True");
        Host.Load("level");
        Scenes.Run(3.6f);
        return gameController.selfinstance;
    }

    protected static GameObject Cart => GameObject.Find("cart");

    protected static GameObject Tagged(string name, string tag) => new GameObject(name) { tag = tag };

    protected static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();
}
