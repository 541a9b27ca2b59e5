/*
 * Runs a two-phase boss as a state machine of attack events. The first phase begins on the first
 * enable. In it only bullets hurt the boss, and it cycles among shotgun, single-fist and
 * flying-hammer attacks. When defeated it swaps in a second player object, activates the radovan
 * object and disables itself. Enabling it again starts the second phase, where only player contact
 * hurts it and it cycles among both fists, laser eyes, ball and floor attacks. StartEvent sets up
 * each event, the animator's finished callback picks the next one, and Update drives the timed
 * steps and the final death sequence.
 */
using UnityEngine;

public class Mask : MonoBehaviour
{
    private enum Event
    {
        Shotgun = 0,
        Fist = 1,
        Hammers = 2,
        BothFist = 3,
        Floor = 4,
        Ball = 5,
        Eyes = 6
    }

    [SerializeField]
    private GameObject flyingMjolnirPrefab;
    [SerializeField]
    private GameObject radovan;
    [SerializeField]
    private GameObject nextPlayer;

    [SerializeField]
    private Sprite icon;

    [SerializeField]
    private Shotgun shotgun;

    [SerializeField]
    private GameObject laserEyes;
    [SerializeField]
    private GameObject ball;

    [SerializeField]
    private BossAnimator flooTiles;

    [SerializeField]
    private Fist fistLeft;
    [SerializeField]
    private Fist fistRight;

    /// <summary>
    /// Twenty hits are needed in the first phase; OnEnable sets this to 2 for the second phase.
    /// </summary>
    private float health = 20;
    /// <summary>
    /// Incremented on every enable: 1 on the first, and 2 once the object has been disabled at the
    /// end of phase 1 and enabled again.
    /// </summary>
    private int phase = 0;

    private UnityEngine.SpriteRenderer sprite;
    private BossAnimator animator;

    private Event currentEvent;

    private bool death = false;

    private bool hitActived = false;
    private float hitTimer = 0.0f;

    /// <summary>
    /// Seconds an event runs before Update triggers its follow-up step. The large start value keeps
    /// that step from firing early. Shotgun sets no value and keeps the previous one.
    /// </summary>
    private float eventChange = 9999;

    private float numberShotgunEvent = 0;

    private float eventChangeTimer;
    private float eventTimer = 0;

