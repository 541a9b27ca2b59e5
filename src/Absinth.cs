/*
 * Runs a boss that switches between two attacks every 15 seconds and loses one health point per
 * player collision. The lightsaber attack spawns prefabs at the boss's own position and the
 * Mjolnir attack drops prefabs above the player. FixedUpdate switches attacks, Update spawns and
 * clears the hit tint, and the animator's finished event keeps clip 0 looping. At zero health the
 * boss removes its sprite and colliders and shows the exit 10 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Absinth : MonoBehaviour
{
    private enum Event
    {
        Lightsaber = 0,
        Mjolnir = 1
    }

    [SerializeField]
    private GameObject lightsaberPrefab;
    [SerializeField]
    private GameObject mjolnirPrefab;
    [SerializeField]
    private GameObject exit;

    private UnityEngine.SpriteRenderer sprite;
    private BossAnimator bossAnimator;

    private UnityEngine.Transform playerPosition;

    private float health = 10;

    private bool death = false;

    private float eventTimer = 0;
    private Event currentEvent = Event.Mjolnir;

    private bool hitActived = false;
    private float hitTimer = 0.0f;

    void Awake()
    {
        this.sprite = this.GetComponent<UnityEngine.SpriteRenderer>();
        this.bossAnimator = this.GetComponent<BossAnimator>();

        this.bossAnimator.onFinished += OnFinished;

        // An active object named Player must exist at Awake, because its transform is read on
        // every hammer spawn.
        this.playerPosition = UnityEngine.GameObject.Find("Player").transform;
    }

    IEnumerator Start()
    {
        LevelUI.instance.InitHealth(this.health);

        yield return new UnityEngine.WaitForSeconds(0.75f);

        this.bossAnimator.Play(0);
    }

    void FixedUpdate()
    {
        if (this.death == true)
            return;

        this.eventTimer += UnityEngine.Time.deltaTime;
        if (this.eventTimer >= 15)
        {
            // Steps to the next attack and wraps around: from Mjolnir (1) the next value is 2,
            // which equals the count of enum names, so it becomes Lightsaber.
            this.currentEvent = this.currentEvent + 1;
            if ((int)this.currentEvent >= System.Enum.GetNames(typeof(Absinth.Event)).Length)
                this.currentEvent = Event.Lightsaber;

            this.eventTimer = 0;
        }
    }

    private float spawnTimer = 0;
    private void Update()
    {
        if (this.death == true)
            return;

        if (this.hitActived == true)
        {
            this.hitTimer += UnityEngine.Time.deltaTime;
            if (this.hitTimer >= 0.15f)
            {
                this.sprite.color = UnityEngine.Color.white;
                this.hitTimer = 0;
                this.hitActived = false;
            }
        }

        // This timer is not reset when the attack changes, so the first spawn after a switch can
        // come early.
        this.spawnTimer += UnityEngine.Time.deltaTime;
        switch (this.currentEvent)
        {
            case Event.Lightsaber:
                if (this.spawnTimer >= 2.15f)
                {
                    UnityEngine.Object.Instantiate(this.lightsaberPrefab, this.transform.position, UnityEngine.Quaternion.identity);
                    this.spawnTimer = 0;
                }
                break;
            case Event.Mjolnir:
                if (this.spawnTimer >= 1.75f)
                {
                    UnityEngine.Object.Instantiate(this.mjolnirPrefab, new UnityEngine.Vector3(this.playerPosition.position.x, 5.5f), UnityEngine.Quaternion.identity);
                    this.spawnTimer = 0;
                }
                break;
        }
    }

    void OnCollisionEnter2D(UnityEngine.Collision2D _collision)
    {
        // Only player collisions count, and none count after death or while the death screen is
        // shown.
        if (_collision.gameObject.tag != "Player" || this.death == true 
            || LevelUI.instance.deathScreen.activeSelf == true)
            return;

        this.health--;

        this.hitActived = true;
        // Update returns the tint to white after 0.15 s.
        this.sprite.color = new UnityEngine.Color(211.0f / 255.0f, 133.0f / 255.0f, 133.0f / 255.0f);

        LevelUI.instance.UpdateHealth(this.health);

        // Removing the collider and the Spikes child stops further contact. Setting death last
        // makes every update loop and OnFinished return early from then on.
        if (this.health <= 0)
        {
            this.bossAnimator.Stop();

            this.GetComponent<UnityEngine.ParticleSystem>().Play();

            UnityEngine.Object.Destroy(this.GetComponent<UnityEngine.BoxCollider2D>());
            UnityEngine.Object.Destroy(this.transform.Find("Spikes").gameObject);

            UnityEngine.Object.Destroy(this.sprite);

            this.StartCoroutine(this.ShowExit());

            this.death = true;
        }
    }

    IEnumerator ShowExit()
    {
        yield return new UnityEngine.WaitForSeconds(10);

        this.exit.SetActive(true);
    }

    /// <summary>
    /// Restarts clip 0 whenever a clip ends, until the boss is dead.
    /// </summary>
    void OnFinished(int obj)
    {
        if (this.death == true)
            return;

        this.bossAnimator.Play(0);
    }
}
