/*
 * Moves the object right at 7.5 units per second and destroys it after 3.5 seconds.
 */
using UnityEngine;

public class FlyingMjolnir : MonoBehaviour
{
    private float speed = 7.5f;

    private float deathTimer = 0;

    void Update()
    {
        this.deathTimer += UnityEngine.Time.deltaTime;
        if (this.deathTimer >= 3.5f)
            UnityEngine.Object.Destroy(this.gameObject);

        // The point five units ahead only sets direction, and each step is speed times deltaTime.
        this.transform.position = UnityEngine.Vector3.MoveTowards(this.transform.position, this.transform.position + (UnityEngine.Vector3.right * 5), this.speed * UnityEngine.Time.deltaTime);
    }
}
