using UnityEngine;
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
}
