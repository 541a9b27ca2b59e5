/*
 * Fades a raw image from opaque black to transparent and then hides it. Continue opens a web
 * address through the system shell and switches to the Kino-Tutorial-Intro level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Credits : MonoBehaviour
{
    [SerializeField]
    private RawImage rawImage;

    private Color color = Color.black;

    void Update()
    {
        if (this.color.a >= 0)
        {
            // At 0.22 alpha per second, the fade from 1 takes about 4.5 seconds.
            this.color.a -= 0.22f * Time.deltaTime;
            this.rawImage.color = color;
        }
        else
        {
            if (this.rawImage.gameObject.activeSelf)
                this.rawImage.gameObject.SetActive(false);
        }
    }

    public void Continue()
    {
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://www.twitch.tv/examplechannel") { UseShellExecute = true });
        GameManager.instance.ChangeLevel("Kino-Tutorial-Intro");
    }
}
