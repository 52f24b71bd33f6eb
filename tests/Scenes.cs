/*
 * Base of every test class: its constructor resets the engine and points persistentDataPath at a
 * fresh temporary folder, so no test sees state from the last. The helpers drive the game with
 * Game.Start, Game.Frames and Game.Command, turn world positions into screen clicks, and poll
 * conditions frame by frame. The Progress, Editor, EditorGolem and Saved shortcuts are read fresh
 * on each use, so they follow the current singletons and stored prefs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's world is static: one test at a time, each from an empty world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scenes
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test begins from this reset.
    /// </summary>
    protected Scenes() => Empty();

    protected static void Empty()
    {
        Engine.Reset();
        // A new Guid per reset gives every test its own data folder.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "golems-" + Guid.NewGuid());
    }

    protected static GolemMaster.Status Progress => GolemMaster.instance.status;
    protected static GolemEditorController Editor => GolemEditorController.instance;
    protected static Golem EditorGolem => Editor.golem.GetComponent<Golem>();
    protected static GolemMaster.Status Saved => JsonUtility.FromJson<GolemMaster.Status>(PlayerPrefs.GetString("golemmaster"));

    protected static void Open()
    {
        Game.Start();
        Game.Frames(10);
    }

    /// <summary>
    /// Checks before each frame and stops early once done holds. The final check means a condition
    /// met on the last frame still counts.
    /// </summary>
    protected static bool Until(Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++)
            Game.Frames(1);
        return done();
    }

    protected static string Click(Vector3 world)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        // Invariant formatting keeps the decimal point a dot whatever the culture, so the command
        // parses the coordinates.
        return Game.Command(FormattableString.Invariant($"click {p.x} {p.y}"));
    }

    protected static void SelectHead()
    {
        Click(EditorGolem.findPartBySlotKey(Slot.SlotKey.testa).transform.position);
        Game.Frames(1);
    }

    /// <summary>
    /// Single throws unless exactly one entry sits on the named part.
    /// </summary>
    protected static PanelInfoInPartChooserBehaviour Entry(string part) =>
        Object.FindObjectsOfType<PanelInfoInPartChooserBehaviour>().Single(t => t.relativeTo.name == part + "(Clone)");

    // The editor, then the arena up to the level dialog.
    protected static void Arena(bool closeDialog = true)
    {
        Open();
        Game.Command("scene ArenaPvc");
        Assert.True(Until(() => PvcLevel.instance != null && PvcLevel.instance.initSpawnComplete, 200));
        Game.Frames(2);
        // Passing false leaves the level dialog open, so the timer is held.
        if (closeDialog)
            Game.Command("button Ok");
    }

    /// <summary>
    /// With mine false it returns the golems of all computer armies together.
    /// </summary>
    protected static Golem[] Golems(bool mine) => Object.FindObjectsOfType<Golem>()
        .Where(g => (g.gPlayer == ArenaPvcController.instance.currentPlayer) == mine).ToArray();
}
