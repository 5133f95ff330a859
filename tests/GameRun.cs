using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started as `dotnet run` starts it, in a folder of its own that holds a copy of the
/// project's Assets and its own PlayerPrefs, driven by the start's commands.
/// </summary>
public sealed class GameRun
{
    public readonly string m_Folder;

    /// <summary>
    /// Saved preferences, one "key value" a line, can be given for the run to start with.
    /// </summary>
    public GameRun(params string[] preferences)
    {
        m_Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        copy(Path.Combine(projectFolder(), "Assets"), Path.Combine(m_Folder, "Assets"));
        File.WriteAllLines(Path.Combine(m_Folder, "PlayerPrefs.txt"), preferences.Select(line => line.Replace(' ', '\t')));
        restart();
    }

    private static string projectFolder()
    {
        string folder = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(folder, "Game.csproj")))
        {
            folder = Path.GetDirectoryName(folder);
        }
        return folder;
    }

    private static void copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
        {
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }
        foreach (string folder in Directory.GetDirectories(from))
        {
            copy(folder, Path.Combine(to, Path.GetFileName(folder)));
        }
    }

    /// <summary>
    /// Starts the program again in the same folder, as a second `dotnet run` would.
    /// </summary>
    public void restart()
    {
        Directory.SetCurrentDirectory(m_Folder);
        PlayerLoop.echo = false;
        Program.start();
    }

    public string run(params string[] commands)
    {
        string output = "";
        foreach (string command in commands)
        {
            output += Program.execute(command);
        }
        return output;
    }

    /// <summary>
    /// The names and texts of what the last frame drew.
    /// </summary>
    public List<string> screen()
    {
        return GUI.drawn.Select(control => control.name).ToList();
    }

    public List<string> log { get { return PlayerLoop.log; } }

    public bool logged(string line)
    {
        return PlayerLoop.log.Contains(line);
    }

    /// <summary>
    /// From the group menu into the Game scene for Training level N, past its hint.
    /// </summary>
    public void playTraining(int level)
    {
        run("click m_ButtonPlay", "click m_TextureLevels[" + (level - 1) + "]", "frames 1");
        if (Singleton<StatesManager>.Instance.isState(GameState.Dialog))
        {
            run("click m_ButtonOK", "frames 1");
        }
    }

    /// <summary>
    /// One step forward, and the frames it takes to come to rest.
    /// </summary>
    public void forward(int steps = 1)
    {
        for (int i = 0; i < steps; i++)
        {
            run("key UpArrow", "frames 14");
        }
    }

    public static bool isState(GameState state)
    {
        return Singleton<StatesManager>.Instance.isState(state);
    }

    public static void near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + " but was " + actual);
    }

    public Player player { get { return Singleton<DataManager>.Instance.getPlayer(); } }

    public Vector3 position { get { return player.transform.position; } }
}
