// Stand-in for Unity's engine: time, input, the screen, the player's preferences and the scene manager.
// The host sets what the devices report through Host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Return,
        Escape,
        Space,
        F,
        R,
        W,
        KeypadEnter,
        F7,
        LeftShift,
        Mouse0
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Input
    {
        public static bool GetKey(KeyCode _key) => Host.held.Contains(_key);
        public static bool GetKeyDown(KeyCode _key) => Host.down.Contains(_key);
        public static bool GetKeyUp(KeyCode _key) => Host.up.Contains(_key);
        public static bool GetMouseButtonDown(int _button) => GetKeyDown(KeyCode.Mouse0 + _button);
        /// <summary>
        /// Returns the set value at once, whereas Unity's GetAxis eases keyboard axes toward it and
        /// only GetAxisRaw jumps.
        /// </summary>
        public static float GetAxis(string _axis) => Host.axes.GetValueOrDefault(_axis);
        public static float GetAxisRaw(string _axis) => GetAxis(_axis);
    }

    public static class Cursor
    {
        public static bool visible;
        public static CursorLockMode lockState;
    }

    public static class GUI
    {
        public static bool Button(Rect _position, string _text) => Host.clicks.Remove(_text);
        public static string TextField(Rect _position, string _text) => Host.typed ?? _text;
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static bool fullScreen;
        public static int width, height;
        // The display's modes: one size is offered at two refresh rates.
        public static Resolution[] resolutions =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1920, height = 1080 },
            new Resolution { width = 1920, height = 1080 }
        };

        public static void SetResolution(int _width, int _height, bool _fullscreen)
        {
            // Takes effect at once, while Unity applies a resolution change when the current frame
            // ends.
            width = _width;
            height = _height;
            fullScreen = _fullscreen;
        }
    }

    public class Camera : Component
    {
        public float aspect => (float)Screen.width / Screen.height;
    }

    public static class Application
    {
        public static void Quit()
        {
            Host.quit = true;
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string _key) => values.ContainsKey(_key);
        public static void SetInt(string _key, int _value) => values[_key] = _value;
        public static void SetFloat(string _key, float _value) => values[_key] = _value;
        public static void SetString(string _key, string _value) => values[_key] = _value;
        public static int GetInt(string _key) => values.GetValueOrDefault(_key) is int value ? value : 0;
        public static float GetFloat(string _key) => values.GetValueOrDefault(_key) is float value ? value : 0;
        public static string GetString(string _key) => values.GetValueOrDefault(_key) as string ?? "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // A scene loads at the end of the frame: see Host.Step.
    public static class SceneManager
    {
        public static void LoadScene(string _name) => Host.pendingScene = _name;
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}
