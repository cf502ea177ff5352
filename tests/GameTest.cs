using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh on the example's scenes, with no saved progress.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Scenes.Start();
    }

    /// <summary>A new start of the game that keeps saved PlayerPrefs; setUp runs on the fresh stand-in before the menu loads.</summary>
    protected static void Restart(Action setUp = null)
    {
        Host.Reset();
        setUp?.Invoke();
        Scenes.Start();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Commands.Run(command);
    }

    protected static void StartLevel(int mode) => Do("press Play", "press Select", "press Mode " + mode, "press Play Level", "wait 0.1");

    /// <summary>The object of that name, the active one first.</summary>
    protected static GameObject Find(string name) =>
        Host.Objects.Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).First();

    protected static bool Shown(string name) => Host.Objects.Any(g => g.name == name && g.activeInHierarchy);

    protected static string Text(string name) => Find(name).GetComponent<Text>().text;

    protected static bool Pressable(string name) => Shown(name) && Find(name).GetComponent<Button>().interactable;

    protected static int Printed(string part) => Host.Lines.Count(line => line.Contains(part));

    protected static int Cash => PlayerPrefs.GetInt("_cash");
}
