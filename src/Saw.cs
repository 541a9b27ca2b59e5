/*
 * Spins the saw model and moves it back and forth between start and end, while a LineRenderer
 * draws its track between the two points.
 */
using UnityEngine;

public class Saw : MonoBehaviour
{
    public Transform start, end, model;
    public Material sawLineMaterial;

    private float speed = 5.25f;
    private bool facingRight = true;
    private Vector3 rotation = new Vector3(0, 0, 950f);

    private void Start()
    {
        LineRenderer line = gameObject.GetComponent<LineRenderer>();
        // The endpoints are read once, so the drawn track doesn't follow them if they move later.
        line.SetPositions(new Vector3[] { start.position, end.position });
    }

    private void Update()
    {

        // Turns 950 degrees per second around z, scaled by frame time.
        model.Rotate(rotation * Time.deltaTime);

        if (start.position == model.position && facingRight == false || end.position == model.position && facingRight == true)
            facingRight = !facingRight;
        model.position = Vector3.MoveTowards(model.position, facingRight ? end.position : start.position, speed * Time.deltaTime);
    }
}
