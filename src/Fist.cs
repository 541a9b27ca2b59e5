/*
 * While rotate is set, swings toward a serialized target rotation at 80 degrees per second, then
 * returns to the starting rotation at 150 degrees per second.
 */
using UnityEngine;

public class Fist : MonoBehaviour
{
    private float speedTarget = 80.0f;
    private float speedDown = 150;

    [SerializeField]
    private UnityEngine.Quaternion target;
    private UnityEngine.Quaternion normal;

    [HideInInspector]
    public bool rotate = false;

    private void Start()
    {
        this.normal = this.transform.rotation;
    }

    void Update()
    {
        if (this.rotate != true && this.transform.rotation == this.normal)
            return;
        
        this.transform.rotation = UnityEngine.Quaternion.RotateTowards(transform.rotation, rotate ? this.target : this.normal, (rotate ? this.speedTarget : this.speedDown) * UnityEngine.Time.deltaTime);
        // Clearing rotate here makes the next frames head back toward normal.
        if (this.transform.rotation == this.target)
            this.rotate = false;
    }
}
