/*
 * Drives each boss component through scripted frames: the scene is built inside Load, references
 * are wired with Host.Set, time moves with Host.Step and Host.Run, and contacts come from Hit. The
 * Boss helper gives every boss the sprite, collider, particle system and BossAnimator it relies
 * on, plus animations from Paths, so a test can then replace or replay animations and follow
 * BossAnimator's onTrigger and onFinished events. Assertions check positions, health-bar scale,
 * colours, active objects and scene names at chosen moments. The durations in the Run calls are
 * tied to the speeds and delays of the components under test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;
using Object = UnityEngine.Object;

public class BossTests : Play
{
    // Animations that go to _point and back to the start, at _speed units a second.
    private static List<BossAnimator.Animation> Paths(int _count, Vector3 _point, float _speed)
    {
        // Each animation visits its two points in turn. With _point (1,0) and speed 10, each leg
        // is 1 unit and takes 0.1 s, so one whole animation lasts 0.2 s.
        return Enumerable.Range(0, _count).Select(index => new BossAnimator.Animation { points = { _point, Vector3.zero }, speed = _speed }).ToList();
    }

    /// <summary>
    /// The caller's _components are placed before the shared set, and T comes last. Every animation
    /// gets the same 0.2 s path, so tests that need other timings, such as the Coomer test,
    /// overwrite the animations after the boss is made.
    /// </summary>
    private static GameObject Boss<T>(string _name, int _animations, params System.Type[] _components)
    {
        GameObject boss = Scenes.Make(_name, null, _components.Concat(new[] { typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(ParticleSystem), typeof(BossAnimator), typeof(T) }).ToArray());
        Host.Set(boss.GetComponent<BossAnimator>(), "animations", Paths(_animations, new Vector3(1, 0), 10));
        return boss;
    }

    [Fact]
    public void BossAnimator_raises_each_point_then_the_end_and_Stop_halts_it()
    {
        BossAnimator animator = null;
        // This animator stands alone with no boss script, so nothing but the test starts or chains
        // its animations.
        Load(() => animator = Scenes.Make("Boss", null, typeof(BossAnimator)).GetComponent<BossAnimator>());
        Host.Set(animator, "animations", Paths(2, new Vector3(1, 0), 10));
        List<string> events = new List<string>();
        animator.onTrigger += (index, point) => events.Add($"{index}:{point}");
        animator.onFinished += index => events.Add($"end {index}, now {animator.currentIndex}");

        // Trace: after 0.12 s the first leg (0.1 s) is done and point 0 is raised. After 0.24 s
        // the way back is done too, so point 1 and then the end are raised, and by the time
        // onFinished runs, currentIndex already reads -1.
        animator.Play(1);
        Host.Run(0.12f);
        Assert.Equal(new[] { "1:0" }, events);
        Host.Run(0.12f);
        Assert.Equal(new[] { "1:0", "1:1", "end 1, now -1" }, events);
        // Playing index 0 for 0.06 s moves 0.06 × 10 = 0.6 units toward (1,0). Stop must freeze it
        // there, so the next 0.2 s adds neither movement nor events.
        animator.Play(0);
        Host.Run(0.06f);
        animator.Stop();
        Host.Run(0.2f);
        Assert.Equal(0.6f, animator.transform.localPosition.x, 3);
        Assert.Equal(3, events.Count);
    }

    [Fact]
    public void J09_Absinth_attacks_in_turns_and_dies_after_ten_touches()
    {
        // With this setting at 1, the boss health bar is shown and its scale can be checked.
        PlayerPrefs.SetInt("bossHealthBar", 1);
        GameObject boss = null, exit = null;
        Load(() =>
        {
            Scenes.LevelUI();
            // The player stands at x 3, and the hammer check below expects the hammer within half
            // a unit to its right.
            Scenes.Make("Player", null, new Vector3(3, 0), typeof(BoxCollider2D)).tag = "Player";
            boss = Boss<Absinth>("Absinth", 1);
            GameObject spikes = Scenes.Make("Spikes", boss, typeof(BossSpikeRotator));
            Scenes.Make("Spike", spikes, new Vector3(0, 2), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(BossSpike));
            Host.Set(boss.GetComponent<Absinth>(), "lightsaberPrefab", Scenes.Make("Lightsaber", Scenes.Prefabs(), typeof(Lightsaber)));
            Host.Set(boss.GetComponent<Absinth>(), "mjolnirPrefab", Scenes.Make("Mjolnir", Scenes.Prefabs(), typeof(BoxCollider2D), typeof(FlyingMjolnir)));
            Host.Set(boss.GetComponent<Absinth>(), "exit", exit = Scenes.Make("Exit", null));
            exit.SetActive(false);
        });
        BossAnimator animator = boss.GetComponent<BossAnimator>();
        int loops = 0;
        animator.onFinished += index => loops++;
        // A single frame is enough for the boss to switch the health bar on.
        Host.Step();
        Assert.True(LevelUI.instance.bossHealth.activeSelf);
        // After 1.8 s animation 0 is running, and exactly one hammer hangs at y 5.5 over the
        // player, with no saber yet.
        Host.Run(1.8f);
        Assert.Equal(0, animator.currentIndex);
        FlyingMjolnir hammer = Object.FindObjectsOfType<FlyingMjolnir>().Single();
        Assert.Equal(5.5f, hammer.transform.position.y);
        Assert.InRange(hammer.transform.position.x, 3, 3.5f);
        Assert.Empty(Object.FindObjectsOfType<Lightsaber>());

        // 13.3 s more still brings no saber. WaitFor then allows up to 2.2 s for one to appear,
        // and the saber must move right within one frame. By then more than ten animations have
        // finished, and animation 0 is playing again.
        Host.Run(13.3f);
        Assert.Empty(Object.FindObjectsOfType<Lightsaber>());
        Lightsaber saber = WaitFor<Lightsaber>(2.2f);
        float x = saber.transform.position.x;
        Host.Step();
        Assert.True(saber.transform.position.x > x);
        Assert.True(loops > 10 && animator.currentIndex == 0);

        // Health starts at 10 touches, so one touch scales the bar to 0.9. The damage tint wears
        // off in under 0.2 s.
        Hit(boss, "Player");
        Assert.Equal(0.9f, LevelUI.instance.bossHealthRect.localScale.x, 3);
        Assert.NotEqual(Color.white, boss.GetComponent<SpriteRenderer>().color);
        Host.Run(0.2f);
        Assert.Equal(Color.white, boss.GetComponent<SpriteRenderer>().color);
        // Nine more touches make ten. One frame later the death particles play, the Spikes child
        // and the collider are gone, and the animator has stopped.
        for (int touch = 0; touch < 9; touch++)
            Hit(boss, "Player");
        Host.Step();
        Assert.True(boss.GetComponent<ParticleSystem>().isPlaying);
        Assert.Null(boss.transform.Find("Spikes"));
        Assert.Null(boss.GetComponent<BoxCollider2D>());
        Assert.Equal(-1, animator.currentIndex);
        // The exit appears between 9.8 s and 10.1 s after the death, and no animation restarts
        // meanwhile.
        Host.Run(9.8f);
        Assert.False(exit.activeSelf);
        Host.Run(0.3f);
        Assert.True(exit.activeSelf);
        Assert.Equal(-1, animator.currentIndex);
    }

    [Fact]
    public void BossSpike_breaks_after_five_hammers_and_rotates_every_five_seconds()
    {
        GameObject spikes = null;
        Load(() => Scenes.Make("Spike", spikes = Scenes.Make("Spikes", null, typeof(BossSpikeRotator)), typeof(SpriteRenderer), typeof(BossSpike)));
        Host.Run(5.6f);
        Assert.Equal(90, spikes.transform.eulerAngles.z, 1);
        GameObject spike = spikes.transform.GetChild(0).gameObject;
        // The collider is added only after the rotation check, so the spike can take hammer
        // contacts.
        spike.AddComponent<BoxCollider2D>();
        for (int hammer = 0; hammer < 4; hammer++)
            Hit(spike, "Mjolnir");
        // Four hammers leave the spike tinted but alive. The fifth destroys it, and after one
        // frame Unity's overloaded bool reports the object as gone.
        Assert.NotEqual(Color.white, spike.GetComponent<SpriteRenderer>().color);
        Hit(spike, "Mjolnir");
        Host.Step();
        Assert.False(spike);
    }

    [Fact]
    public void J11_Coomer_chains_moves_throws_popcorn_loses_its_mask_and_sinks_at_death()
    {
        PlayerPrefs.SetInt("bossHealthBar", 1);
        GameObject boss = null, mask = null;
        Player player = null;
        Load(() =>
        {
            new GameObject("GameManager", typeof(GameManager));
            Scenes.LevelUI();
            player = Scenes.Player();
            player.transform.position = new Vector3(-6, 0);
            boss = Boss<Coomer>("Coomer", 10, typeof(Animator));
            mask = Scenes.Make("Mask", boss);
            GameObject popcorn = Scenes.Make("Popcorn", Scenes.Prefabs(), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Popcorn));
            popcorn.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
            Host.Set(boss.GetComponent<Coomer>(), "popcorn", popcorn);
            // Animations 2, 3 and 9 last the whole fight; the others end at once
            List<BossAnimator.Animation> animations = Paths(10, Vector3.zero, 10);
            foreach (int slow in new[] { 2, 3, 9 })
                animations[slow] = Paths(1, new Vector3(0, 100), 0.01f)[0];
            Host.Set(boss.GetComponent<BossAnimator>(), "animations", animations);
        });
        BossAnimator animator = boss.GetComponent<BossAnimator>();
        ParticleSystem particles = boss.GetComponent<ParticleSystem>();
        Transform bar = LevelUI.instance.bossHealthRect;
        // On the first frame the boss starts animation 3 by itself.
        Host.Step();
        Assert.Equal(3, animator.currentIndex);
        List<string> chain = new List<string>();
        // The entry is written inside onFinished, so currentIndex shows which animation the boss
        // chained next.
        animator.onFinished += index => chain.Add($"{index} then {animator.currentIndex}");
        // Animation 0 ends at once and leads to 1, and 1 leads to 2. Animation 2 never ends, so
        // the chain stops there. The particles stay off until animation 4 is played.
        animator.Play(0);
        Host.Run(0.2f);
        Assert.Equal(new[] { "0 then 1", "1 then 2" }, chain);
        Assert.False(particles.isPlaying);
        animator.Play(4);
        Host.Step();
        Assert.True(particles.isPlaying);

        Popcorn corn = null;
        // Popcorn appears only on some plays of animation 6, so it is retried up to 30 times.
        // Animation 2 then holds the boss still.
        for (int times = 0; times < 30 && !corn; times++)
        {
            animator.Play(6);
            Host.Run(0.06f);
            corn = Object.FindObjectsOfType<Popcorn>().FirstOrDefault();
        }
        animator.Play(2);
        Host.Run(0.2f);
        // Health is 88. Three bullets on the popcorn take one point (87/88), and a bullet on the
        // boss takes two (85/88).
        for (int shot = 0; shot < 3; shot++)
            Hit(corn.gameObject, "Bullet");
        Assert.Equal(87 / 88f, bar.localScale.x, 3);
        Hit(boss, "Bullet");
        Assert.Equal(85 / 88f, bar.localScale.x, 3);
        // 34 more bullets take 68 points and leave 17, and the mask stays on. The next bullet
        // leaves 15 and drops the mask, which gains a Rigidbody2D.
        for (int shot = 0; shot < 34; shot++)
            Hit(boss, "Bullet");
        Assert.Equal(boss.transform, mask.transform.parent);
        Hit(boss, "Bullet");
        Assert.Null(mask.transform.parent);
        Assert.NotNull(mask.GetComponent<Rigidbody2D>());

        // A particle hit on the player opens the death screen. The boss still takes bullets
        // afterwards.
        Host.ParticleHit(particles, player.GetComponent<BoxCollider2D>(), player.transform.position);
        Assert.True(LevelUI.instance.deathScreen.activeSelf);
        // Eight bullets take 16 points from the 15 left, which kills the boss. One frame later it
        // is darkened and its Animator is frozen.
        for (int shot = 0; shot < 8; shot++)
            Hit(boss, "Bullet");
        Host.Step();
        Assert.Equal(0.41f, boss.GetComponent<SpriteRenderer>().color.r, 3);
        Assert.Equal(0, boss.GetComponent<Animator>().speed);
        // Within 5 s the boss sinks to y -10 or below, a two-line bubble is read, and the next
        // scene loads.
        Host.Run(5);
        Assert.True(boss.transform.position.y <= -10);
        Assert.Equal(2, Scenes.ReadBubble().Count);
        Assert.Equal("Byt-01", Scene);
    }

    [Fact]
    public void J12_TriHard_rides_the_toxic_wall_until_45_bullets_kill_it()
    {
        PlayerPrefs.SetInt("bossHealthBar", 1);
        GameObject wall = null, boss = null;
        Transform player = null;
        Load(() =>
        {
            new GameObject("GameManager", typeof(GameManager));
            Scenes.LevelUI();
            player = Scenes.Make("Player", null, new Vector3(5, 0), typeof(BoxCollider2D)).transform;
            player.tag = "Player";
            Scenes.Make("Body", player.gameObject, typeof(SpriteRenderer));
            wall = Scenes.Make("ToxicWall", null, typeof(Tilemap), typeof(ToxicWall));
            boss = Scenes.Make("TriHard", wall, new Vector3(11.25f, 2.5f), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TriHard));
            boss.SetActive(false);
            Host.Set(wall.GetComponent<ToxicWall>(), "triHard", boss);
            Host.Set(boss.GetComponent<TriHard>(), "toxicWall", wall.GetComponent<ToxicWall>());
            Host.Set(boss.GetComponent<TriHard>(), "fireworkPrefab", Scenes.Make("Firework", Scenes.Prefabs()));
            SmoothTeleport teleport = Scenes.Make("Teleport", null, new Vector3(9, 0), typeof(BoxCollider2D), typeof(SmoothTeleport)).GetComponent<SmoothTeleport>();
            teleport.GetComponent<BoxCollider2D>().isTrigger = true;
            Host.Set(teleport, "player", player);
            Host.Set(teleport, "toxicWall", wall.transform);
            Host.Set(teleport, "position", new Vector3(20, 0));
        });
        // Counts spawned fireworks anywhere under the wall, since they are parented to it.
        int Fireworks() => wall.transform.GetComponentsInChildren<Transform>().Count(part => part.name == "Firework(Clone)");
        // The wall activates the boss after more than 0.2 s, on the next frame.
        Host.Run(0.2f);
        Assert.False(boss.activeSelf);
        Host.Step();
        Assert.True(boss.activeSelf);
        float x = wall.transform.position.x;
        // The wall first moves 3.8 units a second. The first firework comes between 1 s and 1.4 s.
        Host.Run(1);
        Assert.Equal(3.8f, wall.transform.position.x - x, 1);
        Assert.Equal(0, Fireworks());
        Host.Run(0.4f);
        Assert.Equal(1, Fireworks());
        // 13.8 s later there are 11 fireworks. The wall has turned to the given green and now
        // moves 5.3 units a second.
        Host.Run(13.8f);
        Assert.Equal(11, Fireworks());
        Assert.Equal(new Color(0, 1, 0.149f, 0.745f).ToString(), wall.GetComponent<Tilemap>().color.ToString());
        x = wall.transform.position.x;
        Host.Run(1);
        Assert.Equal(5.3f, wall.transform.position.x - x, 1);
        // After 9.2 s more no firework has been added, and the wall's green channel has fallen to
        // 0.596.
        Host.Run(9.2f);
        Assert.Equal(11, Fireworks());
        Assert.Equal(0.596f, wall.GetComponent<Tilemap>().color.g, 3);

        x = wall.transform.position.x;
        // Stepping into the trigger puts the player at x 29, and the wall jumps more than 20 units
        // along with it.
        player.position = new Vector3(9, 0);
        Host.Step();
        Assert.Equal(29, player.position.x);
        Assert.True(wall.transform.position.x > x + 20);
        // Health is 45 bullets, so 44 leave 1/45 of the bar and the 45th kills the boss.
        for (int shot = 0; shot < 44; shot++)
            Hit(boss, "Bullet");
        Assert.Equal(1 / 45f, LevelUI.instance.bossHealthRect.localScale.x, 3);
        Hit(boss, "Bullet");
        SpriteRenderer body = player.Find("Body").GetComponent<SpriteRenderer>();
        x = wall.transform.position.x;
        // After the death the wall stays put. The "Test" scene holds for 11 s, and within one more
        // second the player body fades to alpha 0.1 or less while the next level loads.
        Host.Run(11);
        Assert.Equal(x, wall.transform.position.x);
        Assert.Equal("Test", Scene);
        Host.Run(1);
        Assert.True(body.color.a <= 0.1f);
        Assert.Equal("MadmonqParty-01", Scene);
    }

    [Fact]
    public void J10_Mask_then_Radovan_then_the_Mask_again_and_the_final_dialogue()
    {
        PlayerPrefs.SetInt("bossHealthBar", 1);
        GameObject mask = null, player = null, secondPlayer = null, lastPlayer = null, radovan = null, eyes = null, ball = null;
        Fist left = null;
        BossAnimator floor = null;
        Load(() =>
        {
            new GameObject("GameManager", typeof(GameManager));
            Scenes.LevelUI();
            GameObject[] players = Enumerable.Range(0, 3).Select(index => Scenes.Make("Player", null, new Vector3(-3, -3.5f), typeof(BoxCollider2D))).ToArray();
            (player, secondPlayer, lastPlayer) = (players[0], players[1], players[2]);
            foreach (GameObject each in players)
                each.tag = "Player";
            Scenes.Make("Mask", secondPlayer);
            secondPlayer.SetActive(false);
            lastPlayer.SetActive(false);

            mask = Boss<Mask>("Mask", 6);
            mask.transform.position = new Vector3(0, 2);
            Mask script = mask.GetComponent<Mask>();
            GameObject shotgun = Scenes.Make("Shotgun", mask, typeof(Shotgun));
            Scenes.Make("Spawn", shotgun, new Vector3(1, 0));
            Host.Set(shotgun.GetComponent<Shotgun>(), "shotgunBulletPrefab", Scenes.Make("ShotgunBullet", Scenes.Prefabs()));
            Host.Set(script, "shotgun", shotgun.GetComponent<Shotgun>());
            Host.Set(script, "flyingMjolnirPrefab", Scenes.Make("Mjolnir", Scenes.Prefabs(), typeof(FlyingMjolnir)));
            Host.Set(script, "nextPlayer", secondPlayer);
            Host.Set(script, "laserEyes", eyes = Scenes.Make("Eyes", mask));
            Host.Set(script, "ball", ball = Scenes.Make("Ball", null, typeof(Rigidbody2D), typeof(Ball)));
            floor = Scenes.Make("Floor", null, typeof(BossAnimator)).GetComponent<BossAnimator>();
            Host.Set(floor, "animations", Paths(1, new Vector3(0, 1), 10));
            Host.Set(script, "flooTiles", floor);
            // The left fist comes last and stays in left
            foreach (string side in new[] { "fistRight", "fistLeft" })
            {
                // The loop sets fistRight first and then fistLeft, so left ends up holding the
                // left fist. Each fist gets a 90-degree target.
                left = Scenes.Make(side, null, typeof(Fist)).GetComponent<Fist>();
                Host.Set(left, "target", Quaternion.Euler(0, 0, 90));
                Host.Set(script, side, left);
            }

            radovan = Scenes.Make("Radovan", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Radovan));
            Host.Set(radovan.GetComponent<Radovan>(), "nextPlayer", lastPlayer);
            Host.Set(radovan.GetComponent<Radovan>(), "darknest", Scenes.Make("Darkness", null));
            Host.Set(radovan.GetComponent<Radovan>(), "multipla", Scenes.Make("Multipla", null, typeof(Multipla)));
            Host.Set(radovan.GetComponent<Radovan>(), "maskEnemy", mask);
            Host.Set(script, "radovan", radovan);
            foreach (GameObject hidden in new[] { eyes, ball, radovan, GameObject.Find("Darkness"), GameObject.Find("Multipla") })
                hidden.SetActive(false);
        });

        // Phase 1: shotgun, fist and hammer events in random turns
        bool shot = false, punched = false, hammered = false;
        // The attacks come in random order, so frames are stepped, up to 5000, until a shotgun
        // bullet, a turned fist and a flying hammer have each been seen once.
        for (int frame = 0; frame < 5000 && !(shot && punched && hammered); frame++)
        {
            Host.Step();
            shot |= GameObject.Find("ShotgunBullet(Clone)");
            punched |= left.transform.rotation != Quaternion.identity;
            hammered |= Object.FindObjectsOfType<FlyingMjolnir>().Length > 0;
        }
        Assert.True(shot && punched && hammered);
        // 20 bullets defeat the mask. The first player and the mask are switched off, and the
        // second player, Radovan and Multipla are switched on.
        for (int bullet = 0; bullet < 20; bullet++)
            Hit(mask, "Bullet");
        Assert.False(mask.activeSelf || player.activeSelf);
        Assert.True(secondPlayer.activeSelf && radovan.activeSelf && GameObject.Find("Multipla"));
        Assert.Equal(new Vector3(-3, -3.5f), secondPlayer.transform.position);
        // After six seconds Radovan turns wide and dives (the player is kept out of reach: touches are counted below)
        secondPlayer.transform.position = new Vector3(-3, 5);
        // 6.1 s in, Radovan's x scale is 2. About 2 s later it has dived below y -1.5.
        Host.Run(6.1f);
        Assert.Equal(2, radovan.transform.localScale.x);
        Host.Run(2.1f);
        Assert.True(radovan.transform.position.y < -1.5f);

        // Radovan: seven touches; one within 0.4 s of the last does not count
        for (int touch = 0; touch < 7; touch++)
        {
            // Waiting 0.42 s before each pair keeps the first touch just outside the 0.4 s window,
            // while the second touch in the same frame is ignored. The bar therefore falls by one
            // seventh per pair.
            Host.Run(0.42f);
            Hit(radovan, "Player");
            Hit(radovan, "Player");
            Assert.Equal((6 - touch) / 7f, LevelUI.instance.bossHealthRect.localScale.x, 3);
        }
        // After the seventh touch Radovan and the second player are destroyed, and the mask
        // returns with the last player and a full bar.
        Host.Run(0.2f);
        Assert.False(radovan || secondPlayer);
        Assert.True(lastPlayer.activeSelf && mask.activeSelf);
        Assert.Equal(1, LevelUI.instance.bossHealthRect.localScale.x);

        // Phase 2: both fists, then eyes, then the ball or the floor
        Assert.True(left.rotate);
        bool looked = false, rolled = false, shook = false;
        // The same random-order search is used for phase 2: the eyes shown, the ball shown and the
        // floor animation 0 started.
        for (int frame = 0; frame < 5000 && !(looked && rolled && shook); frame++)
        {
            Host.Step();
            looked |= eyes.activeSelf;
            rolled |= ball.activeSelf;
            shook |= floor.currentIndex == 0;
        }
        Assert.True(looked && rolled && shook);
        // Two player touches finish the mask: the first halves the bar, and the second parents the
        // mask to the last player.
        Hit(mask, "Player");
        Assert.Equal(0.5f, LevelUI.instance.bossHealthRect.localScale.x);
        Hit(mask, "Player");
        Assert.Equal(lastPlayer.transform, mask.transform.parent);
        Host.Run(5);
        Assert.Equal(2, Scenes.ReadBubble().Count);
        Assert.Equal("Hodkovice-Credits", Scene);
    }
}
