/*
 * Plays the AudioSource on the same object each time this component is enabled, and does nothing
 * if none is attached.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    private void OnEnable()
    {
        PlayAudio();
    }

    private void PlayAudio()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        if (audioSource != null)
        {
            audioSource.Play();
        }
    }
}
