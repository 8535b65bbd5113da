/*
 * Plays one random clip from the list the first time the object is at or above minHeight after
 * each enable. OnEnable re-arms the flag, so every re-enable allows one more play.
 */
using UnityEngine;

public class BombAudio : MonoBehaviour 
{
    public AudioSource audioSource;
    public AudioClipList audioClipList;
    [Tooltip("Minimum height for trigger audio")]
    public float minHeight;

    private bool _reset;

    public void OnEnable()
    {
        _reset = true;
    }

	public void Update()
    {
        if (transform.position.y >= minHeight && _reset)
        {
            // Requires a non-empty clip list.
            int i = Random.Range(0, audioClipList.audioClips.Count);
            AudioClip audioClip = audioClipList.audioClips[i];
            audioSource.PlayOneShot(audioClip);
            _reset = false;
        }
    }
}
