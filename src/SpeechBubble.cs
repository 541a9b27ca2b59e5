/*
 * Types out a series of speech lines one character at a time, each with an icon and an optional
 * clip, and waits for Enter after each line. When all lines are done it hides itself and raises
 * OnFinished.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SpeechBubble : MonoBehaviour
{
    public Image icon;
    public Text text;
    public AudioSource audioSource;
    public GameObject continueObject;
    public System.Action OnFinished;
    private float speed = 0.07f;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = PlayerPrefs.GetFloat("volume");
    }

    public IEnumerator Show(SpeechData[] _speechData)
    {
        foreach (SpeechData speech in _speechData)
        {
            continueObject.SetActive(false);
            icon.sprite = speech.icon;
            text.text = "";
            if (speech.audioClip != null)
            {
                audioSource.clip = speech.audioClip;
                audioSource.Play();
            }
            for (int i = 0; i < speech.text.Length; i++)
            {
                text.text += speech.text[i];
                // WaitForSeconds uses scaled time, so typing pauses while the pause menu holds
                // time scale at 0. A 20-character line takes about 1.4 seconds.
                yield return new WaitForSeconds(speed);
            }
            continueObject.SetActive(true);
            while (!Input.GetKeyDown(KeyCode.Return) && !Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                // Yields roughly one frame per check, so a Return or keypad Enter press is caught
                // on the frame it happens.
                yield return new WaitForSeconds(Time.deltaTime);
            }
        }
        gameObject.SetActive(false);
        OnFinished();
    }
}

public struct SpeechData
{
    public Sprite icon;
    public string text;
    public AudioClip audioClip;
}
