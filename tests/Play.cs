// Drives the game as the start does: a fresh engine, the menu loaded, then the player's commands.
using System;
using System.IO;
using System.Linq;
using Stubs;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected static readonly ExitAdsServer server = new ExitAdsServer();
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Engine.Reset();
        Scenes.Register(server);
        Console.SetOut(output);
        Load("Main_Menu");
    }

    public void Dispose() => Console.SetOut(console);

    protected string Log => output.ToString();

    protected static void Do(params string[] commands)
    {
        foreach (var c in commands) Commands.Run(c);
    }

    /// <summary>Loads a scene and runs the frame that starts its scripts.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.RunFrame();
        Engine.RunFrame();
    }

    protected static T Live<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static string Shown(string name) => UnityEngine.Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.name == name)?.text;

    protected static int Money => PlayerPrefs.GetInt("PL_Money");

    /// <summary>Taps the splash away, so the menu canvas shows.</summary>
    protected static void ToMenu() => Do("Splash_Script.TapToStart");

    /// <summary>From the menu through the garage and rider choice into the race on a level; unless started, it stops
    /// once the race scene is built, before its scripts start (giving up after 600 frames).</summary>
    protected static void ToRace(int level = 0, bool started = true)
    {
        Do("Splash_Script.TapToStart", "Main_Menu_Manger.Play", "frames 60", "Garage_Manager.GoNextToCharacterSelection",
            "frames 60", "Garage_Manager.GoNextToCharacterSelection", "Level_Manager.ApplyLevel " + level);
        if (started) Do("frames 5");
        else for (int frame = 0; frame < 600 && Live<Rank_Manager>() == null; frame++) Engine.RunFrame();
    }

    /// <summary>Rides full throttle until the result screen opens.</summary>
    protected static void RideToFinish()
    {
        Do("axis Vertical 1");
        for (int i = 0; i < 900 && !Live<Menu_Manager>().gameOverScreen.activeSelf; i++) Engine.RunFrame();
    }
}
