/*
 * Patrols body back and forth between the start and end transforms, mirroring it horizontally each
 * time it turns.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public Transform start, end;
    public Transform body;

    private float speed = 3.5f;
    private bool facingRight = true;

    private void Update()
    {
        // Exact equality works because MoveTowards lands exactly on the target once the remaining
        // distance is under one step.
        if (start.position == body.position && facingRight == false || end.position == body.position && facingRight == true)
            RotateEnemy();
        body.position = Vector3.MoveTowards(body.position, facingRight ? end.position : start.position, speed * Time.deltaTime);
    }

    private void RotateEnemy()
    {
        facingRight = !facingRight;
        Vector3 scale = body.localScale;
        scale.x *= -1;
        body.localScale = scale;
    }
}
