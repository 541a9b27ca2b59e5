/*
 * Drives a tilemap wall rightward at a speed set by Normal or Fast, each of which also recolors
 * it. After a 0.2-second delay it switches to normal speed and activates the triHard object;
 * setting stop halts the movement.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Tilemaps;

public class ToxicWall : MonoBehaviour
{
    [SerializeField] GameObject triHard;
    [HideInInspector] public bool stop;

    private Tilemap sprite;
    /// <summary>
    /// Zero until Normal runs, so the wall stays still for the first 0.2 seconds.
    /// </summary>
    private float speed;

    private IEnumerator Start()
    {
        sprite = GetComponent<Tilemap>();
        yield return new WaitForSeconds(0.2f);
        Normal();
        triHard.SetActive(true);
    }

    private void Update()
    {
        if (stop)
            return;
        // The target 20 units ahead is recomputed every frame and never reached, giving steady
        // movement at speed.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + Vector3.right * 20, speed * Time.deltaTime);
    }

    public void Normal()
    {
        speed = 3.8f;
        sprite.color = new Color(0.32941176470588235294117647058824f, 0.59607843137254901960784313725490f, 0.27843137254901960784313725490196f, 0.745f);
    }
    public void Fast()
    {
        speed = 5.3f;
        sprite.color = new Color(0.0f, 1.0f, 0.149f, 0.745f);
    }
}
