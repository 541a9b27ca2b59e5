/*
 * Drives a side-view platformer character that walks from the horizontal axis, jumps up to twice,
 * shoots bullets in the direction it faces and dies on contact with objects tagged DeathObject.
 * FixedUpdate sets horizontal velocity and facing, while Update handles restart, ground checks,
 * jumping and firing, and both skip movement once freeze is set. Death sets freeze, shows the
 * death screen taken from LevelUI, plays a sound and spawns the blood effect; the R key restarts
 * through GameManager when one exists, else reloads the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    [SerializeField] private GameObject bullet;
    [SerializeField] private GameObject bloodSpawner;
    [SerializeField] private LayerMask groundMask;
    [SerializeField] private Transform groundChecker;
    [SerializeField] private Transform gunPosition;
    [SerializeField] private AudioClip flygunVojta;
    [SerializeField] private float jumpMultiplier = 1f;
    [HideInInspector] public bool freeze;
    [SerializeField] private bool enableGun = true;

    private float speed = 6f;
    private float jumpForce = 5f;
    private float gunCoolDown = 0.15f;
    private float gunTime;
    /// <summary>
    /// Remaining jumps; CheckGround refills it to 2 while grounded and drops it to 1 after leaving
    /// the ground without jumping.
    /// </summary>
    private int jumps;
    /// <summary>
    /// Size of the box overlapped at groundChecker, also drawn in the editor by OnDrawGizmos.
    /// </summary>
    private Vector2 groundCheckerScale = new Vector2(0.35f, 0.03f);
    private bool facingRight = true;
    private Rigidbody2D rb;
    private Animator animator;
    private AudioSource audioSource;
    private GameObject deathScreen;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = transform.Find("Body").GetComponent<Animator>();
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.volume = PlayerPrefs.GetFloat("volume");
        deathScreen = LevelUI.instance.deathScreen;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.None;
    }

    private void FixedUpdate()
    {
        if (freeze) return;
        float horizontal = Input.GetAxisRaw("Horizontal");
        rb.velocity = new Vector2(horizontal * speed, rb.velocity.y);
        animator.SetBool("isWalking", horizontal != 0);

        bool flipCondition = (!facingRight && horizontal > 0) || (facingRight && horizontal < 0);
        if (flipCondition) RotatePlayer();
    }

    private void Update()
    {
        // Restart is checked before the freeze test so it still works behind the death screen;
        // with a GameManager it counts as a death and saves before loading currentLevel.
        if (Input.GetKeyDown(KeyCode.R))
        {
            audioSource.Stop();
            if (GameManager.instance != null)
            {
                GameManager.instance.numberOfDeaths += 1;
                GameManager.instance.Save();
                SceneManager.LoadScene(GameManager.instance.currentLevel);
            }
            else
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }

        if (freeze) return;
        CheckGround();

        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.W))
        {
            if (jumps > 0)
            {
                // Replaces the whole velocity, so any fall is cancelled and horizontal speed is
                // zero until the next FixedUpdate; jumpMultiplier scales the base force of 5.
                rb.velocity = Vector2.up * jumpForce * jumpMultiplier;
                jumps -= 1;
            }
        }

        // The timer keeps growing between shots, so a shot fires only when at least 0.15 seconds
        // have passed since the last one.
        gunTime += Time.deltaTime;
        if (enableGun)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.F))
            {
                if (gunTime >= gunCoolDown)
                {
                    gunTime = 0f;
                    GameObject bulletObject = Instantiate(bullet, gunPosition.position, Quaternion.identity);
                    bulletObject.GetComponent<Bullet>().direction = facingRight ? Vector3.right : Vector3.left;
                }
            }
        }
    }

    private void CheckGround()
    {
        bool isGrounded = Physics2D.OverlapBox(groundChecker.position, groundCheckerScale, 0f, groundMask);
        // Example: standing gives 2; a jump makes it 1 and, once airborne, the else branch leaves
        // 1 for a second jump; walking off a ledge turns 2 into 1, allowing one air jump.
        if (isGrounded) jumps = 2;
        else if (jumps == 2) jumps = 1;
    }

    private void RotatePlayer()
    {
        facingRight = !facingRight;
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }

    private void OnCollisionEnter2D(Collision2D _collision)
    {
        if (_collision.gameObject.tag == "DeathObject") Death();
    }

    public void Death()
    {
        // The active death screen marks an earlier death, so further hits or calls do nothing.
        if (deathScreen.activeSelf) return;
        if (GameObject.Find("4. FlygunCZ") != null) audioSource.clip = flygunVojta;
        else
        {
            // Random.Range with int arguments excludes the upper bound, so the clip name is 1 to
            // 6.
            AudioClip audioClip = Resources.Load<AudioClip>($"DeathSounds/{Random.Range(1, 7)}");
            audioSource.clip = audioClip;
        }
        audioSource.Play();
        freeze = true;
        deathScreen.SetActive(true);
        rb.velocity = Vector2.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;

        // Every Bullet in the scene is destroyed, not only those fired by this player.
        Bullet[] bullets = FindObjectsOfType<Bullet>();
        foreach (Bullet b in bullets) Destroy(b.gameObject);

        Instantiate(bloodSpawner, transform.position, Quaternion.identity);
    }

    private void OnDrawGizmos()
    {
        if (!groundChecker) return;
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(groundChecker.position, groundCheckerScale);
    }
}
