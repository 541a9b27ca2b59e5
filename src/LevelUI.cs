/*
 * Runs the in-level interface. Escape toggles a pause menu that freezes scaled time and frees the
 * cursor, and buttons resume, return to the main menu or quit. Other code reaches it through the
 * static instance to drive the boss health bar and the speech bubble.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelUI : MonoBehaviour
{
    public static LevelUI instance;
    public GameObject skippingScreen;
    public GameObject deathScreen;
    public GameObject puaseMenu;
    public GameObject bossHealth;
    public RectTransform bossHealthRect;
    public SpeechBubble speechBubble;
    private float maxHealth;
    private bool showPauseMenu;

    private void Awake()
    {
        if (instance) Destroy(instance);
        instance = this;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            showPauseMenu = !showPauseMenu;
            UpdateUI();
        }
    }

    private void UpdateUI()
    {
        // A time scale of zero halts everything driven by scaled time, including WaitForSeconds,
        // until Resume or Escape restores it to 1.
        Time.timeScale = showPauseMenu ? 0 : 1;
        Cursor.visible = showPauseMenu;
        Cursor.lockState = showPauseMenu ? CursorLockMode.None : CursorLockMode.Locked;
        puaseMenu.SetActive(showPauseMenu);
    }

    public void Resume()
    {
        showPauseMenu = false;
        UpdateUI();
    }

    public void BackToMenu()
    {
        // Time scale persists across scene loads, so it is reset before leaving a paused level.
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void InitHealth(float _maxHealth)
    {
        // GetInt returns 0 for a missing key, so the bar stays hidden unless the preference holds
        // a nonzero value.
        if (PlayerPrefs.GetInt("bossHealthBar") == 0) return;
        bossHealth.SetActive(true);
        bossHealthRect.localScale = new Vector3(1f, 1f, 1f);
        maxHealth = _maxHealth;
    }

    public void UpdateHealth(float _health)
    {
        // Width is scaled by the health fraction; for example, 30 of 120 gives 0.25.
        bossHealthRect.localScale = new Vector3(_health / maxHealth, 1f, 1f);
    }
}
