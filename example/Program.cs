// The start: what the host (Unity) does for the game. Loads "Main_Menu", then reads one command a line.
using System;
using Stubs;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        Commands.prefsFile = args.Length > 0 ? args[0] : "PlayerPrefs.txt";
        PlayerPrefs.UseFile(Commands.prefsFile);
        using var server = new ExitAdsServer();
        Scenes.Register(server);
        Console.WriteLine(Commands.Help);
        SceneManager.LoadScene("Main_Menu");
        Engine.RunFrame();
        Engine.RunFrame();
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
        return 0;
    }
}
