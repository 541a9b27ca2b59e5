/*
 * Represents one save slot. LoadData reads that slot's PlayerPrefs keys and shows either Create or
 * Load and Delete. The buttons pass the slot id to GameManager before starting, loading or
 * clearing a save.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveUI : MonoBehaviour
{
    public Text SaveID, Deaths, LastSave;
    public GameObject Create, Load, Delete;
    private int id;
    private string currentLevel;
    private int numberOfDeaths;
    private string lastSave;

    public void LoadData(int _id)
    {
        id = _id;
        currentLevel = PlayerPrefs.GetString($"CurrentLevel_{id}");
        numberOfDeaths = PlayerPrefs.GetInt($"NumberOfDeaths_{id}");
        lastSave = PlayerPrefs.GetString($"LastSave_{id}");
        // A missing key reads as an empty string, so a slot counts as used only when its level
        // name is non-empty.
        bool save = PlayerPrefs.GetString($"CurrentLevel_{id}") != "";
        SaveID.text = $"Save {id}";
        Deaths.text = save ? numberOfDeaths.ToString() : "";
        LastSave.text = save ? lastSave : "";
        Create.SetActive(!save);
        Load.SetActive(save);
        Delete.SetActive(save);
    }

    public void CreateSave()
    {
        GameManager.instance.saveID = id;
        GameManager.instance.ChangeLevel(GameManager.startLevel);
    }

    public void LoadSave()
    {
        GameManager.instance.saveID = id;
        GameManager.instance.Load();
    }

    public void DeleteSave()
    {
        GameManager.instance.saveID = id;
        // saveID is set first, as in the other two buttons, before the level is cleared and Save
        // is called. The buttons are then switched here directly rather than by calling LoadData
        // again.
        GameManager.instance.currentLevel = "";
        GameManager.instance.Save();
        Deaths.text = "";
        LastSave.text = "";
        Create.SetActive(true);
        Load.SetActive(false);
        Delete.SetActive(false);
    }
}
