/*
 * Keeps one persistent AudioSource that loops music loaded as .ogg files from a Sounds folder in
 * the working directory; PlaySound must run as a coroutine.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer instance;
    [HideInInspector] public AudioSource audioSource;

    private string soundPath;

    private void Awake()
    {
        // A second instance destroys itself, so the first one survives scene loads.
        if (instance != null) {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this);

        audioSource = GetComponent<AudioSource>();
        soundPath = "file://" + Directory.GetCurrentDirectory() + "/Sounds/";
    }

    public IEnumerator PlaySound(string sound)
    {
        // Stop playing
        if (sound == string.Empty) {
            audioSource.Stop();
            audioSource.clip = null;
            yield break;
        }

        // Same clip is already playing
        if (audioSource.clip && audioSource.clip.name == sound)
            yield break;

        // Set and play new clip
        WWW audioRequest = new WWW(soundPath + sound + ".ogg");
        yield return audioRequest;

        AudioClip newClip = audioRequest.GetAudioClip();
        // Naming the clip after the request lets the same-name check skip reloading music that is
        // already playing.
        newClip.name = sound;

        audioSource.clip = newClip;
        audioSource.loop = true;
        audioSource.Play();
    }
}
