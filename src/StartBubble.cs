/*
 * Plays a two-line opening dialogue through the level's speech bubble and changes to the named
 * level when it ends.
 */
using UnityEngine;

public class StartBubble : MonoBehaviour
{
    [SerializeField] private Sprite icon;
    [SerializeField] private AudioClip kordusAudio1;
    [SerializeField] private AudioClip kordusAudio2;

    private void Start()
    {
        SpeechData[] speech = new SpeechData[]
        {
            new SpeechData { icon = icon, text = "Jednoho obvyklého večera stál stream za hovno,", audioClip = kordusAudio1 },
            new SpeechData { icon = icon, text = "a proto se Vojtěch druhý den vypravil do kina...", audioClip = kordusAudio2 }
        };
        // Activating the bubble makes it visible. The coroutine below runs on this component, so
        // Show can deactivate the bubble at its end without stopping itself.
        LevelUI.instance.speechBubble.gameObject.SetActive(true);
        LevelUI.instance.speechBubble.OnFinished += OnFinished;
        StartCoroutine(LevelUI.instance.speechBubble.Show(speech));
    }

    private void OnFinished()
    {
        GameManager.instance.ChangeLevel("Kino-Tutorial-01");
    }
}
