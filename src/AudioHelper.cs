/*
 * Plays an audio source after picking a random pitch between the two bounds.
 */
using UnityEngine;


public class AudioHelper
{
    public static void PlaySourcePitched(AudioSource src, float pitchMin, float pitchMax)
    {
        src.pitch = Random.Range(pitchMin, pitchMax);
        src.Play();
    }
}
