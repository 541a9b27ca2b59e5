using System;
using UnityEngine;

public class Popcorn : MonoBehaviour
{
    [HideInInspector] public Vector3 direction;
    public Action<float> onHit;

    private SpriteRenderer sprite;

    private float health = 3, speed = 12.15f, spawnTime, deathTime = 7.5f;
    private bool hitActived;
    private float hitTimer;

    private void Awake() => sprite = GetComponent<SpriteRenderer>();

    private void FixedUpdate()
    {
        spawnTime += Time.fixedDeltaTime;
        if (spawnTime >= deathTime)
            Destroy(gameObject);
    }

    private void Update()
    {
        // Color change when hit
        if (hitActived) {
            hitTimer += Time.deltaTime;
            if (hitTimer >= 0.15f) {
                sprite.color = Color.white;
                hitTimer = 0;
                hitActived = false;
            }
        }

        transform.Translate(direction * speed * Time.deltaTime);
    }

    // This is not the best way to store collision data (should be done in Trigger)
    // but when You have a physics object and collider has the same position, then
    // the object is blocked while going in opposite direction, so this system is used
    private void OnCollisionEnter2D(Collision2D _collision)
    {
        if (_collision.gameObject.tag != "Bullet")
            return;

        health--;
        hitActived = true;
        sprite.color = new Color(0.83f, 0.52f, 0.52f);

        if (health <= 0) {
            onHit(1);
            Destroy(gameObject);
        }
    }
}
