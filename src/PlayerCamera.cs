/*
 * Makes the camera follow the object named Player, clamped between the min and max markers. The
 * horizontal bounds are widened or narrowed according to the camera's aspect ratio.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    [SerializeField] private Transform playerCamera;
    [SerializeField] private Transform min;
    [SerializeField] private Transform max;
    private GameObject player;
    private float xOffset;

    private void Start()
    {
        float ratio = transform.Find("Camera").GetComponent<Camera>().aspect;
        // For example, an aspect of 1.5 gives about 1.39, which pushes each horizontal bound
        // outward. An aspect larger than the constant makes the offset negative and pulls the
        // bounds inward.
        xOffset = (1.778612f - ratio) * 5f;
    }

    private void Update()
    {
        if (player == null) player = GameObject.Find("Player");

        float x = Mathf.Clamp(player.transform.position.x, min.position.x - xOffset, max.position.x + xOffset);
        float y = Mathf.Clamp(player.transform.position.y, min.position.y, max.position.y);
        playerCamera.position = new Vector3(x, y, playerCamera.position.z);
    }
}
