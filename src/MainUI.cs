/*
 * Runs the main menu. Start seeds default preferences, builds three save slot panels and fills the
 * settings controls from the current screen and stored preferences. The public methods, wired to
 * UI events, switch panels and apply each setting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainUI : MonoBehaviour
{
    public GameObject Menu;
    public GameObject Play;
    public GameObject Settings;
    public GameObject Credits;
    public Toggle fullscreenUI;
    public Toggle bossHealthBarUI;
    public Dropdown resolutionsUI;
    public Slider volumeUI;
    public GameObject saveUIPrefab;
    private ScreenResolution[] resolutions;
  
    private void Start()
    {
        UpdateUI("Menu");
        if (!PlayerPrefs.HasKey("volume")) PlayerPrefs.SetFloat("volume", 0.5f);
        if (!PlayerPrefs.HasKey("bossHealthBar")) PlayerPrefs.SetInt("bossHealthBar", 1);

        // The index runs -1, 0, 1, which gives horizontal offsets of -335, 0 and 335 and slot ids
        // 1, 2 and 3.
        for (int index = -1; index < 2; index++)
        {
            GameObject obj = Instantiate(saveUIPrefab, Vector3.zero, Quaternion.identity, Play.transform);
            RectTransform rect = obj.GetComponent<RectTransform>();
            rect.offsetMin = new Vector2(index * 335, 0f);
            rect.offsetMax = new Vector2(index * 335, 0f);
            obj.GetComponent<SaveUI>().LoadData(index + 2);
        }

        fullscreenUI.isOn = Screen.fullScreen;
        List<ScreenResolution> uniqueResolutions = new List<ScreenResolution>();
        // Screen.resolutions can list one size several times with different refresh rates. Only
        // width and height are kept, and Contains compares the struct's fields by value.
        foreach (Resolution option in Screen.resolutions)
        {
            ScreenResolution screenResolution = new ScreenResolution { width = option.width, height = option.height };
            if (!uniqueResolutions.Contains(screenResolution)) uniqueResolutions.Add(screenResolution);
        }
        foreach (ScreenResolution option in uniqueResolutions)
        {
            resolutionsUI.options.Add(new Dropdown.OptionData(string.Format("{0} X {1}", option.width, option.height)));
        }
        resolutions = uniqueResolutions.ToArray();
        // FindIndex yields -1 when the current window size is not among the listed resolutions.
        resolutionsUI.value = System.Array.FindIndex(resolutions, i => i.width == Screen.width && i.height == Screen.height);
        volumeUI.value = PlayerPrefs.GetFloat("volume");
        bossHealthBarUI.isOn = PlayerPrefs.GetInt("bossHealthBar") == 1;
    }

    public void UpdateUI(string _panel)
    {
        // At most one panel, the one whose name matches exactly, is shown; any other string hides
        // all four.
        Menu.SetActive("Menu" == _panel);
        Play.SetActive("Play" == _panel);
        Settings.SetActive("Settings" == _panel);
        Credits.SetActive("Credits" == _panel);
    }

    public void ChangeFullscreen()
    {
        Screen.fullScreen = fullscreenUI.isOn;
    }

    public void ChangeBossHealthBar()
    {
        PlayerPrefs.SetInt("bossHealthBar", bossHealthBarUI.isOn ? 1 : 0);
    }

    public void ChangeResolution()
    {
        // The dropdown index maps straight into resolutions because the options were added in the
        // same order. The current fullscreen mode is kept.
        Screen.SetResolution(resolutions[resolutionsUI.value].width, resolutions[resolutionsUI.value].height, Screen.fullScreen);
    }

    public void ChangeVolume()
    {
        SoundPlayer.instance.audioSource.volume = volumeUI.value;
        // This stored volume is the value SpeechBubble reads in Awake.
        PlayerPrefs.SetFloat("volume", volumeUI.value);
    }

    public void Exit()
    {
        Application.Quit();
    }
}

/// <summary>
/// Holds only width and height, so two entries of the same size compare equal whatever their
/// refresh rate.
/// </summary>
public struct ScreenResolution
{
    public int width;
    public int height;
}
