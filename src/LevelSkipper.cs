/*
 * When the player touches it, shows the skipping screen, waits four seconds, then loads nextLevel.
 */
using System.Collections;
using UnityEngine;

public class LevelSkipper : MonoBehaviour
{
    [SerializeField] private string nextLevel;

    /// <summary>
    /// Unity runs an IEnumerator collision message as a coroutine, so the wait doesn't stall the
    /// frame.
    /// </summary>
    private IEnumerator OnCollisionEnter2D(Collision2D _collision)
    {
        if (_collision.gameObject.tag != "Player")
            yield break;

        LevelUI.instance.skippingScreen.SetActive(true);
        yield return new WaitForSeconds(4);
        GameManager.instance.ChangeLevel(nextLevel);
    }
}
