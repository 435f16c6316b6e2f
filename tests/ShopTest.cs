/*
 * Drives the shop through simulated clicks and checks the coin balance, which items are owned and
 * which one is in use. Helpers read that state from the scene: an item counts as owned once its
 * PriceHolder object is gone, and as in use while a Using text exists for it. Tests seed coins
 * before launching, buy or switch items, relaunch to check what was saved, and play a run to the
 * result screen to test the ad reward.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using MoenenGames.Shape;
using Together;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTest : GameTest {

    /// <summary>
    /// The balance must be written before Launch so the shop starts with it.
    /// </summary>
    void LaunchWithCoins(int coins) {
        ObscuredPrefs.SetInt("StageShop.Coin", coins);
        Launch();
    }

    int Coins() { return stage.TheShop.Coin; }

    static bool Owned(int item) { return Find<Transform>("PriceHolder" + item) == null; }

    static bool InUse(int item) { return Find<Text>("Using" + item) != null; }

    /// <summary>
    /// Starts a run, draws three times and waits; the last test confirms that this leaves only the
    /// result panel showing.
    /// </summary>
    void GameOver() {
        Program.Click("Start");
        Draw(3);
        Program.Wait(4);
    }

    [Fact]
    public void ShopShowsCoinsAndItems() {
        LaunchWithCoins(15);
        Program.Click("Shop");
        Program.Wait(.5f);
        Assert.Equal(new[] { "ShopPanel" }, Program.Panels());
        Assert.Equal(15, Find<LerpNumber>("Coins").AimNumber);
        Assert.True(Owned(0) && Owned(1));
        Assert.False(Owned(2) || Owned(3));
        Assert.Equal("10", Find<Text>("Price2").text);
        Assert.Equal("100", Find<Text>("Price3").text);
        Assert.True(InUse(1));
    }

    [Fact]
    public void BuyOrSwitch_TheRunUsesTheSkin_AfterALaunchToo() {
        LaunchWithCoins(15);
        Program.Click("Shop");
        // Item3 costs 100, more than the 15 coins held, so the click buys nothing and the balance
        // stays 15.
        Program.Click("Item3");
        Assert.Equal(15, Coins());
        Assert.False(Owned(3));
        Assert.True(InUse(1));

        // Item2 costs 10, so 15 − 10 leaves 5, and buying it also makes it the skin in use.
        Program.Click("Item2");
        Assert.Equal(5, Coins());
        Assert.True(Owned(2) && InUse(2) && !InUse(1));
        Program.Click("Item1");
        Assert.True(InUse(1) && !InUse(2));
        Assert.True(stage.TheShop.SwitchItemTo(2) && InUse(2) && !InUse(1));
        // Clicking an item that is already owned only switches to it, so the balance stays 5.
        Program.Click("Item2");
        Assert.Equal(5, Coins());

        // Relaunching checks that coins, ownership and the chosen skin were saved.
        Launch();
        Assert.Equal(5, Coins());
        Program.Click("Shop");
        Assert.True(Owned(2) && InUse(2) && !Owned(3));
        Program.Click("ShopBack");
        Program.Click("Start");
        WaitForDrawer();
        Assert.Equal("StripeSkin", stage.TheEnemy.GetComponentsInChildren<Ring>()[0].MainTex.name);
    }

    [Fact]
    public void TheRandomItemGivesEachRingAnOwnedSkin() {
        LaunchWithCoins(110);
        Program.Click("Shop");
        // Item0 is owned from the start; with it in use, every ring must show one of the owned
        // skins.
        Program.Click("Item0");
        Assert.True(InUse(0));
        Program.Click("Item2");
        // 110 − 10 = 100, and buying Item2 here leaves Item0 in use.
        Assert.Equal(100, Coins());
        Assert.True(Owned(2) && InUse(0));

        Program.Click("ShopBack");
        Program.Click("Start");
        for (int level = 0; level < 3; level++) {
            Draw(1);
            WaitForDrawer();
            Assert.All(stage.TheEnemy.GetComponentsInChildren<Ring>(), r => Assert.Contains(r.MainTex.name, new[] { "DefaultSkin", "StripeSkin" }));
        }
    }

    [Fact]
    public void ScrollMovesTheMark_BackAndTheBackKeyReturnHome() {
        Program.Click("Shop");
        Program.Scroll(.3f);
        // The scroll fraction 0.3 is expected unchanged as the mark's lower anchor.
        Assert.Equal(.3f, ((RectTransform)Find<ScrollBar>("ScrollMark").transform).anchorMin.y);
        Program.Click("ShopBack");
        Program.Wait(.5f);
        Assert.Equal(new[] { "WelcomePanel" }, Program.Panels());

        Program.Click("Shop");
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Program.Wait(.5f);
        Assert.Equal(new[] { "WelcomePanel" }, Program.Panels());
        Assert.Null(Find<Transform>("QuitPanel"));
    }

    [Fact]
    public void AnAdOnResultGivesTenCoins() {
        GameOver();
        Program.Click("AD");
        // While the ad runs, a Blocking overlay exists and the AD button is no longer offered.
        Assert.NotNull(Find<Transform>("Blocking"));
        Assert.DoesNotContain("AD", Program.Buttons());
        Program.Wait(.1f);
        Assert.Equal(10, Coins());
        Assert.Equal("+10", Find<Text>("ADCoin").text);
        Assert.Null(Find<Button>("AD"));
        Assert.Null(Find<Transform>("Blocking"));
    }

    [Fact]
    public void WithNoAdReadyTheButtonStaysHidden() {
        TGSDK.Initialize("an SDK with no ad loaded");
        GameOver();
        Assert.Equal(new[] { "ResultPanel" }, Program.Panels());
        Assert.Null(Find<Button>("AD"));
        // Calling the watch method directly, without the hidden button, still grants nothing when
        // no ad is ready.
        stage.TheShop.GetComponent<StageAd>().TryWatchAD();
        Program.Wait(.1f);
        Assert.Equal(0, Coins());
        Assert.Null(Find<Text>("ADCoin"));
    }
}
