/*
 * Drives a fresh Host per test with text commands and then checks the log in Engine.Lines. The
 * constructor resets static level and hint state, and Dispose fails the test if any logged line
 * reports an exception or error. Helpers load levels, find scene objects and count log lines.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a new host, as `dotnet run --project example` does, and types its commands.
public abstract class Play : IDisposable
{
    readonly Host host = new Host();

    protected Play()
    {
        GameConstants.currentLevel = 0;
        Hint_Populate_Data.enableHints = false;
    }

    public void Dispose()
    {
        // xUnit calls Dispose after each test, so logged errors fail a test even when its own
        // asserts pass.
        Assert.DoesNotContain(Engine.Lines, l => l.Contains(" exception in ") || l.Contains(" error: "));
    }

    protected void Run(params string[] lines) { host.Run(lines); }
    /// <summary>
    /// Invariant culture makes 0.5 become "wait 0.5", not "wait 0,5".
    /// </summary>
    protected void Wait(double seconds) { Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

    // The level as the menu leaves it, past the loading screen and the objective dialog.
    protected void Level(int level, bool ok = true)
    {
        Run("prefs Selected_level " + level, "load Gameplay", "wait 4.1");
        if (ok) Run("click Gameplay_Script Ok_dailoug_pressed");
    }

    protected void OnFoot(int level = 0)
    {
        GameConstants.currentLevel = level;
        Run("load Level", "wait 0.1", "click HUD HideLevelObjective");
    }

    protected static GameObject Obj(string name) { return Host.Find(name); }
    protected static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
    protected static bool Active(string name) { return Obj(name).activeInHierarchy; }
    /// <summary>
    /// Drops the first 8 characters of each log line and matches the rest exactly.
    /// </summary>
    protected static int Seen(string what) { return Engine.Lines.Count(l => l.Substring(8) == what); }
    protected static int Mark() { return Engine.Lines.Count; }
    /// <summary>
    /// Only lines logged after Mark() returned count.
    /// </summary>
    protected static bool SeenSince(int mark, string what) { return Engine.Lines.Skip(mark).Any(l => l.Substring(8) == what); }
}
