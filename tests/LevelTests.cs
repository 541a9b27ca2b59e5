using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void J07_Escape_pauses_and_resumes_and_the_boss_bar_follows_its_setting()
    {
        PlayerPrefs.SetInt("bossHealthBar", 1);
        Load(() => Scenes.LevelUI());
        LevelUI ui = LevelUI.instance;

        Scenes.Tap(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(ui.puaseMenu.activeSelf);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Scenes.Tap(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(ui.puaseMenu.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Scenes.Tap(KeyCode.Escape);
        ui.Resume();
        Assert.Equal(1, Time.timeScale);
        Assert.False(ui.puaseMenu.activeSelf);

        ui.InitHealth(10);
        Assert.True(ui.bossHealth.activeSelf);
        ui.UpdateHealth(4);
        Assert.Equal(0.4f, ui.bossHealthRect.localScale.x, 3);
        ui.bossHealth.SetActive(false);
        PlayerPrefs.SetInt("bossHealthBar", 0);
        ui.InitHealth(10);
        Assert.False(ui.bossHealth.activeSelf);

        ui.Exit();
        Assert.True(Host.quit);
        Scenes.Tap(KeyCode.Escape);
        ui.BackToMenu();
        Host.Step();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void J14_Credits_fade_out_and_Continue_opens_the_channel_then_the_intro()
    {
        string opened = Path.GetTempFileName();
        Environment.SetEnvironmentVariable("XDG_OPEN_LOG", opened);
        Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(AppContext.BaseDirectory + "../../../../stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
        Credits credits = null;
        GameObject cover = null;
        Load(() =>
        {
            new GameObject("GameManager", typeof(GameManager));
            cover = Scenes.Make("Cover", null, typeof(RawImage));
            credits = Scenes.Make("Credits", null, typeof(Credits)).GetComponent<Credits>();
            Host.Set(credits, "rawImage", cover.GetComponent<RawImage>());
        });
        Host.Run(1);
        Assert.Equal(0.78f, cover.GetComponent<RawImage>().color.a, 2);
        Host.Run(4);
        Assert.False(cover.activeSelf);

        credits.Continue();
        Host.Step();
        Assert.Equal("Kino-Tutorial-Intro", Scene);
        for (int wait = 0; wait < 100 && File.ReadAllText(opened) == ""; wait++)
            Thread.Sleep(50);
        Assert.Equal("https://www.twitch.tv/examplechannel\n", File.ReadAllText(opened));
    }
}
