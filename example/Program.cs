/*
 * Drives the game in Unity's place: it registers the scene builders and loads the main menu. It
 * then alternates Host steps and simulated input with direct calls into the menu's scripts. After
 * each stage it prints the active scene, saved preferences, save slots, speech bubble lines and
 * the player's position.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

// The host's part: Unity's player would load the first scene and the player would press keys and buttons.
// Everything that then happens is the scripts' doing; this prints what each step shows.
Scenes.Register();
SceneManager.LoadScene("MainMenu");
// The first step only loads the scene at its end and wakes it; the second runs the new behaviours'
// Start and their updates.
Host.Step();
Host.Step();
Console.WriteLine($"Scene {SceneManager.GetActiveScene().name}: volume {PlayerPrefs.GetFloat("volume")}, boss bar {PlayerPrefs.GetInt("bossHealthBar")}");

Object.FindObjectsOfType<MainUI>()[0].UpdateUI("Play");
SaveUI[] slots = Object.FindObjectsOfType<SaveUI>();
Console.WriteLine($"Play: {string.Join(", ", slots.Select(slot => slot.SaveID.text + (slot.Create.activeSelf ? " (empty)" : "")))}");
slots[0].CreateSave();
Host.Step();
Console.WriteLine($"Created {slots[0].SaveID.text}; scene {SceneManager.GetActiveScene().name}");

Host.Step();
foreach (string line in Scenes.ReadBubble())
    Console.WriteLine($"Bubble: {line}");
Console.WriteLine($"Scene {SceneManager.GetActiveScene().name}");

Host.Step();
Transform player = GameObject.Find("Player").transform;
Host.SetAxis("Horizontal", 1);
Host.Run(0.5f);
Console.WriteLine($"Walked right: player at {player.position}");
Scenes.Tap(KeyCode.Space);
Host.Run(0.2f);
Console.WriteLine($"Jumped: player at {player.position}");
Scenes.Tap(KeyCode.F);
Host.Run(0.1f);
Bullet[] bullets = Object.FindObjectsOfType<Bullet>();
Console.WriteLine($"Shot: {bullets.Length} bullet at {bullets[0].transform.position}");
// Steps one frame at a time, because the scene name changes only at the end of a step in which
// some script asked for a load.
while (SceneManager.GetActiveScene().name == "Kino-Tutorial-01")
    Host.Step();
Console.WriteLine($"Walked into the level changer at {player.position}: scene {SceneManager.GetActiveScene().name}");
Console.WriteLine($"Save 1: level {PlayerPrefs.GetString("CurrentLevel_1")}, deaths {PlayerPrefs.GetInt("NumberOfDeaths_1")}");
