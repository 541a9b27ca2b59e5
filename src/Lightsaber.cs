/*
 * Spins the object clockwise at 1110 degrees per second while flying at 13.5 units per second
 * toward a fixed point, and destroys it on arrival.
 */
using UnityEngine;

public class Lightsaber : MonoBehaviour
{
    private float speed = 13.5f;

    private UnityEngine.Vector3 rotation = new UnityEngine.Vector3(0, 0, -1110);

    private UnityEngine.Vector3 playerPosition;

    void Awake()
    {
        // The destination is three times the Player's position when this object spawns.
        playerPosition = UnityEngine.GameObject.Find("Player").transform.position * 3;
    }

    void Update()
    {
        this.transform.Rotate(this.rotation * UnityEngine.Time.deltaTime);

        this.transform.position = UnityEngine.Vector3.MoveTowards(this.transform.position, playerPosition, speed * UnityEngine.Time.deltaTime);
        if (this.transform.position == playerPosition)
            Destroy(gameObject);
    }
}
