/*
 * Launches a pill left at 9 units per second and removes it after 2.525 seconds; Range(0, 15)
 * yields 15 values, so one pill in fifteen is tinted yellow.
 */
using UnityEngine;

public class Pilulka : MonoBehaviour
{
    private float deathTimer;

    private void Awake()
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.left * 9;

        if (Random.Range(0, 15) == 0)
            GetComponent<SpriteRenderer>().color = new Color(1, 0.93f, 0);
    }

    private void FixedUpdate()
    {
        deathTimer += Time.fixedDeltaTime;
        if (deathTimer >= 2.525f)
            Destroy(gameObject);
    }
}
