/*
 * Serves as the base of every test class: each construction captures console output, resets the
 * sign-in and ad flags, and clears the engine's static world before the splash scene starts again.
 * The helpers pass command strings to Program.Run and look objects up by name through
 * Program.Find.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Opens the example's Splash anew and plays commands as the example reads them.</summary>
public abstract class Play
{
    /// <summary>
    /// Collects every Console line written during one test, because each construction replaces
    /// Console.Out with this writer.
    /// </summary>
    private readonly StringWriter _output = new StringWriter();

    protected Play()
    {
        // Redirecting output before Restart means startup output is captured too.
        Console.SetOut(_output);
        PlayGamesPlatform.refuseSignIn = false;
        Advertisement.ready = true;
        Restart();
    }

    protected static void Restart()
    {
        // Destroying every object and resetting timeScale and firstTime keeps one test's state out
        // of the next. Tests also call this in mid-test.
        foreach (GameObject go in Engine.Objects) UnityEngine.Object.Destroy(go);
        Time.timeScale = 1;
        UILanguageMenu.firstTime = true;
        Program.Start();
    }

    protected string Output => _output.ToString();
    /// <summary>
    /// Counts the lines that contain text, which lets a test check that a report appeared exactly
    /// once.
    /// </summary>
    protected int Lines(string text) => Output.Split('\n').Count(line => line.Contains(text));

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line);
    }

    /// <summary>Through the language, mode and team menus into a match.</summary>
    protected static void StartMatch(int mode, int team = 1) => Run("click LanguageMenu ChooseLanguage 0", "wait 1.5",
        "click ModeMenu ChooseGamemode " + mode, "click MainUI ShowMenu TeamMenu", "click TeamMenu ChooseTeam " + team,
        "click MainUI StartGame", "wait 0.1");

    protected static void Kick() => Run("swipe 540 300 540 1300", "wait 2");
    protected static void Miss() => Run("swipe 540 300 540 1300", "wait 2", "hit Field", "wait 5");
    protected static void Goal() => Run("swipe 540 300 540 1300", "wait 2", "hit Goal", "hit Field", "wait 5");

    /// <summary>
    /// The Find result is not checked, so a missing name fails with a NullReferenceException rather
    /// than an assertion message.
    /// </summary>
    protected static T Get<T>(string name) => Program.Find(name).GetComponent<T>();
    protected static bool Active(string name) => Program.Find(name).activeInHierarchy;
    /// <summary>
    /// GetField with these flags searches only fields declared on the runtime type, not private
    /// fields of base classes.
    /// </summary>
    protected static object Field(object script, string name) =>
        script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);
}
