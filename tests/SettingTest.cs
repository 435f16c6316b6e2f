using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingTest : GameTest {

    static readonly Color Night = new Color(.1f, .1f, .12f);

    [Fact]
    public void NightModeSwitchesColoursAndIsAppliedAtLaunch() {
        Image bg = Find<Image>("BG");
        Assert.Equal(Color.white, bg.color);
        Program.Click("Info");
        // Night mode darkens the background and turns the about text white.
        Program.Click("Night");
        Assert.Equal(Night, bg.color);
        Assert.Equal(Color.white, Find<Text>("About").color);

        // Night mode is saved and applied at launch; a second click switches the colours back.
        Launch();
        Assert.Equal(Night, Find<Image>("BG").color);
        Assert.Equal(Color.white, Find<Text>("Title").color);
        Program.Click("Info");
        Program.Click("Night");
        Assert.Equal(Color.white, Find<Image>("BG").color);
        Assert.Equal(Night, Find<Text>("About").color);
    }

    [Fact]
    public void ChineseSystemGetsChineseTexts() {
        CultureInfo system = CultureInfo.CurrentUICulture;
        try {
            // The culture must be set before Launch so the scene picks its texts; finally restores
            // it even if Launch throws.
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            Launch();
        } finally {
            CultureInfo.CurrentUICulture = system;
        }
        Text title = Find<Text>("Title");
        Assert.Equal("画个圆", title.text);
        Assert.Equal("NotoSansSC", title.font.name);
        Assert.Equal(48, title.fontSize);
        Assert.Equal("开始", Find<Text>("StartText").text);
    }

    [Fact]
    public void ShareSavesAScreenshotAndSendsTheIntent() {
        Program.Click("Start");
        Draw(.9f);
        Draw(3);
        Program.Wait(4);
        string log = Log(() => {
            Program.Click("Share");
            Engine.Frame();
        });
        string png = Assert.Single(Directory.GetFiles(DataPath, "*.png"));
        byte[] data = File.ReadAllBytes(png);
        // PNG stores width and height big-endian in bytes 16–23; the low two bytes 0x03, 0x20 give
        // 800.
        Assert.Equal(800, data[18] << 8 | data[19]);
        Assert.Equal(1422, data[22] << 8 | data[23]);
        // The share text carries the score of 1 from the run's only scoring circle.
        Assert.Contains("startActivity android.content.Intent { setAction ACTION_SEND; putExtra EXTRA_STREAM = android.net.Uri.parse { file://" + png + " }; "
            + "putExtra EXTRA_TEXT = I got 1 on #DrawACircle !Download", log);
        Assert.Contains("setType image/jpeg", log);
    }

    [Fact]
    public void BackKeyOpensTheQuitPanelOnWelcomeAndGoesBackElsewhere() {
        // On welcome, Escape opens the quit panel, and a second press closes it.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Contains("Quit", Program.Buttons());
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.DoesNotContain("Quit", Program.Buttons());

        Program.Click("Info");
        Program.Wait(.5f);
        Input.PressKey(KeyCode.Escape);
        Program.Wait(.5f);
        Assert.Equal(new[] { "WelcomePanel" }, Program.Panels());
        Program.Click("Start");
        Draw(3);
        Program.Wait(4);
        // From the result panel, Escape goes back to welcome without opening the quit panel.
        Input.PressKey(KeyCode.Escape);
        Program.Wait(.5f);
        Assert.Equal(new[] { "WelcomePanel" }, Program.Panels());
        Assert.DoesNotContain("Quit", Program.Buttons());

        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Program.Click("Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LinksOpenTheirAddresses() {
        Program.Click("Info");
        string log = Log(() => {
            Program.Click("Facebook");
            Program.Click("Weibo");
            Program.Click("Twitter");
        });
        Assert.Equal("OpenURL https://www.facebook.com/examplestudio/\nOpenURL http://weibo.com/examplegame\nOpenURL https://twitter.com/examplestudio\n", log);
    }

    [Fact]
    public void AnalyticsStartWithTheGame() {
        Assert.Contains("Umeng analytics started: key YOUR_UMENG_APP_KEY, channel Google Play", Log(Launch));
    }

    [Fact]
    public void SoundEffectsPlayTheirClipAtTheirPitch() {
        AudioSource source = stage.TheStageSFX.GetComponent<AudioSource>();
        Program.Click("Start");
        Assert.Equal("Dooo", source.lastPlayed.name);
        Assert.Equal(1, source.pitch);
        WaitForDrawer();
        Assert.Equal("Pop", source.lastPlayed.name);
        Assert.Equal(.5f, source.pitch);
    }
}
