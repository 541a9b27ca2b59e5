/*
 * Turns blood particle hits into splat decals: each collision with a collider on the chosen layer
 * spawns a splat prefab at the hit point, randomly rotated around z.
 */
using System.Collections.Generic;
using UnityEngine;

public class BloodSpawner : MonoBehaviour
{
    public int objectsLayerID;
    public GameObject splatPrefab;
    private ParticleSystem particles;

    List<ParticleCollisionEvent> collisionsEvents = new();

    private void Start() => particles = GetComponent<ParticleSystem>();

    private void OnParticleCollision(GameObject other)
    {
        ParticlePhysicsExtensions.GetCollisionEvents(particles, other, collisionsEvents);

        foreach (ParticleCollisionEvent events in collisionsEvents) {
            // A missing collider returns from the whole callback, so any later events in the list
            // are not checked.
            if (!events.colliderComponent)
                return;

            if (events.colliderComponent.gameObject.layer == objectsLayerID)
                Instantiate(splatPrefab, events.intersection, Quaternion.Euler(0, 0, Random.Range(0f, 360f)));
        }
    }
}
