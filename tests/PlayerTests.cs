/*
 * Checks three player controllers in scenes built in code: a walker that double-jumps, a jumper
 * that charges its jump while Space is held, and a roller pushed by horizontal input. Each test
 * builds its own level UI, ground and player inside Load, then drives input through Host and
 * Scenes and asserts on velocity, scale, bullets and components. Each test ends with the same
 * death check, which needs LevelUI in the scene and a blood spawner prefab set on the player.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayerTests : Play
{
    // Touching a DeathObject shows the death screen, freezes the player, plays a death sound and spawns blood.
    private static void AssertDiesOnTouch(GameObject _player)
    {
        // Hit puts a small collider tagged DeathObject on the player for one step; each later
        // assert checks one part of the death that this contact should trigger.
        Hit(_player, "DeathObject");
        Assert.True(LevelUI.instance.deathScreen.activeSelf);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, _player.GetComponent<Rigidbody2D>().constraints);
        Assert.True(_player.GetComponent<AudioSource>().isPlaying);
        Assert.StartsWith("DeathSounds/", _player.GetComponent<AudioSource>().clip.name);
        // Assert.Single fails if no spawner or more than one exists, so a death handled twice
        // would show here.
        Assert.Single(Object.FindObjectsOfType<BloodSpawner>());
    }

    [Fact]
    public void J04_Player_walks_turns_jumps_twice_shoots_and_dies()
    {
        Player player = null;
        Load(() =>
        {
            Scenes.LevelUI();
            player = Scenes.Player();
            Scenes.Ground(new Vector3(0, -1));
            // The wall sits on the ground layer at x = -6, three units past where the walk ends,
            // so a bullet fired left meets it.
            Scenes.Make("Wall", null, new Vector3(-6, 0), typeof(BoxCollider2D)).layer = Scenes.groundLayer;
        });
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Host.SetAxis("Horizontal", -1);
        Host.Run(0.5f);
        // With precision 1, xUnit rounds both values to one decimal place, so a 0.5 s walk at -1
        // input must end near x = -3.
        Assert.Equal(-3, player.transform.position.x, 1);
        // A negative x scale is how the player faces left; later bullets follow this facing.
        Assert.Equal(-1, player.transform.localScale.x);
        Assert.True(player.transform.Find("Body").GetComponent<Animator>().GetBool("isWalking"));
        Host.SetAxis("Horizontal", 0);

        Scenes.Tap(KeyCode.F);
        Host.Run(0.1f);
        Scenes.Tap(KeyCode.Mouse0);
        Bullet bullet = Object.FindObjectsOfType<Bullet>().Single();
        Assert.Equal(Vector3.left, bullet.direction);
        Host.Run(0.2f);
        // A destroyed Unity object converts to false, so this passes once the left-flying bullet
        // has gone within 0.2 s.
        Assert.False(bullet);
        Scenes.Tap(KeyCode.Mouse0);
        // Only the second tap's bullet exists, so Mouse0 fires just as F does.
        Assert.Single(Object.FindObjectsOfType<Bullet>());

        Host.SetAxis("Horizontal", 1);
        // A single step of right input is enough to turn the player to face right.
        Host.Step();
        Host.SetAxis("Horizontal", 0);
        Host.Run(0.2f);
        Scenes.Tap(KeyCode.F);
        bullet = Object.FindObjectsOfType<Bullet>().Single();
        Assert.Equal(Vector3.right, bullet.direction);
        Host.Run(9.9f);
        // A bullet is still alive after 9.9 s and past x = 100, but gone 0.2 s later.
        Assert.True(bullet.transform.position.x > 100);
        Host.Run(0.2f);
        Assert.False(bullet);

        // Between jumps the host stops the rise, in gravity's place
        for (int jump = 0; jump < 3; jump++)
        {
            Scenes.Tap(KeyCode.Space);
            Host.Run(0.1f);
            // The first two taps give an upward speed of 5 and the third gives 0, so the player
            // jumps twice at most.
            Assert.Equal(jump < 2 ? 5 : 0, body.velocity.y);
            body.velocity = Vector2.zero;
        }

        AssertDiesOnTouch(player.gameObject);
        Vector3 position = player.transform.position;
        Host.SetAxis("Horizontal", 1);
        Host.Run(0.2f);
        // After death, right input no longer moves the player.
        Assert.Equal(position, player.transform.position);
    }

    [Fact]
    public void J05_Jumper_walks_charges_a_jump_while_Space_is_held_shoots_and_dies()
    {
        PlayerJumper jumper = null;
        PhysicsMaterial2D normal = new PhysicsMaterial2D();
        Load(() =>
        {
            Scenes.LevelUI();
            Scenes.Ground(new Vector3(0, -1));
            GameObject player = Scenes.Make("Player", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(PlayerJumper));
            Scenes.Make("Body", player, typeof(Animator));
            jumper = player.GetComponent<PlayerJumper>();
            // The ground checkers' scale is the size of the box they test
            foreach (string checker in new[] { "groundCheckerMovement", "groundCheckerFall" })
            {
                // Host.Set fills a named field of the jumper; both ground checkers sit half a unit
                // below the player.
                Host.Set(jumper, checker, Scenes.Make(checker, player, new Vector3(0, -0.5f)).transform);
                player.transform.Find(checker).localScale = new Vector3(0.35f, 0.03f, 1);
            }
            Host.Set(jumper, "groundCheckerAngleStart", Scenes.Make("AngleStart", player, new Vector3(0.3f, -0.3f)).transform);
            Host.Set(jumper, "groundCheckerAngleEnd", Scenes.Make("AngleEnd", player, new Vector3(0.6f, -0.3f)).transform);
            Host.Set(jumper, "gunPosition", player.transform);
            Host.Set(jumper, "normalPlayer", normal);
            Host.Set(jumper, "jumperPlayer", new PhysicsMaterial2D());
            Host.Set(jumper, "groundMask", (LayerMask)(1 << Scenes.groundLayer));
            Host.Set(jumper, "bullet", Scenes.BulletPrefab());
            Host.Set(jumper, "bloodSpawner", Scenes.BloodPrefab());
        });
        Rigidbody2D body = jumper.GetComponent<Rigidbody2D>();
        Host.SetAxis("Horizontal", 1);
        Host.Run(0.5f);
        Assert.True(jumper.transform.position.x > 1);
        Assert.Equal(normal, body.sharedMaterial);

        Host.SetAxis("Horizontal", -1);
        Host.Press(KeyCode.Space);
        Host.Run(0.2f);
        // While Space is held on the ground, the jumper stays still despite -1 input.
        Assert.Equal(Vector2.zero, body.velocity);
        Host.Release(KeyCode.Space);
        Host.Step();
        Assert.Equal(-4.5f, body.velocity.x);
        // On release the jump takes -4.5 horizontally and, rounded to whole units, 4 upward after
        // a 0.2 s charge.
        Assert.Equal(4, body.velocity.y, 0);
        Assert.Equal(-1, jumper.transform.localScale.x);

        jumper.transform.position = Vector3.zero;
        body.velocity = Vector2.zero;
        Host.SetAxis("Horizontal", 0);
        Host.Run(0.2f);
        Host.Press(KeyCode.Space);
        Host.Run(0.6f);
        // A 0.6 s hold gives an upward speed of at least 9, more than the 0.2 s hold.
        Assert.True(body.velocity.y >= 9);

        Scenes.Tap(KeyCode.F);
        // The jumper still faces left from the charged jump, so its bullet flies left.
        Assert.Equal(Vector3.left, Object.FindObjectsOfType<Bullet>().Single().direction);
        AssertDiesOnTouch(jumper.gameObject);
    }

    [Fact]
    public void J06_Roller_is_pushed_up_to_its_top_speed_jumps_only_from_the_ground_and_dies()
    {
        PlayerRoller roller = null;
        Load(() =>
        {
            Scenes.LevelUI();
            Scenes.Ground(new Vector3(0, -1.63f));
            roller = Scenes.Make("Player", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(PlayerRoller)).GetComponent<PlayerRoller>();
            Host.Set(roller, "groundMask", (LayerMask)(1 << Scenes.groundLayer));
            Host.Set(roller, "bloodSpawner", Scenes.BloodPrefab());
        });
        Rigidbody2D body = roller.GetComponent<Rigidbody2D>();
        Host.SetAxis("Horizontal", 1);
        Host.Step();
        // One step of right input pushes the roller to about 0.23.
        Assert.Equal(0.23f, body.velocity.x, 3);
        Host.Run(2);
        // After two seconds of pushing, the speed holds at the top value of 6.25.
        Assert.Equal(6.25f, body.velocity.x);
        Host.SetAxis("Horizontal", 0);

        Scenes.Tap(KeyCode.Space);
        Assert.Equal(6.3f, body.velocity.y, 3);
        Scenes.Tap(KeyCode.Space);
        // A second tap in the air leaves the upward speed at 6.3.
        Assert.Equal(6.3f, body.velocity.y, 3);
        body.velocity = new Vector2(0, 20);
        Host.Step();
        // An upward speed of 20 is cut to 6.45 within one step.
        Assert.Equal(6.45f, body.velocity.y);
        AssertDiesOnTouch(roller.gameObject);
    }
}
