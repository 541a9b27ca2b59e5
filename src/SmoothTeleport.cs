/*
 * When the player enters the trigger, shifts both the player and the toxic wall by the same
 * offset, so the gap between them stays unchanged.
 */
using UnityEngine;

public class SmoothTeleport : MonoBehaviour
{
    [SerializeField] Transform player, toxicWall;
    [SerializeField] Vector3 position;

    private void OnTriggerEnter2D(Collider2D _collider)
    {
        if (_collider.gameObject.tag != "Player")
            return;

        player.position += position;
        toxicWall.position += position;
    }
}
