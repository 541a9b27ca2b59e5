/*
 * Moves its object's local position through the points of one serialized path at a time, at that
 * path's speed times deltaTime per frame; a speed of 2 covers 0.04 units in a 0.02 s frame. Play
 * restarts a path at its first point and Stop halts it. Reaching a point raises onTrigger, and
 * reaching the last clears currentIndex before raising onFinished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BossAnimator : MonoBehaviour
{
    // A path: the local positions that the boss moves through, at a speed in units a second
    [Serializable]
    public class Animation
    {
        public List<Vector3> points = new List<Vector3>();
        public float speed;
    }

    [SerializeField] private List<Animation> animations = new List<Animation>();

    public Action<int, int> onTrigger;
    public Action<int> onFinished;
    [HideInInspector] public int currentIndex = -1;
    private int currentPoint;

    public void Play(int _index)
    {
        currentIndex = _index;
        currentPoint = 0;
    }

    public void Stop()
    {
        currentIndex = -1;
    }

    private void Update()
    {
        if (currentIndex == -1)
            return;

        int index = currentIndex;
        Animation animation = animations[index];
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, animation.points[currentPoint], animation.speed * Time.deltaTime);
        if (transform.localPosition != animation.points[currentPoint])
            return;

        onTrigger?.Invoke(index, currentPoint);
        // If a handler played another path or stopped, that call takes over and this path is not
        // advanced.
        if (currentIndex != index)
            return;

        currentPoint++;
        if (currentPoint < animation.points.Count)
            return;

        currentIndex = -1;
        onFinished?.Invoke(index);
    }
}
