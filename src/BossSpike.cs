/*
 * Gives the object five hit points that are lost only to collisions with objects tagged Mjolnir.
 * Each hit tints all child sprites reddish until Update restores white about 0.325 seconds later.
 * The object is destroyed when health reaches zero.
 */
using UnityEngine;

public class BossSpike : MonoBehaviour
{
    private float health = 5;

    private UnityEngine.SpriteRenderer[] sprites;

    private bool hitActived = false;
    private float hitTimer = 0.0f;
    void Awake()
    {
        this.sprites = this.GetComponentsInChildren<UnityEngine.SpriteRenderer>();
    }

    void Update()
    {
        if (this.hitActived == true)
        {
            this.hitTimer += UnityEngine.Time.deltaTime;
            // A second hit during the tint does not reset the timer, so white returns 0.325
            // seconds after the first hit.
            if (this.hitTimer >= 0.325f)
            {
                foreach (UnityEngine.SpriteRenderer sprite in this.sprites)
                    sprite.color = UnityEngine.Color.white;

                this.hitTimer = 0;
                this.hitActived = false;
            }
        }
    }

    void OnCollisionEnter2D(UnityEngine.Collision2D _collision)
    {
        if (_collision.gameObject.tag != "Mjolnir")
            return;

        this.health--;

        this.hitActived = true;
        foreach (UnityEngine.SpriteRenderer sprite in this.sprites)
            sprite.color = new UnityEngine.Color(211.0f / 255.0f, 133.0f / 255.0f, 133.0f / 255.0f);
        
        if (this.health <= 0)
            UnityEngine.Object.Destroy(this.gameObject);
    }
}
