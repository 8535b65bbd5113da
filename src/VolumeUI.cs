/*
 * Binds a slider to either the music or the effects volume. Awake loads the stored value into the
 * slider, and OnValueChanged writes the slider's changes back.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeUI : MonoBehaviour
{
    public Slider slider;

    public enum VolumeType
    {
        Music,
        FX
    }

    public VolumeType volumeType;
    public AudioSource audioSource;

    /// <summary>
    /// Stays false while Awake sets the slider. If that assignment raises the change event, nothing
    /// is written back and no sound plays.
    /// </summary>
    private bool _setup;

    public void Awake()
    {
        _setup = false;
        switch(volumeType)
        {
            case VolumeType.Music:
                slider.value = Volume.MusicVolume;
                break;
            case VolumeType.FX:
                slider.value = Volume.FXVolume;
                break;
            default:
                break;
        }
        _setup = true;
    }

    public void OnValueChanged(float value)
    {
        if (!_setup)
        {
            return;
        }
        switch (volumeType)
        {
            case VolumeType.Music:
                Volume.MusicVolume = value;
                break;
            case VolumeType.FX:
                // For effects, the sample source takes the new volume and is started when it is
                // not already playing, so the level can be heard while dragging.
                audioSource.volume = value;
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
                Volume.FXVolume = value;
                break;
            default:
                break;
        }
    }
}
