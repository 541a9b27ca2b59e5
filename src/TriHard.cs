/*
 * Runs a boss that bobs between two local points and loses one health per bullet collision, with
 * health mirrored to LevelUI. It drives the toxic wall through alternating phases: fifteen seconds
 * spawning fireworks every 1.3 seconds, then ten seconds with the wall in Fast mode, after which
 * Normal restores it. At zero health it stops the wall, and Update then only fades the player
 * sprite until the MadmonqParty-01 level loads.
 */
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Tilemaps;

public class TriHard : MonoBehaviour
{
    enum Event { Firework, SpeedWall }

    [SerializeField] GameObject fireworkPrefab;
    [SerializeField] ToxicWall toxicWall;

    private SpriteRenderer sprite, playerSprite;

    /// <summary>
    /// Each bullet subtracts one, so 45 hits are needed.
    /// </summary>
    private float health = 45, speed = 3.45f;
    private bool death, hitActived;
    private float hitTimer;

    private Vector3 up = new Vector3(11.25f, 2.5f);
    private Vector3 down = new Vector3(11.25f, -2.5f);
    private bool movingUp = true;

    private Event currentEvent;
    private float spawnTimer, eventTimer;

    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        // Needs a GameObject named Player with a child Body when this loads.
        playerSprite = GameObject.Find("Player").transform.Find("Body").GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        LevelUI.instance.InitHealth(health);
    }

    private void Update()
    {
        // Time New Level
        if (death) {
            // Alpha drops by 1/13 per second, so fading from 1 to 0.1 takes about 0.9 × 13 = 11.7
            // seconds.
            playerSprite.color = new Color(1.0f, 1.0f, 1.0f, playerSprite.color.a - Time.deltaTime / 13);
            if (playerSprite.color.a <= 0.1f)
                GameManager.instance.ChangeLevel("MadmonqParty-01");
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

        // Events
        eventTimer += Time.deltaTime;
        // eventTimer is reset only at a phase switch, so each phase lasts its full 15 or 10
        // seconds.
        switch(currentEvent)
        {
            case Event.Firework:
                spawnTimer += Time.deltaTime;
                if (spawnTimer > 1.3f) {
                    spawnTimer = 0;
                    // Parented to the wall's transform, so fireworks move along with the wall.
                    Instantiate(fireworkPrefab, transform.position, quaternion.identity, toxicWall.transform);
                }

                if (eventTimer >= 15) {
                    eventTimer = 0;
                    toxicWall.Fast();
                    currentEvent = Event.SpeedWall;
                }
                break;
            case Event.SpeedWall:
                if (eventTimer >= 10) {
                    eventTimer = 0;
                    toxicWall.Normal();
                    currentEvent = Event.Firework;
                }
                break;
        }

        // Movement
        if (transform.localPosition == down && movingUp == false || transform.localPosition == up && movingUp == true)
            movingUp = !movingUp;
        // Local positions, so the up and down points follow the parent.
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, movingUp ? up : down, speed * Time.deltaTime);
    }

    private void OnCollisionEnter2D(Collision2D _collision)
    {
        // Hits are ignored after death and while the death screen is showing.
        if (_collision.gameObject.tag != "Bullet" || death || LevelUI.instance.deathScreen.activeSelf)
            return;

        health--;
        hitActived = true;
        sprite.color = new Color(0.83f, 0.52f, 0.52f);
        LevelUI.instance.UpdateHealth(health);

        if (health <= 0) {
            death = true;
            sprite.color = Color.red;
            toxicWall.stop = true;
        }
    }
}