    void Awake()
    {
        this.sprite = this.GetComponent<UnityEngine.SpriteRenderer>();
        this.animator = this.GetComponent<BossAnimator>();

        this.animator.onFinished += this.onAnimationFinished;
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so the first OnEnable sees phase 1 and returns, and this
    /// line starts phase 1 with the shotgun event. Start does not run again on later enables.
    /// </summary>
    void Start()
    {
        this.StartEvent(Event.Shotgun);
        LevelUI.instance.InitHealth(this.health);
    }

    void OnEnable()
    {
        this.phase++;
        if (this.phase == 1)
            return;

        // Second-phase setup: two hits are left, the tag is cleared, the shotgun is hidden and the
        // boss is recentred before the both-fists event starts.
        this.health = 2;
        this.tag = "Untagged";

        this.shotgun.gameObject.SetActive(false);

        this.transform.position = new Vector3(0, -0.25f);

        LevelUI.instance.InitHealth(this.health);

        this.StartEvent(Event.BothFist);
    }

    void Update()
    {
        // After the second-phase defeat the boss is a child of the player and slides to its local
        // origin at 1.2 units per second. OnFinalDeath runs once the boss arrives and no speech
        // bubble is showing.
        if (this.death == true)
        {
            this.transform.localPosition = UnityEngine.Vector3.MoveTowards(transform.localPosition, UnityEngine.Vector3.zero, 1.2f * UnityEngine.Time.deltaTime);
            if (this.transform.localPosition == UnityEngine.Vector3.zero)
                if (LevelUI.instance.speechBubble.gameObject.activeSelf == false)
                    this.OnFinalDeath();

            return;
        }

        if (this.hitActived == true)
        {
            this.hitTimer += UnityEngine.Time.deltaTime;
            if (this.hitTimer >= 0.15f)
            {
                this.sprite.color = new UnityEngine.Color(249.0f / 255.0f, 181.0f / 255.0f, 181.0f / 255.0f);
                this.hitTimer = 0;
                this.hitActived = false;
            }
        }

        this.eventChangeTimer += UnityEngine.Time.deltaTime;
        // After eventChange seconds, the fist, hammer, both-fist and ball events play their
        // closing clip if the animator is idle (index -1); the ball event also hides the ball. The
        // floor event picks its successor at random.
        if (this.eventChangeTimer >= this.eventChange)
        {
            if (this.phase == 1)
            {
                switch (this.currentEvent)
                {
                    case Event.Fist:
                        if (this.animator.currentIndex == -1)
                            this.animator.Play(2);

                        break;
                    case Event.Hammers:
                        if (this.animator.currentIndex == -1)
                            this.animator.Play(4);

                        break;
                }
            }
            else
            {
                switch (this.currentEvent)
                {
                    case Event.BothFist:
                        if (this.animator.currentIndex == -1)
                            this.animator.Play(2);

                        break;
                    case Event.Ball:
                        if (this.animator.currentIndex == -1)
                        {
                            this.animator.Play(2);
                            this.ball.SetActive(false);
                        }

                        break;
                    case Event.Floor:
                        if (UnityEngine.Random.Range(0, 2) == 0)
                            this.StartEvent(Event.BothFist);
                        else
                            this.StartEvent(Event.Ball);

                        break;
                }
            }
        }

        switch (this.currentEvent)
        {
            case Event.Shotgun:
                this.eventTimer += UnityEngine.Time.deltaTime;
                // The shotgun fires once per second for as long as the shotgun event lasts.
                if (this.eventTimer >= 1)
                {
                    this.shotgun.Fire();

                    this.eventTimer = 0;
                }
                break;
            case Event.Hammers:
                this.eventTimer += UnityEngine.Time.deltaTime;
                if (this.eventTimer >= 0.75f)
                {
                    // Random.Range with ints excludes the upper bound, so y is -3.5, -2.5 or -1.5,
                    // and a hammer enters from the left every 0.75 s.
                    Instantiate(this.flyingMjolnirPrefab, new Vector3(-8.5f, UnityEngine.Random.Range(1, 4) - 4.5f), Quaternion.Euler(0, 0, 90));

                    this.eventTimer = 0;
                }
                break;
        }
    }

    /// <summary>
    /// Picks the next event when a clip ends, using the current event and the index of the finished
    /// clip. Random.Range(0, 2) returns 0 or 1, so each two-way choice is an even pick.
    /// </summary>
    private void onAnimationFinished(int index)
    {
        switch (this.currentEvent)
        {
            case Event.Shotgun:
                this.numberShotgunEvent++;
                if (this.numberShotgunEvent == 2)
                {
                    this.numberShotgunEvent = 0;

                    if (UnityEngine.Random.Range(0, 2) == 0)
                        this.StartEvent(Event.Fist);
                    else
                        this.StartEvent(Event.Hammers);
                }
                else
                    this.animator.Play(0);

                break;
            case Event.Fist:
                switch (index)
                {
                    case 1:
                        if (UnityEngine.Random.Range(0, 2) == 0)
                            this.fistLeft.rotate = true;
                        else
                            this.fistRight.rotate = true;

                        break;
                    case 2:
                        if (UnityEngine.Random.Range(0, 2) == 0)
                            this.StartEvent(Event.Shotgun);
                        else
                            this.StartEvent(Event.Hammers);

                        break;
                }
                break;
            case Event.Hammers:
                if (index == 4)
                {
                    if (UnityEngine.Random.Range(0, 2) == 0)
                        this.StartEvent(Event.Shotgun);
                    else
                        this.StartEvent(Event.Fist);
                }

                break;
            case Event.BothFist:
                if (index == 2)
                    this.StartEvent(Event.Eyes);

                break;
            case Event.Eyes:
                if (index == 5)
                {
                    if (UnityEngine.Random.Range(0, 2) == 0)
                        this.StartEvent(Event.Ball);
                    else
                        this.StartEvent(Event.Floor);

                    // This runs after StartEvent, so the eyes switch off only once the next event
                    // has begun.
                    this.laserEyes.SetActive(false);
                }

                break;
            case Event.Ball:
                if (index == 2)
                {
                    if (UnityEngine.Random.Range(0, 2) == 0)
                        this.StartEvent(Event.BothFist);
                    else
                        this.StartEvent(Event.Floor);
                }
                
                break;
        }
    }

    /// <summary>
    /// Sets the event, restarts its timer, stops the current clip and starts the event's opening
    /// clip or effect. The durations are 2 s for fist, 9 s for hammers, 1 s for both fists, 4.23 s
    /// for ball and 1.25 s for floor.
    /// </summary>
    private void StartEvent(Event newEvent)
    {
        this.currentEvent = newEvent;
        this.eventChangeTimer = 0;
        this.animator.Stop();

        switch (this.currentEvent)
        {
            case Event.Shotgun:
                this.animator.Play(0);
                break;
            case Event.Fist:
                this.eventChange = 2;

                this.animator.Play(1);
                break;
            case Event.Hammers:
                this.eventChange = 9;

                this.animator.Play(3);
                break;
            case Event.BothFist:
                this.fistLeft.rotate = true;
                this.fistRight.rotate = true;

                this.eventChange = 1;

                this.animator.Play(1);
                break;
            case Event.Eyes:
                this.laserEyes.SetActive(true);

                this.animator.Play(5);
                break;
            case Event.Ball:
                this.animator.Play(1);

                this.ball.transform.position = new Vector3(-7.5f, 0.5f);
                this.ball.SetActive(true);

                this.eventChange = 4.23f;
                break;
            case Event.Floor:
                // The floor event plays the separate floor-tile animator and leaves the boss
                // animator stopped.
                this.flooTiles.Play(0);

                this.eventChange = 1.25f;
                break;
        }
    }

    private void OnFinalDeath()
    {
        // Shows a two-line conversation with the boss icon; when it finishes, OnFinished changes
        // level.
        SpeechData[] conversation = new SpeechData[]
        {
            new SpeechData() { icon = this.icon, text = "To stálo za hovno."},
            new SpeechData() { icon = this.icon, text = "Čas spustit stream." }
        };

        LevelUI.instance.speechBubble.gameObject.SetActive(true);
        LevelUI.instance.speechBubble.OnFinished += this.OnFinished;
        this.StartCoroutine(LevelUI.instance.speechBubble.Show(conversation));
    }

    private void OnFinished()
    {
        GameManager.instance.ChangeLevel("Hodkovice-Credits");
    }

    void OnCollisionEnter2D(UnityEngine.Collision2D _collision)
    {
        // && binds tighter than ||, so phase 1 ignores everything but bullets and phase 2 ignores
        // everything but the player. Any hit is ignored once health is at or below zero.
        if (_collision.gameObject.tag != "Bullet" && this.phase == 1
            || _collision.gameObject.tag != "Player" && this.phase == 2
            || this.health <= 0)
            return;

        this.hitActived = true;
        this.sprite.color = new UnityEngine.Color(214.0f / 255.0f, 124.0f / 255.0f, 124.0f / 255.0f);

        this.health--;
        LevelUI.instance.UpdateHealth(this.health);

        if (this.phase == 1)
            Destroy(_collision.gameObject);

        if (health <= 0 && LevelUI.instance.deathScreen.activeSelf == false)
        {
            this.animator.Stop();

            // End of phase 1: the current player is deactivated and nextPlayer appears at its x
            // and at y -3.5. Disabling this object lets the next enable start phase 2.
            if (this.phase == 1)
            {
                GameObject player = UnityEngine.GameObject.Find("Player");
                player.SetActive(false);

                this.nextPlayer.transform.position = new Vector3(player.transform.position.x, -3.5f);
                this.nextPlayer.SetActive(true);

                this.radovan.SetActive(true);

                this.gameObject.SetActive(false);
            }
            else
            {
                // End of phase 2: the ball and laser eyes are hidden, the sprite is drawn in
                // front, and the boss is parented to the player so Update can slide it into place.
                this.ball.SetActive(false);
                this.laserEyes.SetActive(false);

                this.sprite.sortingLayerName = "Front";
                this.sprite.sortingOrder = 20;

                this.gameObject.transform.localScale = new Vector3(1, 1, 1);
                this.gameObject.transform.SetParent(GameObject.Find("Player").transform);

                this.death = true;
            }
        }
    }
}
