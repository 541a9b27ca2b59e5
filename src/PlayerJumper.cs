/*
 * Drives a charge-jump character: on ground it walks, but holding Space or W stops it and builds
 * jump force that is released as a launch toward the last pressed horizontal direction.
 * FixedUpdate refreshes three ground tests and caps fall speed every step, and Update reads those
 * results to switch the Rigidbody2D between the normalPlayer and jumperPlayer materials and to run
 * the charge. Walking is applied only with the normal material and no charge under way, so the
 * material doubles as the landed-or-airborne state. Firing, restart and Death follow the same
 * pattern as the walking player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerJumper : MonoBehaviour
{
    [SerializeField] private GameObject bullet;
    [SerializeField] private GameObject bloodSpawner;
    [SerializeField] private LayerMask groundMask;
    [SerializeField] private Transform groundCheckerMovement;
    [SerializeField] private Transform groundCheckerFall;
    [SerializeField] private Transform groundCheckerAngleStart;
    [SerializeField] private Transform groundCheckerAngleEnd;
    [SerializeField] private Transform gunPosition;
    [SerializeField] private PhysicsMaterial2D normalPlayer;
    [SerializeField] private PhysicsMaterial2D jumperPlayer;
    [SerializeField] private AudioClip flygunVojta;
    [HideInInspector] public bool freeze;
    [SerializeField] private bool enableGun = true;

    private float speed = 4.5f;
    private float gunCoolDown = 0.15f;
    private float gunTime;
    /// <summary>
    /// Seconds since the last launch; the 0.05 and 0.15 thresholds in Update keep take-off from
    /// being undone by ground checks that still touch the floor.
    /// </summary>
    private float jumpTimer;
    /// <summary>
    /// Last nonzero horizontal input seen while charging, so letting go of the direction key before
    /// the jump key still launches sideways; 0 gives a straight-up jump.
    /// </summary>
    private float jumpHorizontal;
    /// <summary>
    /// Charge built while holding the jump key; any nonzero value also blocks walking in
    /// FixedUpdate.
    /// </summary>
    private float jumpForce;
    private bool isGroundedMovement;
    private bool isGroundedFall;
    private bool facingRight = true;
    private bool canJump = true;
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
        // Limits downward speed to 21.5 units per second; upward and horizontal speed are left as
        // they are.
        rb.velocity = new Vector2(rb.velocity.x, Mathf.Max(-21.5f, rb.velocity.y));
        // Ground tests run before the freeze check so the flags stay current; each box takes its
        // size from its checker's own scale.
        isGroundedMovement = Physics2D.OverlapBox(groundCheckerMovement.position, groundCheckerMovement.localScale, 0f, groundMask);
        isGroundedFall = Physics2D.OverlapBox(groundCheckerFall.position, groundCheckerFall.localScale, 0f, groundMask);
        // True when ground lies anywhere on the segment between the two angle checkers, which
        // blocks walking input.
        bool betweenPoints = Physics2D.Linecast(groundCheckerAngleStart.position, groundCheckerAngleEnd.position, groundMask);

        if (freeze) return;

        // Walks only when not charging, not touching ground between the angle points and already
        // landed with the normal material.
        if (jumpForce == 0 && !betweenPoints && rb.sharedMaterial == normalPlayer)
        {
            float horizontal = Input.GetAxisRaw("Horizontal");
            rb.velocity = new Vector2(horizontal * speed, rb.velocity.y);
            animator.SetBool("isWalking", horizontal != 0);
            RotatePlayer(horizontal);
        }
    }

    private void Update()
    {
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
        jumpTimer += Time.deltaTime;

        // Landing is accepted only 0.15 s after a launch; the first frame back on the normal
        // material also zeroes velocity so the character stops where it lands.
        if (isGroundedFall && jumpTimer >= 0.15f)
        {
            if (rb.sharedMaterial != normalPlayer)
            {
                rb.sharedMaterial = normalPlayer;
                rb.velocity = new Vector2(0, 0);
            }
        }
        else
        {
            // Any frame off the fall checker, or too soon after a launch, uses jumperPlayer, which
            // also stops FixedUpdate walking.
            rb.sharedMaterial = jumperPlayer;
        }

        if (isGroundedMovement && jumpTimer >= 0.05f)
        {
            if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.W))
            {
                rb.velocity = Vector2.zero;
                float horizontal = Input.GetAxisRaw("Horizontal");
                if (horizontal != 0) jumpHorizontal = horizontal;
                // Charge grows 20 per second, so the cap of 9 takes 0.45 s of holding; velocity is
                // zeroed each frame while charging.
                jumpForce += Time.deltaTime * 20f;
            }

            // Launches on key release or automatically at the cap. Example: holding 0.2 s gives
            // force 4, and with jumpHorizontal 1 the velocity is (4.5, 4).
            if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.W) || jumpForce >= 9f)
            {
                rb.sharedMaterial = jumperPlayer;
                rb.velocity = new Vector2(jumpHorizontal * speed, jumpForce);
                RotatePlayer(jumpHorizontal);
                // Resetting jumpTimer makes the next charge wait 0.05 s and the next landing 0.15
                // s.
                jumpHorizontal = 0f;
                jumpTimer = 0f;
                jumpForce = 0f;
            }
        }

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

    /// <summary>
    /// Flips only when the input points opposite to the facing; zero input leaves it unchanged.
    /// </summary>
    private void RotatePlayer(float horizontal)
    {
        bool flipCondition = (!facingRight && horizontal > 0) || (facingRight && horizontal < 0);
        if (flipCondition)
        {
            facingRight = !facingRight;
            Vector3 scale = transform.localScale;
            scale.x *= -1;
            transform.localScale = scale;
        }
    }

    private void OnCollisionEnter2D(Collision2D _collision)
    {
        if (_collision.gameObject.tag == "DeathObject") Death();
    }

    public void Death()
    {
        // The active death screen marks an earlier death, so repeated hits do nothing.
        if (deathScreen.activeSelf) return;
        if (GameObject.Find("4. FlygunCZ") != null) audioSource.clip = flygunVojta;
        else
        {
            // Int Random.Range excludes the upper bound, giving clip names 1 to 6.
            AudioClip audioClip = Resources.Load<AudioClip>($"DeathSounds/{Random.Range(1, 7)}");
            audioSource.clip = audioClip;
        }
        audioSource.Play();
        freeze = true;
        deathScreen.SetActive(true);
        rb.velocity = Vector2.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        Instantiate(bloodSpawner, transform.position, Quaternion.identity);
    }

    private void OnDrawGizmos()
    {
        if (!groundCheckerMovement || !groundCheckerFall) return;
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(groundCheckerMovement.position, groundCheckerMovement.localScale);
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(groundCheckerFall.position, groundCheckerFall.localScale);
    }
}
