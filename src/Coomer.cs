/*
 * Runs a boss fight driven by BossAnimator events. It opens with animation 3, and each finished
 * animation either chains to a fixed successor or starts a random one, while trigger points inside
 * animations fire particles or spawn popcorn. Health is mirrored in LevelUI: bullets cost 2, and
 * each popcorn that bullets destroy costs 1 through its onHit callback. Once health is zero,
 * Update calls OnDeath every frame, which greys out and freezes the boss once, sinks it, then
 * shows a speech bubble whose end loads the next level.
 */
using System.Collections.Generic;
using UnityEngine;

public class Coomer : MonoBehaviour
{
    [SerializeField] private Sprite icon;
    [SerializeField] private GameObject popcorn;

    private SpriteRenderer sprite;
    private Animator animator;
    private ParticleSystem particles;

    private BossAnimator bossAnimator;

    /// <summary>
    /// With bullets alone this takes 44 hits at 2 each.
    /// </summary>
    private float health = 88;
    /// <summary>
    /// toxicUp stays true from picking animation 8 until it finishes, so a death in between can
    /// still play 9.
    /// </summary>
    private bool death, maskFallen, toxicUp;

    private bool hitActived;
    private float hitTimer;

    List<ParticleCollisionEvent> collisionsEvents = new List<ParticleCollisionEvent>();

    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        particles = GetComponent<ParticleSystem>();

        bossAnimator = GetComponent<BossAnimator>();
        bossAnimator.onTrigger += OnAnimationTrigger;
        bossAnimator.onFinished += OnAnimationFinished;
    }

    private void Start()
    {
        LevelUI.instance.InitHealth(health);
        bossAnimator.Play(3);
    }

    private void Update()
    {
        // At or below zero, every frame goes to OnDeath instead of the flash timer, and OnDeath
        // steps through its own stages.
        if (health <= 0) {
            OnDeath();
            return;
        }

        // Color change when hit
        if (hitActived) {
            hitTimer += Time.deltaTime;
            if (hitTimer >= 0.15f) {
                sprite.color = Color.white;
                hitTimer = 0;
                hitActived = false;
            }
        }
    }

    #region Animations
    private void OnAnimationTrigger(int index, int point)
    {
        switch (index) {
            case 4: particles.Play(); break;
            case 5: particles.Play(); break;
            // Index 6 sends the popcorn right and index 7 sends it left.
            case 6: case 7: SpawnPopcorn(index == 6 ? Vector3.right : Vector3.left); break;
        }
    }

    private void OnAnimationFinished(int index)
    {
        switch(index)
        {
            // Finishing 0 leads to 1 and finishing 1 leads to 2; after 2 or any other unlisted
            // index a random event follows.
            case 0: bossAnimator.Play(1); break;
            case 1: bossAnimator.Play(2); break;
            case 8:
                toxicUp = false;
                bossAnimator.Play(9);
                break;
            default: RunRandomEvent(); break;
        }
    }

    private void RunRandomEvent()
    {
        // The upper bound is exclusive, so 0 to 5 each come up with chance one in six, and only 5
        // sets toxicUp.
        int random = Random.Range(0, 6);
        switch (random)
        {
            case 0: bossAnimator.Play(0); break;
            case 1: bossAnimator.Play(4); break;
            case 2: bossAnimator.Play(5); break;
            case 3: bossAnimator.Play(6); break;
            case 4: bossAnimator.Play(7); break;
            case 5:
                toxicUp = true;
                bossAnimator.Play(8);
                break;
        }
    }
    #endregion

    private void OnDeath()
    {
        // Animator speed 0 doubles as the flag that the one-time death setup below has already
        // run.
        if (animator.speed == 0) {
            // The boss sinks at 2.25 units per second until it reaches y -10, and only then does
            // the speech bubble start.
            if (transform.position.y <= -10) {
                // Staying true keeps the bubble and its OnFinished subscription to a single time.
                if (death == false) {
                    death = true;
                    
                    SpeechData[] data = new SpeechData[] {
                        new() {
                            icon = icon,
                            text = "To stálo za hovno."
                        },
                        new() {
                            icon = icon,
                            text = "„I blew all my covers. I gotta go figure out a new one.“"
                        }
                    };

                    LevelUI.instance.speechBubble.gameObject.SetActive(true);
                    LevelUI.instance.speechBubble.OnFinished += OnFinished;
                    StartCoroutine(LevelUI.instance.speechBubble.Show(data));
                }
            }
            else
                transform.position = Vector3.MoveTowards(transform.position, transform.position - new Vector3(0.0f, 1.0f), 2.25f * Time.deltaTime);
            return;
        }

        // On the first death frame the boss stops animating, is drawn on the Back layer, turns
        // grey and replays its particles in red, with sizes 0.15 to 0.295 and up to 150 particles.
        animator.speed = 0;
        sprite.sortingLayerName = "Back";
        sprite.color = new Color(0.41f, 0.41f, 0.41f);

        ParticleSystem.MainModule main = particles.main;
        main.startColor = Color.red;
        main.startSize = new ParticleSystem.MinMaxCurve(0.15f, 0.295f);
        main.maxParticles = 150;
        particles.Play();
        bossAnimator.Stop();

        // If death interrupts animation 8, animation 9 still plays after the stop, as it would
        // once 8 finishes.
        if (toxicUp)
            bossAnimator.Play(9);
    }

    private void OnFinished()
    {
        GameManager.instance.ChangeLevel("Byt-01");
    }

    private void OnCollisionEnter2D(Collision2D _collision)
    {
        // Bullets that hit after death are ignored and left in place.
        if (_collision.gameObject.tag != "Bullet" || health <= 0)
            return;

        OnHit(2);
        Destroy(_collision.gameObject);
    }

    public void OnHit(float _health)
    {
        hitActived = true;
        sprite.color = new Color(0.83f, 0.52f, 0.52f);

        health -= _health;
        LevelUI.instance.UpdateHealth(health);

        // Crossing 15 detaches the object named Mask once and gives it a Rigidbody2D so physics
        // drops it; with bullets only, the 37th hit takes health from 16 to 14.
        if (health <= 15 && maskFallen == false) {
            maskFallen = true;
            GameObject mask = GameObject.Find("Mask");
            mask.transform.SetParent(null);
            mask.AddComponent<Rigidbody2D>();
        }
    }

    #region Popcorn
    private void SpawnPopcorn(Vector3 direction)
    {
        // Only about half of the spawn triggers create popcorn.
        if (Random.Range(0, 2) != 0)
            return;

        Popcorn corn = Instantiate(popcorn, transform.position, Quaternion.identity).GetComponent<Popcorn>();
        corn.direction = direction;
        // The popcorn calls this with 1 when bullets destroy it, so shooting popcorn also damages
        // the boss.
        corn.onHit += OnHit;
    }
    #endregion

    private void OnParticleCollision(GameObject other)
    {
        // The list is refilled on each call with this particle system's hits on other.
        ParticlePhysicsExtensions.GetCollisionEvents(particles, other, collisionsEvents);

        // Any particle that hits the player kills it, but only while the boss still has health.
        foreach (ParticleCollisionEvent collisionEvent in collisionsEvents)
            if (health > 0 && collisionEvent.colliderComponent && collisionEvent.colliderComponent.gameObject.tag == "Player")
                GameObject.Find("Player").GetComponent<Player>().Death();
    }
}
