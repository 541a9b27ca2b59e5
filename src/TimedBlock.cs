/*
 * Every five seconds toggles the block's collider and swaps its alpha between 1 and 0.5, so it
 * blinks between two states.
 */
using UnityEngine;

public class TimedBlock : MonoBehaviour
{
    /// <summary>
    /// Serialized starting value, so blocks can be set out of phase.
    /// </summary>
    [SerializeField] private float timer;

    private Color color;

    private SpriteRenderer sprite;
    private BoxCollider2D collider;

    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        collider = GetComponent<BoxCollider2D>();
        color = sprite.color;
    }

    private void FixedUpdate()
    {
        // Time.deltaTime read inside FixedUpdate returns the fixed step.
        timer += Time.deltaTime;

        if (timer >= 5)
        {
            // Any alpha other than exactly 1 becomes 1.
            color.a = sprite.color.a == 1.0f ? 0.5f : 1.0f;
            sprite.color = color;
            collider.enabled = !collider.enabled;
            timer = 0;
        }
    }
}
