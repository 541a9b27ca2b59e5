/*
 * Spawns an unrotated pill prefab at the child named Spawn every 2.65 seconds of physics time.
 */
using UnityEngine;

public class PilulkaSpawner : MonoBehaviour
{
    [SerializeField] private GameObject pilulkaPrefab;
    private Transform spawnPosition;
    private float spawnTimer;

    /// <summary>
    /// transform.Find checks direct children by name; with no child called Spawn, spawnPosition
    /// stays null.
    /// </summary>
    private void Start() => spawnPosition = transform.Find("Spawn");

    private void FixedUpdate()
    {
        spawnTimer += Time.fixedDeltaTime;
        if (spawnTimer >= 2.65f) {
            spawnTimer = 0;
            Instantiate(pilulkaPrefab, spawnPosition.position, Quaternion.identity);
        }
    }
}
