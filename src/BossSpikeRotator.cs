/*
 * Every five seconds of accumulated frame time, starts a coroutine that turns the object a further
 * 90 degrees about Z over roughly half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSpikeRotator : MonoBehaviour
{
    private float speed = 0.5f;
    private float rotationCoolDown = 5;

    private float rotationTime;
    void Update()
    {
        this.rotationTime += UnityEngine.Time.deltaTime;
        if (this.rotationTime >= this.rotationCoolDown)
        {
            this.StartCoroutine(this.Rotate());

            this.rotationTime = 0;
        }
    }

    IEnumerator Rotate()
    {
        UnityEngine.Quaternion fromAngle = this.transform.rotation;
        UnityEngine.Quaternion toAngle = UnityEngine.Quaternion.Euler(this.transform.eulerAngles + new UnityEngine.Vector3(0, 0, 90));

        // t grows by deltaTime/0.5 each frame, so about 30 frames pass at 60 fps. The loop can
        // stop short of 1, hence the final snap to toAngle.
        for (float t = 0f; t <= 1; t += UnityEngine.Time.deltaTime / this.speed)
        {
            this.transform.rotation = UnityEngine.Quaternion.Slerp(fromAngle, toAngle, t);
            yield return null;
        }

        this.transform.rotation = toAngle;
    }
}
