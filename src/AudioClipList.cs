/*
 * Holds a list of audio clips and picks one at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioClipList : MonoBehaviour 
{
    public List<AudioClip> audioClips;

    public AudioClip GetRandomClip()
    {
        if (audioClips.Count > 0)
        {
            // The integer Random.Range excludes its upper bound, so indices 0 to Count-1 can come
            // out.
            return audioClips[Random.Range(0, audioClips.Count)];
        }

        // An empty list gives null.
        return null;
    }
}
