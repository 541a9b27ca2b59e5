/*
 * Runs a boss that follows the player along the floor and loses one health point per player
 * contact, at most once per 0.4 seconds. Every 6 seconds it switches between a normal stance and a
 * double-width stance that hovers and then slams down. On defeat it shrinks the player's Mask
 * child until the x scale turns negative. It then activates nextPlayer and maskEnemy and destroys
 * itself, the player and two scene objects.
 */
using UnityEngine;

public class Radovan : MonoBehaviour
{
    private enum Event
    {
        Normal = 0,
        Wide = 1
    }

    [SerializeField]
    private GameObject nextPlayer;
    [SerializeField]
    private GameObject darknest;
    [SerializeField]
    private GameObject multipla;
    [SerializeField]
    private GameObject maskEnemy;

    private UnityEngine.Transform player;
    private UnityEngine.Transform mask;

    private UnityEngine.SpriteRenderer sprite;

    private Event currentEvent;

    private float health = 7;

    private bool death;

    private bool hitActived = false;
    private float hitTimer = 0.0f;

    private float collisionTimer = 0;

    private float eventChangeTimer = 0;

    private float eventTimer;

    private bool down;

    private float lastRadovanXPosition;

    void Awake()
    {
        this.darknest.SetActive(true);
        this.multipla.SetActive(true);

        // An active Player object with a child named Mask must exist at Awake; the death sequence
        // shrinks that mask.
        this.player = UnityEngine.GameObject.Find("Player").transform;

        this.mask = this.player.transform.Find("Mask");

        this.sprite = this.transform.GetComponentInChildren<SpriteRenderer>();

        // Clears every FlyingMjolnir left in the scene when this boss appears.
        FlyingMjolnir[] mjolnirs = GameObject.FindObjectsOfType<FlyingMjolnir>();
        foreach (FlyingMjolnir mjolnir in mjolnirs)
            Destroy(mjolnir.gameObject);
    }

    void Start()
    {
        LevelUI.instance.InitHealth(this.health);

        this.StartEvent(Event.Normal);
    }

    void Update()
    {
        // This timer keeps running after death, and it gates contact damage.
        this.collisionTimer += UnityEngine.Time.deltaTime;

        if (this.death == true)
        {
            // Scale drops by 19 units per second on every axis. The swap happens on the first
            // frame the x scale is below zero.
            if (this.mask.localScale.x >= 0)
                this.mask.localScale -= new UnityEngine.Vector3(19, 19, 19) * UnityEngine.Time.deltaTime;
            else
            {
                this.nextPlayer.SetActive(true);
                this.maskEnemy.SetActive(true);
                
                Destroy(this.darknest);
                Destroy(multipla);
                Destroy(this.player.gameObject);
                Destroy(this.gameObject);
            }

            return;
        }

        this.eventChangeTimer += UnityEngine.Time.deltaTime;
        if (this.eventChangeTimer >= 6)
        {
            this.StartEvent(this.currentEvent == Event.Normal ? Event.Wide : Event.Normal);
            this.eventChangeTimer = 0;
        }

        if (this.hitActived == true)
        {
            this.hitTimer += UnityEngine.Time.deltaTime;
            if (this.hitTimer >= 0.15f)
            {
                this.sprite.color = new UnityEngine.Color(253.0f / 255.0f, 207.0f / 255.0f, 207.0f / 255.0f);
                this.hitTimer = 0;
                this.hitActived = false;
            }
        }

        switch (this.currentEvent)
        {
            case Event.Normal:
                // The normal stance walks toward the player's x, clamped to -5..5, at height -1.5
                // and 2 units per second.
                this.transform.position = UnityEngine.Vector3.MoveTowards(this.transform.position, new UnityEngine.Vector3(UnityEngine.Mathf.Clamp(this.player.position.x, -5, 5), -1.5f), 2.0f * UnityEngine.Time.deltaTime);
                break;
            case Event.Wide:
                this.eventTimer += UnityEngine.Time.deltaTime;
                // Wide-stance cycle: for 2 s it tracks the player at height -1.5 at 1.25 units per
                // second. Then for 0.25 s it drops to -3 at 6.5 units per second, at the x
                // recorded when the drop began. In both parts x is clamped to -6..6.
                if (this.eventTimer >= (down == true ? 0.25f : 2))
                {
                    this.lastRadovanXPosition = this.transform.position.x;

                    this.down = !this.down;
                    this.eventTimer = 0;
                }

                this.transform.position = UnityEngine.Vector3.MoveTowards(this.transform.position, new UnityEngine.Vector3(UnityEngine.Mathf.Clamp(down ? this.lastRadovanXPosition : this.player.position.x, -6, 6), down ? -3 : -1.5f), (down ? 6.5f : 1.25f) * UnityEngine.Time.deltaTime);
                break;
        }
    }

    void StartEvent(Event newEvent)
    {
        this.currentEvent = newEvent;

        switch(this.currentEvent)
        {
            case Event.Normal:
                this.gameObject.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
                break;
            case Event.Wide:
                this.gameObject.transform.localScale = new UnityEngine.Vector3(2, 1, 1);
                break;
        }
    }

    void OnCollisionEnter2D(UnityEngine.Collision2D _collision)
    {
        // Contact counts only from the player, at least 0.4 s after the previous hit or after
        // spawning, while health remains and no death screen is shown.
        if (_collision.gameObject.tag != "Player" || this.collisionTimer <= 0.4f || this.health <= 0 
            || LevelUI.instance.deathScreen.activeSelf == true)
            return;

        this.hitActived = true;
        this.sprite.color = new UnityEngine.Color(214.0f / 255.0f, 124.0f / 255.0f, 124.0f / 255.0f);

        this.collisionTimer = 0;
        this.health--;

        LevelUI.instance.UpdateHealth(this.health);

        if (this.health <= 0 && LevelUI.instance.deathScreen.activeSelf == false)
        {
            // The death flag hands control to the shrink sequence in Update.
            this.multipla.SetActive(false);
            this.death = true;
        }
    }
}
