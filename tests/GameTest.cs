using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays a fresh scene of the example, with prefs of its own.</summary>
public abstract class GameTest {
    /// <summary>
    /// A fresh folder per test instance keeps one test's prefs out of another's, while Launch
    /// reuses it so a relaunch sees what the last run saved.
    /// </summary>
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "DrawACircleTests", Guid.NewGuid().ToString("N"));
    protected Stage stage;

    protected GameTest() {
        Launch();
    }

    /// <summary>Starts the game anew over the same prefs, as the next launch would.</summary>
    protected void Launch() {
        Engine.Reset();
        // The path is set before Scene.Build so the new scene reads and writes this test's prefs.
        Application.persistentDataPath = DataPath;
        stage = Scene.Build();
        Engine.Frame();
    }

    /// <summary>Frames until the drawer takes touches again: the level's rings are all out.</summary>
    protected void WaitForDrawer() {
        // Capped at 600 frames so a drawer that never comes back cannot hang the test; the
        // caller's asserts then fail instead.
        for (int i = 0; i < 600 && !stage.TheDrawer.enabled; i++) Engine.Frame();
    }

    /// <summary>Drags a diameter across the middle for a circle of areaScale times the rings' area.</summary>
    protected void Draw(float areaScale) {
        WaitForDrawer();
        // Area is πr², so d = 2√(A·s/π); rings of area π at scale 1 give d = 2.
        float d = 2 * Mathf.Sqrt(stage.TheEnemy.CurrentTotalArea * areaScale / Mathf.PI);
        Program.Press(new Vector2(-d / 2, 0), new Vector2(d / 2, 0));
        Program.Release();
    }

    /// <summary>What the game logs while it plays.</summary>
    protected static string Log(Action play) {
        TextWriter screen = Console.Out;
        StringWriter log = new StringWriter();
        // Console output is process-wide, which is why parallel tests are disabled; finally
        // restores it even if play throws.
        Console.SetOut(log);
        try {
            play();
        } finally {
            Console.SetOut(screen);
        }
        return log.ToString();
    }

    protected static T Find<T>(string name) where T : Component {
        return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
    }
}
