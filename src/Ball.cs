/*
 * Each frame forces the Rigidbody2D's horizontal velocity to 3.5, keeping the vertical velocity
 * physics gives it.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    private UnityEngine.Rigidbody2D rb;

    void Start()
    {
        this.rb = this.GetComponent<UnityEngine.Rigidbody2D>();
    }

    void Update()
    {
        this.rb.velocity = new UnityEngine.Vector2(3.5f, rb.velocity.y);
    }
}
