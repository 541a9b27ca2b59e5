/*
 * At scene start shows a single speech line in the level's bubble; when the bubble reports it is
 * finished, the player is pushed right and up, and the Sklep-01 level loads 4.5 seconds later.
 */
using UnityEngine;

public class MadmonqPartyOutro : MonoBehaviour
{
    [SerializeField] Rigidbody2D playerRigidbody2D;
    [SerializeField] Sprite icon;

    private void Start()
    {
        // Show speech
        SpeechData[] data = new SpeechData[] {
            new() {
                icon = icon,
                text = "Vypadni a už se nevracej!"
            }
        };

        LevelUI.instance.speechBubble.gameObject.SetActive(true);
        // Subscribed before the coroutine starts, so the handler is already attached whenever the
        // bubble raises OnFinished.
        LevelUI.instance.speechBubble.OnFinished += OnFinished;
        StartCoroutine(LevelUI.instance.speechBubble.Show(data));
    }

    private void OnFinished()
    {
        playerRigidbody2D.AddForce(new Vector2(250, 100));
        Invoke(nameof(ChangeScene), 4.5f);
    }

    private void ChangeScene()
    {
        GameManager.instance.ChangeLevel("Sklep-01");
    }
}
