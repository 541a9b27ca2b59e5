/*
 * Keeps the object turned on Z to face the object named Player. Fire instantiates the bullet
 * prefab at every child's position and rotation.
 */
using UnityEngine;

public class Shotgun : MonoBehaviour
{
    [SerializeField]
    private GameObject shotgunBulletPrefab;

    private Transform[] bulletSpawns;

    private Transform player;

    void Start()
    {
        this.player = UnityEngine.GameObject.Find("Player").transform;

        // Children are cached once at Start, so any added later never become spawn points.
        this.bulletSpawns = new UnityEngine.Transform[this.transform.childCount];
        for (int i = 0; i < this.transform.childCount; i++)
            this.bulletSpawns[i] = this.transform.GetChild(i);
    }

    void Update()
    {
        UnityEngine.Vector3 difference = player.position - this.transform.position;

        // Atan2 gives the offset's angle; for example, (1,1) gives 45 degrees.
        float rotationZ = UnityEngine.Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        this.transform.rotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, rotationZ));
    }

    public void Fire()
    {
        for (int i = 0; i < this.bulletSpawns.Length; i++)
            UnityEngine.Object.Instantiate(this.shotgunBulletPrefab, this.bulletSpawns[i].position, this.bulletSpawns[i].rotation);
    }
}
