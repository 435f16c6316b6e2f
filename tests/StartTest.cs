/*
 * Checks the state right after launch: the welcome panel, its three buttons, a disabled level and
 * drawer, and a splash that removes itself. Also checks that a StageUI panel built at runtime
 * hides and shows at once.
 */
using MoenenGames.Shape;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class StartTest : GameTest {

    [Fact]
    public void StageStartsOnWelcome() {
        Program.Wait(.5f);
        Assert.Equal(new[] { "WelcomePanel" }, Program.Panels());
        Assert.Equal(new[] { "Start", "Shop", "Info" }, Program.Buttons());
        Assert.False(stage.TheLevel.enabled);
        Assert.False(stage.TheDrawer.enabled);
        SelfDisappear splash = Object.FindObjectsOfType<SelfDisappear>()[0];

        Program.Wait(2);
        // Unity's bool conversion is false for a destroyed object, so the splash must have removed
        // itself within two seconds.
        Assert.False(splash);
        Assert.Empty(stage.TheEnemy.GetComponentsInChildren<Ring>());
    }

    [Fact]
    public void AStaticPanelHidesAtOnce() {
        StageUI panel = new GameObject("StaticPanel", typeof(RectTransform)).AddComponent<StageUI>();
        Engine.Frame();
        panel.Hide();
        Engine.Frame();
        Assert.False(panel.gameObject.activeSelf);
        panel.Show();
        Assert.True(panel.gameObject.activeSelf);
    }
}
