/*
 * Loads the real main menu and checks its settings, save slots, level changes and death counting
 * against PlayerPrefs and the GameManager. LoadMenu registers the scenes, loads MainMenu and steps
 * two frames before returning the first MainUI. Slot picks a save slot by its 1-based id among the
 * children of the Play panel. Restarting the game is simulated by destroying the GameManager, so
 * the next menu builds a fresh one that reads the slot back from its stored data.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : Play
{
    private static MainUI LoadMenu()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Host.Step();
        Host.Step();
        return Object.FindObjectsOfType<MainUI>()[0];
    }

    /// <summary>
    /// Slot id n is child n − 1, so ids run from 1 to the number of children.
    /// </summary>
    private static SaveUI Slot(MainUI _ui, int _id) => _ui.Play.transform.GetChild(_id - 1).GetComponent<SaveUI>();

    [Fact]
    public void J01_Main_menu_stores_first_settings_builds_slots_and_applies_changes()
    {
        // On the first run the menu stores volume 0.5 and boss bar 1, shows them, opens on the
        // Menu panel and labels three slots.
        MainUI ui = LoadMenu();
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("volume"));
        Assert.Equal(1, PlayerPrefs.GetInt("bossHealthBar"));
        Assert.Equal(0.5f, ui.volumeUI.value);
        Assert.True(ui.bossHealthBarUI.isOn);
        Assert.True(ui.Menu.activeSelf && !ui.Play.activeSelf && !ui.Settings.activeSelf && !ui.Credits.activeSelf);
        ui.UpdateUI("Credits");
        Assert.True(!ui.Menu.activeSelf && !ui.Play.activeSelf && !ui.Settings.activeSelf && ui.Credits.activeSelf);
        Assert.Equal(new[] { "Save 1", "Save 2", "Save 3" }, Enumerable.Range(1, 3).Select(id => Slot(ui, id).SaveID.text));

        // The second resolution is selected by default. Picking the first applies 1280 × 720.
        Assert.Equal(new[] { "1280 X 720", "1920 X 1080" }, ui.resolutionsUI.options.Select(option => option.text));
        Assert.Equal(1, ui.resolutionsUI.value);
        ui.resolutionsUI.value = 0;
        ui.ChangeResolution();
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
        ui.fullscreenUI.isOn = false;
        ui.ChangeFullscreen();
        Assert.False(Screen.fullScreen);
        ui.bossHealthBarUI.isOn = false;
        ui.ChangeBossHealthBar();
        Assert.Equal(0, PlayerPrefs.GetInt("bossHealthBar"));
        // Changing the volume updates both the running SoundPlayer and the stored value.
        ui.volumeUI.value = 0.2f;
        ui.ChangeVolume();
        Assert.Equal(0.2f, SoundPlayer.instance.audioSource.volume);
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("volume"));
        ui.Exit();
        Assert.True(Host.quit);
    }

    [Fact]
    public void Settings_stored_before_are_kept_and_shown()
    {
        // Values stored before the menu loads are shown instead of the defaults.
        PlayerPrefs.SetFloat("volume", 0.3f);
        PlayerPrefs.SetInt("bossHealthBar", 0);
        MainUI ui = LoadMenu();
        Assert.Equal(0.3f, ui.volumeUI.value);
        Assert.False(ui.bossHealthBarUI.isOn);
    }

    [Fact]
    public void J02_Save_slot_is_created_loaded_and_deleted()
    {
        SaveUI slot = Slot(LoadMenu(), 2);
        Assert.True(slot.Create.activeSelf && !slot.Load.activeSelf && !slot.Delete.activeSelf);
        // Creating a save opens the intro. Changing level and pressing R then records one death
        // for slot 2.
        slot.CreateSave();
        Host.Step();
        Assert.Equal("Kino-Tutorial-Intro", Scene);
        GameManager.instance.ChangeLevel("Kino-Tutorial-01");
        Host.Step();
        Host.Step();
        Scenes.Tap(KeyCode.R);

        // The game starts again: a new GameManager reads the slot
        Object.Destroy(GameManager.instance.gameObject);
        Host.Step();
        slot = Slot(LoadMenu(), 2);
        Assert.True(!slot.Create.activeSelf && slot.Load.activeSelf && slot.Delete.activeSelf);
        Assert.Equal("1", slot.Deaths.text);
        Assert.NotEqual("", slot.LastSave.text);
        slot.LoadSave();
        Host.Step();
        Assert.Equal("Kino-Tutorial-01", Scene);
        Assert.Equal((2, 1), (GameManager.instance.saveID, GameManager.instance.numberOfDeaths));

        slot = Slot(LoadMenu(), 2);
        slot.DeleteSave();
        Assert.True(slot.Create.activeSelf && !slot.Load.activeSelf && !slot.Delete.activeSelf);
        // After DeleteSave, LoadData for the same slot finds nothing and shows empty text.
        slot.LoadData(2);
        Assert.Equal("", slot.Deaths.text);
    }

    [Fact]
    public void J03_Level_changer_and_skipper_move_on_and_R_counts_a_death()
    {
        Scenes.Register();
        Load(() => new GameObject("GameManager", typeof(GameManager)));
        // Slot 3 has its level and deaths stored under keys ending in "_3".
        GameManager.instance.saveID = 3;
        GameManager.instance.ChangeLevel("Kino-Tutorial-01");
        Host.Step();
        Host.Step();
        GameObject player = GameObject.Find("Player");
        // Moving the player to x 8 triggers the level change, which also stores the new level for
        // the slot.
        player.transform.position = new Vector3(8, 0);
        Host.Step();
        Assert.Equal("Kino-Tutorial-02", Scene);
        Assert.Equal("Kino-Tutorial-02", PlayerPrefs.GetString("CurrentLevel_3"));

        GameManager.instance.ChangeLevel("Kino-Tutorial-01");
        Host.Step();
        Host.Step();
        player = GameObject.Find("Player");
        // R reloads the level, replacing the old player, and counts one death.
        Scenes.Tap(KeyCode.R);
        Assert.Equal("Kino-Tutorial-01", Scene);
        Assert.False(player);
        Assert.Equal(1, PlayerPrefs.GetInt("NumberOfDeaths_3"));

        Load(() =>
        {
            Scenes.LevelUI();
            Host.Set(Scenes.Make("Skipper", null, typeof(BoxCollider2D), typeof(LevelSkipper)).GetComponent<LevelSkipper>(), "nextLevel", "Sklep-01");
            Scenes.Make("Player", null, typeof(BoxCollider2D)).tag = "Player";
        });
        // The skipper shows its screen. The next level loads between 3.9 s and 4.1 s.
        Host.Step();
        Assert.True(LevelUI.instance.skippingScreen.activeSelf);
        Host.Run(3.9f);
        Assert.Equal("Test", Scene);
        Host.Run(0.2f);
        Assert.Equal("Sklep-01", Scene);
    }

    [Fact]
    public void R_without_a_GameManager_reloads_the_active_scene()
    {
        // With no GameManager, R still reloads the active scene, and a new Player replaces the
        // destroyed one.
        Load(Scenes.KinoTutorial01, "Kino-Tutorial-01");
        Host.Step();
        GameObject player = GameObject.Find("Player");
        Scenes.Tap(KeyCode.R);
        Assert.Equal("Kino-Tutorial-01", Scene);
        Assert.False(player);
        Assert.True(GameObject.Find("Player"));
    }
}
