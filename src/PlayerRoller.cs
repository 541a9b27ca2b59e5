/*
 * Drives a physics-rolled character pushed sideways by force from the smoothed horizontal axis,
 * with its speed clamped every frame, and jumping with an upward force only when a box under it
 * touches ground. Restart on R and Death follow the other player controllers, with a random death
 * sound and blood effect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerRoller : MonoBehaviour
{
    [SerializeField] private LayerMask groundMask;
    [SerializeField] private GameObject bloodSpawner;
    [HideInInspector] public bool freeze;
    /// <summary>
    /// Offset from the transform to the centre of the ground test box, also drawn by OnDrawGizmos.
    /// </summary>
    public Vector3 groundOffset = new Vector3(0f, -1.13f);

    private float speed = 575f;
    private float jumpForce = 315f;
    private float maxX = 6.25f;
    private float maxY = 6.45f;
    private Vector2 groundCheckerScale = new Vector2(0.65f, 0.075f);
    private Rigidbody2D rb;
    private AudioSource audioSource;
    private GameObject deathScreen;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.volume = PlayerPrefs.GetFloat("volume");
        deathScreen = LevelUI.instance.deathScreen;
    }

    private void FixedUpdate()
    {
        float horizontal = Input.GetAxis("Horizontal");
        // GetAxis ramps toward full input over time, so the push builds up gradually rather than
        // jumping straight to full force.
        rb.AddForce(new Vector2(horizontal * speed * Time.deltaTime, 0f));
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

        // Clamps horizontal speed to ±6.25 and caps upward speed at 6.45; falling speed is not
        // limited.
        rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, -maxX, maxX), rb.velocity.y);
        rb.velocity = new Vector2(rb.velocity.x, Mathf.Min(rb.velocity.y, maxY));
        bool isGrounded = Physics2D.OverlapBox(transform.position + groundOffset, groundCheckerScale, 0f, groundMask);

        // The jump is a single AddForce of 315 upward in the frame the key goes down.
        if ((Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.W)) & isGrounded)
        {
            rb.AddForce(Vector2.up * jumpForce);
        }
    }

    private void OnCollisionEnter2D(Collision2D _collision)
    {
        if (_collision.gameObject.tag == "DeathObject") Death();
    }

    public void Death()
    {
        if (deathScreen.activeSelf) return;
        // Int Random.Range excludes the upper bound, so the clip name is 1 to 6.
        AudioClip audioClip = Resources.Load<AudioClip>($"DeathSounds/{Random.Range(1, 7)}");
        audioSource.clip = audioClip;
        audioSource.Play();
        freeze = true;
        deathScreen.SetActive(true);
        rb.velocity = Vector2.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        Instantiate(bloodSpawner, transform.position, Quaternion.identity);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position + groundOffset, groundCheckerScale);
    }
}
