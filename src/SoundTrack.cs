/*
 * On start, asks the SoundPlayer singleton, if one exists, to play the named sound.
 */
using UnityEngine;

public class SoundTrack : MonoBehaviour
{
    [SerializeField] private string sound;

    private void Start()
    {
        if (SoundPlayer.instance != null)
            StartCoroutine(SoundPlayer.instance.PlaySound(sound));
    }
}
