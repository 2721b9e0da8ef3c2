// Boots the game through start/ as the program does, and drives it with the start program's commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    public readonly StringWriter Output = new StringWriter();
    public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "roadgame-test-" + Guid.NewGuid().ToString("N"));
    readonly Commands commands;

    // saveJson, when given, is the save file that the intro finds.
    public Game(string saveJson = null, int seed = 1)
    {
        if (saveJson != null)
        {
            Directory.CreateDirectory(SaveFolder);
            File.WriteAllText(SavePath, saveJson);
        }
        Scenes.Boot(Output, SaveFolder, seed);
        commands = new Commands(Output);
    }

    public string SavePath
    {
        get { return Path.Combine(SaveFolder, "save.json"); }
    }

    // Runs the commands and returns what they wrote.
    public string Run(params string[] lines)
    {
        int from = Output.GetStringBuilder().Length;
        foreach (string line in lines) commands.Execute(line);
        return Output.ToString().Substring(from);
    }

    // The intro and Intro_2, then a run begun with the Start button.
    public void StartRun()
    {
        Run("wait 4");
        Assert.Equal("Playground", Host.SceneName);
        Run("click BtnStart", "wait 1");
        Assert.Equal(PlaySceneStatus.InPlay, Mng_Scene_Playground.Instance.MyPlaySceneStatus);
    }

    public void Dispose()
    {
        if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
    }
}
