/*
 * Builds one scene holding a patrolling enemy, a saw on a line, a jump spike, a timed block and a
 * pill spawner, and then checks each of them at fixed times as Host.Run advances the clock. The
 * checks come in timed order: patrol and saw at 1.1 s, the spike after a player contact, the pill
 * and the block's cycle, and last the blood particles, which splat only on the ground layer.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class HazardTests : Play
{
    [Fact]
    public void J13_Hazards_patrol_arm_fade_throw_pills_and_splat_blood()
    {
        Transform enemy = null, saw = null, spike = null;
        GameObject block = null, spawner = null;
        Load(() =>
        {
            // The enemy patrols its body between start and end points 3.5 units apart.
            GameObject patrol = Scenes.Make("Enemy", null, typeof(Enemy));
            patrol.GetComponent<Enemy>().start = Scenes.Make("Start", patrol).transform;
            patrol.GetComponent<Enemy>().end = Scenes.Make("End", patrol, new Vector3(3.5f, 0)).transform;
            patrol.GetComponent<Enemy>().body = enemy = Scenes.Make("Body", patrol).transform;

            GameObject line = Scenes.Make("Saw", null, new Vector3(0, 10), typeof(LineRenderer), typeof(Saw));
            line.GetComponent<Saw>().start = Scenes.Make("Start", line).transform;
            line.GetComponent<Saw>().end = Scenes.Make("End", line, new Vector3(5.25f, 0)).transform;
            line.GetComponent<Saw>().model = saw = Scenes.Make("Model", line).transform;

            GameObject trap = Scenes.Make("JumpSpike", null, new Vector3(0, 20), typeof(BoxCollider2D), typeof(JumpSpike));
            spike = Scenes.Make("Spike", trap, new Vector3(0, -1)).transform;
            spike.tag = "DeathObject";
            Host.Set(trap.GetComponent<JumpSpike>(), "spike", spike);

            block = Scenes.Make("TimedBlock", null, new Vector3(0, 30), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TimedBlock));
            spawner = Scenes.Make("PilulkaSpawner", null, new Vector3(0, 40), typeof(PilulkaSpawner));
            Scenes.Make("Spawn", spawner, new Vector3(-1, 0));
            Host.Set(spawner.GetComponent<PilulkaSpawner>(), "pilulkaPrefab", Scenes.Make("Pilulka", Scenes.Prefabs(), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Pilulka)));
        });
        // At 1.1 s the body is at 3.15, which matches reaching the end at 1 s and walking back for
        // 0.1 s. A scale of -1 shows it has turned.
        Host.Run(1.1f);
        Assert.Equal(3.5f - 0.35f, enemy.position.x, 2);
        Assert.Equal(-1, enemy.localScale.x);
        // The line's second point is the saw end in world space. The saw model shows the same
        // pattern as the enemy: 5.25 − 0.525 after 1.1 s, and it is turned.
        Assert.Equal(new Vector3(5.25f, 10), saw.parent.GetComponent<LineRenderer>().GetPosition(1));
        Assert.Equal(5.25f - 0.525f, saw.position.x, 2);
        Assert.NotEqual(Quaternion.identity, saw.rotation);
        // The spike is harmless until a player enters the trap. Within 0.2 s of that it rises from
        // local y -1 to zero.
        Assert.Equal("Untagged", spike.tag);
        Hit(spike.parent.gameObject, "Player");
        Assert.Equal("DeathObject", spike.tag);
        Host.Run(0.2f);
        Assert.Equal(Vector3.zero, spike.localPosition);

        // A pill appears within 1.6 s at the spawn child (-1, 40) and flies left at 9 units a
        // second. It has been removed 2.6 s later.
        Pilulka pill = WaitFor<Pilulka>(1.6f);
        Assert.Equal(40, pill.transform.position.y);
        Assert.InRange(pill.transform.position.x, -1.2f, -1);
        Assert.Equal(-9, pill.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(1, block.GetComponent<SpriteRenderer>().color.a);
        Host.Run(2.6f);
        Assert.False(pill);
        // By then the block is half transparent and not solid, and 5 s later it is whole again.
        Assert.Equal(0.5f, block.GetComponent<SpriteRenderer>().color.a);
        Assert.False(block.GetComponent<BoxCollider2D>().enabled);
        Host.Run(5);
        Assert.Equal(1, block.GetComponent<SpriteRenderer>().color.a);
        Assert.True(block.GetComponent<BoxCollider2D>().enabled);

        GameObject blood = Object.Instantiate(Scenes.BloodPrefab(), Vector3.zero, Quaternion.identity);
        Host.Step();
        // A blood particle hitting the block does nothing until the block is on the ground layer.
        // After that a splat appears at the hit point.
        Host.ParticleHit(blood.GetComponent<ParticleSystem>(), block.GetComponent<BoxCollider2D>(), new Vector3(1, 30));
        Assert.Null(GameObject.Find("Splat(Clone)"));
        block.layer = Scenes.groundLayer;
        Host.ParticleHit(blood.GetComponent<ParticleSystem>(), block.GetComponent<BoxCollider2D>(), new Vector3(1, 30));
        Assert.Equal(new Vector3(1, 30), GameObject.Find("Splat(Clone)").transform.position);
    }
}
