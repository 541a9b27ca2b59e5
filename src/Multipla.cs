/*
 * Patrols horizontally at 3.75 units per second, reversing and mirroring its X scale every seven
 * seconds.
 */
using UnityEngine;

public class Multipla : MonoBehaviour
{
    private float speed = 3.75f;

    private bool toRight = true;

    private float timer = 0.0f;
    void Update()
    {
        this.timer += UnityEngine.Time.deltaTime;

        // Movement stops past x 12.5 going right or x -12.5 going left, and it waits there until
        // the timer flips direction.
        if (this.transform.position.x >= -12.5f && !toRight
            || this.transform.position.x <= 12.5f && toRight)
            this.transform.position = UnityEngine.Vector3.MoveTowards(this.transform.position, this.transform.position + (toRight ? UnityEngine.Vector3.right : UnityEngine.Vector3.left) * 5, speed * UnityEngine.Time.deltaTime);

        if (this.timer >= 7)
        {
            this.timer = 0;
            this.toRight = !this.toRight;

            this.transform.localScale = toRight ? new UnityEngine.Vector3(1, 1, 1) : new UnityEngine.Vector3(-1, 1, 1);
        }
    }
}
