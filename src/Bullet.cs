/*
 * Moves a bullet along direction at 14.5 units per second and destroys it when its box overlaps
 * anything in layerMask, or after ten seconds of physics time.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public LayerMask layerMask;
    [HideInInspector] public Vector3 direction;

    /// <summary>
    /// Full box size in world units for OverlapBox, tested at zero angle whatever the bullet's
    /// rotation.
    /// </summary>
    private Vector2 scale = new Vector2(0.12f, 0.03f);
    private float speed = 14.5f;
    private float spawnTime;
    private float deathTime = 10;

    private void FixedUpdate()
    {
        spawnTime += Time.fixedDeltaTime;
        if (spawnTime >= deathTime)
            Destroy(gameObject);
    }

    private void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime);

        if (Physics2D.OverlapBox(transform.position, scale, 0, layerMask))
            Destroy(gameObject);
    }
}
