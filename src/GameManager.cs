/*
 * Keeps one GameManager across scene loads, the first to wake; any later copy destroys its own
 * object. It stores the level and death count of the save slot in saveID under suffixed
 * PlayerPrefs keys, such as CurrentLevel_1 for slot 1. ChangeLevel records the level, saves and
 * loads it, while Load reads a slot back and opens its level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public static string startLevel = "Kino-Tutorial-Intro";
    [HideInInspector] public int saveID;
    [HideInInspector] public string currentLevel;
    [HideInInspector] public int numberOfDeaths;

    private void Awake()
    {
        if (instance != null) {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this);
    }

    public void Save()
    {
        PlayerPrefs.SetString($"CurrentLevel_{saveID}", currentLevel);
        PlayerPrefs.SetInt($"NumberOfDeaths_{saveID}", numberOfDeaths);
        PlayerPrefs.SetString($"LastSave_{saveID}", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
    }

    public void Load()
    {
        currentLevel = PlayerPrefs.GetString($"CurrentLevel_{saveID}");
        numberOfDeaths = PlayerPrefs.GetInt($"NumberOfDeaths_{saveID}");
        SceneManager.LoadScene(currentLevel);
    }

    public void ChangeLevel(string _level)
    {
        currentLevel = _level;
        Save();
        SceneManager.LoadScene(currentLevel);
    }
}
