/*
 * Shows a developer overlay, toggled by Left Shift plus F7, that loads a scene by its typed name
 * and stores or restores the position of the object named Player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DevMenu : MonoBehaviour
{
    private bool show;
    private string levelName;
    private Vector3 position;

    private void Update()
    {
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.F7))
        {
            show = !show;
            Cursor.visible = show;
            Cursor.lockState = show ? CursorLockMode.None : CursorLockMode.Locked;
        }
    }
    
    private void OnGUI()
    {
        if (!show) return;

        // GUI.TextField returns the edited text on each OnGUI pass, so it has to be stored back
        // for typing to persist.
        levelName = GUI.TextField(new Rect(10, 10, 150, 25), levelName);

        if (GUI.Button(new Rect(165, 10, 100, 25), "Change Level"))
        {
            SceneManager.LoadScene(levelName);
        }

        if (GUI.Button(new Rect(270, 10, 40, 25), "Save"))
        {
            position = GameObject.Find("Player").transform.position;
        }

        if (GUI.Button(new Rect(315, 10, 40, 25), "Load"))
        {
            // Pressing Load before any Save moves the player to the origin, the field's default
            // value.
            GameObject.Find("Player").transform.position = position;
        }
    }
}
