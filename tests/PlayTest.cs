using System.Linq;
using MoenenGames.Shape;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayTest : GameTest {

    Ring[] Rings() { return stage.TheEnemy.GetComponentsInChildren<Ring>(); }

    static float Accuracy() { return Find<LerpNumber>("LastMatch").AimNumber; }

    /// <summary>The limit under which a circle ends the run, as the bottom bar's target shows it.</summary>
    static float Limit() { return Object.FindObjectsOfType<LerpNumber>().Single(n => n.name.StartsWith("TargetNumber")).AimNumber; }

    static string[] Tips() { return Object.FindObjectsOfType<TextMesh>().Where(t => t.name.Contains("Tip")).Select(t => t.text).ToArray(); }

    [Fact]
    public void StartOpensARunWithOneRing() {
        Program.Wait(2.5f);
        Transform circle = stage.TheWelcome.transform;
        Program.Click("Start");
        Program.Wait(.1f);
        Program.Click("Start");
        Assert.True(circle.localScale.x < 1);
        Program.Wait(.5f);
        Assert.Contains("PlayingPanel", Program.Panels());
        Assert.True(stage.TheDrawer.enabled);
        Assert.Equal("0", Find<UnityEngine.UI.Text>("Score").text);
        Ring ring = Assert.Single(Rings());
        Assert.Equal("DefaultSkin", ring.MainTex.name);
    }

    [Fact]
    public void DrawingKillsTheRingsAndScores() {
        Program.Click("Start");
        WaitForDrawer();
        Ring first = Rings()[0];
        // The same diameter as Draw(1), so the circle matches the rings' area exactly.
        float d = 2 * Mathf.Sqrt(stage.TheEnemy.CurrentTotalArea / Mathf.PI);
        Program.Press(new Vector2(-d / 2, 0), new Vector2(d / 2, 0));
        Program.Wait(.5f);
        // The label rounds to one decimal: d = 2.26 shows as "Φ = 2.3".
        Assert.Equal("Φ = " + d.ToString("0.0"), Find<TextMesh>("DiameterLabelA").text);
        Assert.True(stage.TheDrawer.ThePlayerCircle.AimRadius > 0);
        Program.Release();
        Assert.StartsWith("Perfect\n", Assert.Single(Tips()));
        Assert.True(Accuracy() >= 99);

        WaitForDrawer();
        // A destroyed Unity object converts to false, so this checks the first ring was killed.
        Assert.False(first);
        Assert.InRange(Rings().Length, 2, 11);
        Assert.Equal(1f, (float)stage.TheScore.CurrentScore);

        // A 0.5 diameter is too small: the score stays at 1 and the drawer stays on for another
        // try.
        Program.Press(Vector2.zero, new Vector2(.5f, 0));
        Program.Release();
        Assert.Contains("Too Small", Tips());
        Assert.Equal(1f, (float)stage.TheScore.CurrentScore);
        Assert.True(stage.TheDrawer.enabled);
    }

    [Fact]
    public void APerfectCircleLowersTheLimitAndAMissRaisesIt() {
        Program.Click("Start");
        Draw(1.5f);
        // A circle of 150% of the rings' area rates 50, and the limit then settles at 32.
        Assert.Equal(50, Accuracy(), 1);
        Assert.Contains("150.0%", Tips()[0]);
        WaitForDrawer();
        Assert.Equal(32, Limit(), 1);

        Draw(1);
        WaitForDrawer();
        Assert.Equal(12, Limit(), 1);

        Draw(1);
        // A circle of 300% rates 0, yet the score still reaches 4 and the limit rises to 28.5.
        Draw(3);
        WaitForDrawer();
        Assert.Equal(0, Accuracy());
        Assert.Equal(4f, (float)stage.TheScore.CurrentScore);
        Assert.Equal(28.5f, Limit(), 1);
    }

    [Fact]
    public void AMissUnderTheLimitEndsTheRunOnResult() {
        Program.Click("Start");
        for (int i = 0; i < 5; i++) Draw(1);
        // The 0.9 circle still scores, making 6; the 300% circle then ends the run.
        Draw(.9f);
        Draw(3);
        Program.Wait(4);
        Assert.Equal(new[] { "ResultPanel" }, Program.Panels());
        Assert.Equal(6, Find<LerpNumber>("ResultScore").AimNumber);
        Assert.Equal(6, Find<LerpNumber>("ResultBest").AimNumber);
        Assert.Equal(1, Find<LerpNumber>("CoinAdd").AimNumber);
        Assert.Equal(1, (int)stage.TheShop.Coin);

        // Relaunching over the same prefs must keep the best score and the coin.
        Launch();
        Assert.Equal(6, stage.TheScore.HighScore);
        Assert.Equal(1, (int)stage.TheShop.Coin);
    }

    [Fact]
    public void RetryAndHome_TutorialInTheFirstTwoRunsOnly() {
        Program.Click("Start");
        WaitForDrawer();
        Assert.Contains("Tutorial", Program.Panels());
        Draw(3);
        Program.Wait(2);
        Program.Click("Retry");
        Program.Wait(.5f);
        Assert.Contains("Tutorial", Program.Panels());
        Assert.Equal(0f, (float)stage.TheScore.CurrentScore);
        Assert.Single(Rings());
        Draw(3);
        Program.Wait(2);
        Program.Click("Home");
        Program.Wait(.5f);
        Assert.Equal(new[] { "WelcomePanel" }, Program.Panels());

        // The third run no longer shows the tutorial.
        Program.Click("Start");
        Program.Wait(1);
        Assert.DoesNotContain("Tutorial", Program.Panels());
    }

    [Fact]
    public void PauseStopsTime() {
        Program.Click("Start");
        WaitForDrawer();
        Program.Click("Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find<Transform>("PausePanel"));
        Program.Click("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find<Transform>("PausePanel"));
    }

    [Fact]
    public void TouchingRingsSpreadACircle() {
        Program.Click("Start");
        Draw(1);
        WaitForDrawer();
        Program.Wait(3);
        SpreadCircle[] earlier = Object.FindObjectsOfType<SpreadCircle>();
        // Moving a ring so it touches another should spawn a new spread circle; ones that already
        // existed are excluded.
        Rings()[0].transform.position = new Vector3(3, 0, 0);
        SpreadCircle spread = null;
        for (int i = 0; i < 600 && spread == null; i++) {
            Engine.Frame();
            spread = Object.FindObjectsOfType<SpreadCircle>().FirstOrDefault(s => s.name == "SpreadCircle(Clone)" && !earlier.Contains(s));
        }
        Assert.NotNull(spread);
        Ring ring = spread.Target.GetComponent<Ring>();
        Assert.Same(spread.GetComponent<Circle>(), spread.TheCircle);
        Assert.True(spread.TheCircle.Size >= ring.Size);
        float alpha = spread.TheCircle.BaseColor.a;
        Program.Wait(.1f);
        Assert.True(spread.TheCircle.BaseColor.a < alpha);
        // The spread circle sits on its ring, fades, and is gone within 0.3 s.
        Assert.Equal(ring.transform.position.x, spread.transform.position.x, 3);
        Program.Wait(.2f);
        Assert.False(spread);
    }
}
