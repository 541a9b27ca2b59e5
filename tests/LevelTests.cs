/*
 * Covers level-wide systems, each test building only the objects it needs: pause menu and boss
 * bar, credits, speech bubbles and outro, music playback, the developer menu and camera bounds.
 * Some tests set up the process environment first, such as PATH, a log file, the working directory
 * or the screen resolution, before loading their scene.
 */
using System;
using System.Collections.Generic;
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

        // Escape toggles the pause: time stops, the menu shows and the cursor is freed. A second
        // press undoes all of it, and Resume undoes a third press.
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

        // InitHealth shows the bar only when the setting is 1, and UpdateHealth(4) out of 10
        // scales it to 0.4.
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
        // BackToMenu puts the time scale back to 1 even from a paused game.
        ui.BackToMenu();
        Host.Step();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void J14_Credits_fade_out_and_Continue_opens_the_channel_then_the_intro()
    {
        string opened = Path.GetTempFileName();
        // The stub directory is put first on PATH, so the open command started by Continue is
        // found there and writes its argument to the temporary log.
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
        // The cover fades to about 0.78 alpha after 1 s and is switched off by 5 s.
        Host.Run(1);
        Assert.Equal(0.78f, cover.GetComponent<RawImage>().color.a, 2);
        Host.Run(4);
        Assert.False(cover.activeSelf);

        credits.Continue();
        Host.Step();
        Assert.Equal("Kino-Tutorial-Intro", Scene);
        // The log can still be empty after the scene changes, so it is polled up to 100 times, 50
        // ms apart.
        for (int wait = 0; wait < 100 && File.ReadAllText(opened) == ""; wait++)
            Thread.Sleep(50);
        Assert.Equal("https://www.twitch.tv/examplechannel\n", File.ReadAllText(opened));
    }

    [Fact]
    public void J08_Speech_bubble_types_each_line_and_its_end_moves_the_story_on()
    {
        Scenes.Register();
        // The stored volume of 0.4 must reach the bubble's audio source.
        PlayerPrefs.SetFloat("volume", 0.4f);
        Load(() =>
        {
            new GameObject("GameManager", typeof(GameManager));
            Scenes.KinoTutorialIntro();
        });
        // The first frame shows one typed character. 0.16 s later three are shown, with the first
        // line's icon and voice clip.
        Host.Step();
        SpeechBubble bubble = LevelUI.instance.speechBubble;
        Assert.Equal("J", bubble.text.text);
        Host.Run(0.16f);
        Assert.Equal("Jed", bubble.text.text);
        Assert.Equal("Kordus", bubble.icon.sprite.name);
        Assert.Equal("Kordus1", bubble.audioSource.clip.name);
        Assert.True(bubble.audioSource.isPlaying);
        Assert.Equal(0.4f, bubble.audioSource.volume);
        // ReadBubble gathers the bubble's lines. Finishing them moves to the second clip and then
        // to the next level.
        List<string> lines = Scenes.ReadBubble();
        Assert.Equal(new[] { "Jednoho obvyklého večera stál stream za hovno,", "a proto se Vojtěch druhý den vypravil do kina..." }, lines);
        Assert.Equal("Kordus2", bubble.audioSource.clip.name);
        Assert.Equal("Kino-Tutorial-01", Scene);

        Rigidbody2D player = null;
        Load(() =>
        {
            Scenes.LevelUI();
            player = Scenes.Make("Player", null, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
            Host.Set(Scenes.Make("Outro", null, typeof(MadmonqPartyOutro)).GetComponent<MadmonqPartyOutro>(), "playerRigidbody2D", player);
        });
        // The outro's bubble holds one line, and the player is given a velocity of (5, 2). The
        // scene stays "Test" at 4.4 s and changes by 4.6 s.
        Host.Step();
        Assert.Equal(new[] { "Vypadni a už se nevracej!" }, Scenes.ReadBubble());
        Assert.Equal((5, 2), (player.velocity.x, player.velocity.y));
        Host.Run(4.4f);
        Assert.Equal("Test", Scene);
        Host.Run(0.2f);
        Assert.Equal("Sklep-01", Scene);
    }

    [Fact]
    public void J15_One_SoundPlayer_plays_each_level_track_from_the_Sounds_folder()
    {
        // A temporary folder becomes the working directory, with a three-byte Kino.ogg under
        // Sounds, so SoundPlayer reads the track from that relative path.
        string folder = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(folder + "/Sounds");
        File.WriteAllBytes(folder + "/Sounds/Kino.ogg", new byte[] { 1, 2, 3 });
        Directory.SetCurrentDirectory(folder);
        Host.scenes["MainMenu"] = () => new GameObject("SoundPlayer", typeof(AudioSource), typeof(SoundPlayer));
        // Each lambda captures its own track, giving one level that plays "Kino" and one with an
        // empty track.
        foreach (string track in new[] { "Kino", "" })
            Host.scenes["Level " + track] = () => Host.Set(new GameObject("SoundTrack").AddComponent<SoundTrack>(), "sound", track);
        Load(Host.scenes["MainMenu"]);
        AudioSource music = SoundPlayer.instance.audioSource;

        // The clip is named after the track and is looped.
        Load(Host.scenes["Level Kino"]);
        Host.Run(0.04f);
        Assert.Equal(("Kino", 3), (music.clip.name, music.clip.samples));
        Assert.True(music.loop && music.isPlaying);
        AudioClip clip = music.clip;
        // Going back to the menu and into the level again keeps a single SoundPlayer and the same
        // clip object.
        Load(Host.scenes["MainMenu"]);
        Load(Host.scenes["Level Kino"]);
        Host.Run(0.04f);
        Assert.Same(clip, music.clip);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<SoundPlayer>());
        // A level with an empty track stops the music, and the Kino level starts it again.
        Load(Host.scenes["Level "]);
        Host.Step();
        Assert.False(music.isPlaying);
        Load(Host.scenes["Level Kino"]);
        Host.Run(0.04f);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void J16_Developer_menu_saves_and_loads_the_player_position_and_changes_level()
    {
        Load(() =>
        {
            new GameObject("DevMenu", typeof(DevMenu));
            Scenes.Make("Player", null);
        });
        // F7 opens the menu only while LeftShift is held, and it frees the cursor.
        Host.Press(KeyCode.LeftShift);
        Scenes.Tap(KeyCode.F7);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Transform player = GameObject.Find("Player").transform;
        player.position = new Vector3(1, 2);
        // Save stores the position (1, 2). Load brings the player back there after it is moved.
        Host.Click("Save");
        Host.Step();
        player.position = new Vector3(5, 5);
        Host.Click("Load");
        Host.Step();
        Assert.Equal(new Vector3(1, 2), player.position);
        Host.Type("Sklep-01");
        Host.Click("Change Level");
        Host.Step();
        Assert.Equal("Sklep-01", Scene);
    }

    [Fact]
    public void J17_Camera_follows_the_player_within_its_bounds_widened_by_the_aspect()
    {
        // At 1280 × 1024 the aspect is 1.25.
        Screen.SetResolution(1280, 1024, true);
        Transform camera = null, player = null;
        Load(() =>
        {
            GameObject rig = Scenes.Make("Rig", null, typeof(PlayerCamera));
            camera = Scenes.Make("Camera", rig, new Vector3(0, 0, -10), typeof(Camera)).transform;
            Host.Set(rig.GetComponent<PlayerCamera>(), "playerCamera", camera);
            Host.Set(rig.GetComponent<PlayerCamera>(), "min", Scenes.Make("Min", null, new Vector3(-10, -2)).transform);
            Host.Set(rig.GetComponent<PlayerCamera>(), "max", Scenes.Make("Max", null, new Vector3(10, 4)).transform);
            player = Scenes.Make("Player", null, new Vector3(3, 1)).transform;
        });
        // Inside the bounds the camera sits on the player and keeps its z of -10.
        Host.Step();
        Assert.Equal(new Vector3(3, 1, -10), camera.position);
        player.position = new Vector3(100, 100);
        Host.Step();
        // Y is clamped to 4 and -2. X goes past 10 and -10 by (1.778612 − 1.25) × 5 ≈ 2.643, so it
        // reaches about ±12.643.
        Assert.Equal(new Vector3(10 + (1.778612f - 1.25f) * 5, 4, -10), camera.position);
        player.position = new Vector3(-100, -100);
        Host.Step();
        Assert.Equal(new Vector3(-10 - (1.778612f - 1.25f) * 5, -2, -10), camera.position);
    }
}
