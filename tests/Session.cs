using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in engine is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game scene, built by the player's own scene code, with its own persistentDataPath and
/// its console lines captured; commands go through the player.
/// </summary>
public class Session : IDisposable
{
    public readonly GameManager gameManager;
    public readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Session(bool example = false)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        Console.SetOut(output);
        Engine.Reset();
        if (example)
        {
            Scene.BuildExample();
        }
        else
        {
            gameManager = Scene.BuildGame();
        }
    }

    public string Log
    {
        get { return output.ToString(); }
    }

    public Mode0 Mode
    {
        get { return (Mode0)gameManager.mode; }
    }

    public Game Game
    {
        get { return gameManager.gamePanel.GetComponent<Game>(); }
    }

    public void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Player.Run(command);
        }
    }

    public static string TextOf(GameObject go)
    {
        return go.GetComponentInChildren<Text>().text;
    }

    // A screen point as the player's commands take it: "X Y".
    public static string At(Vector2 point)
    {
        return string.Format(CultureInfo.InvariantCulture, "{0} {1}", point.x, point.y);
    }

    public void EnterLevel(string modeName, int level)
    {
        Run("wait 6", "click " + modeName, "wait 5", "click " + level, "wait 6");
    }

    /// <summary>
    /// The word's fragment buttons, one a column, found from the level's own splits.
    /// </summary>
    public List<GameObject> Fragments(string word)
    {
        List<string> parts = Mode.splitedRandomWords.First(split => Common.GetMergedWord(split) == word);
        return Mode.partWordImages.Select((column, i) => column.GetComponent<PartWordImage>().buttons.First(b => TextOf(b) == parts[i])).ToList();
    }

    public void Form(string word)
    {
        foreach (GameObject fragment in Fragments(word))
        {
            Engine.Click(fragment);
            Run("wait 0.6");
        }
        Run("wait 3");
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
