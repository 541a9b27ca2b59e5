/*
 * Keeps a spike harmless until the player touches this object, then tags it DeathObject and slides
 * it to its parent's origin at 7.25 units per second.
 */
using UnityEngine;

public class JumpSpike : MonoBehaviour
{
    [SerializeField] private Transform spike;
    private float speed = 7.25f;
    private bool activated;

    /// <summary>
    /// Cleared at load so the spike carries no deadly tag before activation.
    /// </summary>
    private void Awake() => spike.tag = "Untagged";

    private void Update()
    {
        if (activated)
            spike.localPosition = Vector3.MoveTowards(spike.localPosition, Vector3.zero, speed * Time.deltaTime);
    }

    private void OnCollisionEnter2D(Collision2D _collision)
    {
        if (_collision.gameObject.tag != "Player")
            return;

        // Fast death (player usually died before spike is visible)
        spike.tag = "DeathObject";
        activated = true;
    }
}
