/*
 * Builds the three scenes the example visits, as methods that Register files in Host.scenes by
 * name. Host runs the matching builder when a scene load comes due at the end of a step. Each
 * builder creates objects through Make, fills public fields directly and private serialized ones
 * through Host.Set, and parks templates under the inactive root from Prefabs. Tap and ReadBubble
 * stand in for the player's keys, and each advances the host by whole frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The host's part: the scenes that Unity's editor would have saved, built from the objects and serialized
// fields that their scripts use. Assets are blank placeholders.
public static class Scenes
{
    /// <summary>
    /// Layer index given to every Ground; the masks below shift 1 by it, 1 &lt;&lt; 6 = 64, while
    /// BloodSpawner's objectsLayerID takes the index itself.
    /// </summary>
    public const int groundLayer = 6;
    private static GameObject prefabs;

    public static void Register()
    {
        Host.scenes["MainMenu"] = MainMenu;
        Host.scenes["Kino-Tutorial-Intro"] = KinoTutorialIntro;
        Host.scenes["Kino-Tutorial-01"] = KinoTutorial01;
    }

    /// <summary>
    /// Host runs each builder with its loading flag set, so Wake returns at once and no Awake or
    /// OnEnable runs before the fields below are filled; the roots are woken after the builder
    /// returns.
    /// </summary>
    public static void MainMenu()
    {
        new GameObject("GameManager", typeof(GameManager));
        new GameObject("SoundPlayer", typeof(AudioSource), typeof(SoundPlayer));

        GameObject canvas = new GameObject("Canvas");
        MainUI ui = canvas.AddComponent<MainUI>();
        ui.Menu = Make("Menu", canvas);
        ui.Play = Make("Play", canvas);
        ui.Settings = Make("Settings", canvas);
        ui.Credits = Make("Credits", canvas);
        ui.fullscreenUI = Make("Fullscreen", ui.Settings, typeof(Toggle)).GetComponent<Toggle>();
        ui.bossHealthBarUI = Make("BossHealthBar", ui.Settings, typeof(Toggle)).GetComponent<Toggle>();
        ui.resolutionsUI = Make("Resolutions", ui.Settings, typeof(Dropdown)).GetComponent<Dropdown>();
        ui.volumeUI = Make("Volume", ui.Settings, typeof(Slider)).GetComponent<Slider>();

        GameObject saveUI = Make("SaveUI", Prefabs(), typeof(RectTransform), typeof(SaveUI));
        SaveUI save = saveUI.GetComponent<SaveUI>();
        save.SaveID = Make("SaveID", saveUI, typeof(Text)).GetComponent<Text>();
        save.Deaths = Make("Deaths", saveUI, typeof(Text)).GetComponent<Text>();
        save.LastSave = Make("LastSave", saveUI, typeof(Text)).GetComponent<Text>();
        save.Create = Make("Create", saveUI);
        save.Load = Make("Load", saveUI);
        save.Delete = Make("Delete", saveUI);
        ui.saveUIPrefab = saveUI;
    }

    public static void KinoTutorialIntro()
    {
        LevelUI();
        StartBubble bubble = new GameObject("StartBubble").AddComponent<StartBubble>();
        // Host.Set reaches private fields by reflection, so the name must match the field exactly:
        // an unknown name makes GetField return null and SetValue then throws a
        // NullReferenceException.
        Host.Set(bubble, "icon", new Sprite { name = "Kordus" });
        Host.Set(bubble, "kordusAudio1", new AudioClip { name = "Kordus1" });
        Host.Set(bubble, "kordusAudio2", new AudioClip { name = "Kordus2" });
    }

    public static void KinoTutorial01()
    {
        LevelUI();
        Player();
        // With its centre at y = -1, the floor's top is at -0.5, level with the GroundChecker that
        // Player puts half a unit below the origin.
        Ground(new Vector3(0, -1));
        GameObject changer = Make("LevelChanger", null, typeof(BoxCollider2D), typeof(LevelChanger));
        changer.transform.position = new Vector3(8, 0);
        // Centred at x = 8, the 1 by 20 box spans x 7.5 to 8.5 and y -10 to 10, across the path of
        // a player walking right from the origin.
        changer.GetComponent<BoxCollider2D>().size = new Vector2(1, 20);
        // No builder is registered under Kino-Tutorial-02, so loading it leaves only the objects
        // kept across loads.
        Host.Set(changer.GetComponent<LevelChanger>(), "nextLevel", "Kino-Tutorial-02");
    }

    // A floor on the ground layer, 40 wide, its top half a unit above _position.
    public static GameObject Ground(Vector3 _position)
    {
        GameObject ground = Make("Ground", null, typeof(BoxCollider2D));
        ground.layer = groundLayer;
        ground.transform.position = _position;
        ground.GetComponent<BoxCollider2D>().size = new Vector2(40, 1);
        return ground;
    }

    // The level's canvas: skipping, death and pause screens, the boss's health bar and the speech bubble.
    public static LevelUI LevelUI()
    {
        GameObject canvas = new GameObject("LevelUI");
        LevelUI ui = canvas.AddComponent<LevelUI>();
        ui.skippingScreen = Make("SkippingScreen", canvas);
        ui.deathScreen = Make("DeathScreen", canvas);
        ui.puaseMenu = Make("PauseMenu", canvas);
        ui.bossHealth = Make("BossHealth", canvas);
        ui.bossHealthRect = Make("Bar", ui.bossHealth, typeof(RectTransform)).GetComponent<RectTransform>();
        GameObject bubble = Make("SpeechBubble", canvas, typeof(AudioSource), typeof(SpeechBubble));
        ui.speechBubble = bubble.GetComponent<SpeechBubble>();
        ui.speechBubble.icon = Make("Icon", bubble, typeof(Image)).GetComponent<Image>();
        ui.speechBubble.text = Make("Text", bubble, typeof(Text)).GetComponent<Text>();
        ui.speechBubble.continueObject = Make("Continue", bubble);
        // These start hidden; ReadBubble treats the bubble's active state as the sign that it is
        // still speaking.
        foreach (GameObject hidden in new[] { ui.skippingScreen, ui.deathScreen, ui.puaseMenu, ui.bossHealth, bubble })
            hidden.SetActive(false);
        return ui;
    }

    // The walking player at the origin, standing on the ground layer, with his gun, bullets and blood.
    public static Player Player()
    {
        GameObject player = Make("Player", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Player));
        player.tag = "Player";
        Make("Body", player, typeof(SpriteRenderer), typeof(Animator));
        Player script = player.GetComponent<Player>();
        Host.Set(script, "groundChecker", Make("GroundChecker", player, new Vector3(0, -0.5f)).transform);
        Host.Set(script, "gunPosition", Make("Gun", player, new Vector3(0.5f, 0)).transform);
        // FieldInfo.SetValue applies no user-defined conversion, so the mask of 64 is cast to
        // LayerMask before it is boxed.
        Host.Set(script, "groundMask", (LayerMask)(1 << groundLayer));
        Host.Set(script, "bullet", BulletPrefab());
        Host.Set(script, "bloodSpawner", BloodPrefab());
        return script;
    }

    public static GameObject BulletPrefab()
    {
        GameObject bullet = Make("Bullet", Prefabs(), typeof(BoxCollider2D), typeof(Bullet));
        bullet.tag = "Bullet";
        bullet.GetComponent<BoxCollider2D>().size = new Vector2(0.12f, 0.03f);
        bullet.GetComponent<Bullet>().layerMask = 1 << groundLayer;
        return bullet;
    }

    public static GameObject BloodPrefab()
    {
        GameObject blood = Make("BloodSpawner", Prefabs(), typeof(ParticleSystem), typeof(BloodSpawner));
        blood.GetComponent<BloodSpawner>().objectsLayerID = groundLayer;
        blood.GetComponent<BloodSpawner>().splatPrefab = Make("Splat", Prefabs(), typeof(SpriteRenderer));
        return blood;
    }

    // Prefabs are kept under an inactive object: they never run, and their clones start active.
    public static GameObject Prefabs()
    {
        if (!prefabs)
        {
            prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
        }
        return prefabs;
    }

    // A key pressed for one frame.
    public static void Tap(KeyCode _key)
    {
        // Press marks the key both held and down, so scripts see GetKeyDown during this one step,
        // whose end clears it; the up event from Release is only seen during the next step.
        Host.Press(_key);
        Host.Step();
        Host.Release(_key);
    }

    // Waits for each line of the speech bubble to be typed and presses Enter after it, until the bubble hides.
    public static List<string> ReadBubble()
    {
        // global:: is needed because inside Scenes the name LevelUI means the method above, not
        // the type.
        SpeechBubble bubble = global::LevelUI.instance.speechBubble;
        List<string> lines = new List<string>();
        // Ends at once with no lines if the bubble is not active yet; the cap of 10000 frames is
        // 200 s of game time at a time scale of 1.
        for (int frame = 0; frame < 10000 && bubble.gameObject.activeSelf; frame++)
        {
            Host.Step();
            if (bubble.continueObject.activeSelf)
            {
                // Each line read costs two steps: the one above and the one inside Tap.
                lines.Add(bubble.text.text);
                Tap(KeyCode.Return);
            }
        }
        return lines;
    }

    public static GameObject Make(string _name, GameObject _parent, params Type[] _components)
    {
        return Make(_name, _parent, Vector3.zero, _components);
    }

    public static GameObject Make(string _name, GameObject _parent, Vector3 _localPosition, params Type[] _components)
    {
        // The constructor adds the components, and localPosition is set after SetParent so that it
        // is relative to the new parent; a null parent leaves a root object.
        GameObject gameObject = new GameObject(_name, _components);
        gameObject.transform.SetParent(_parent ? _parent.transform : null);
        gameObject.transform.localPosition = _localPosition;
        return gameObject;
    }
}
