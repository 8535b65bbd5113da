using System;
using UnityEngine;

/// <summary>
/// Music and sound effect volumes (0 to 1), kept in PlayerPrefs so they survive restarts.
/// </summary>
public static class Volume
{
    private const string MUSIC_VOLUME_KEY = "musicVolume";
    private const string FX_VOLUME_KEY = "fxVolume";

    /// <summary>
    /// Raised with the new value each time the music volume is set, so playing music follows it.
    /// </summary>
    public static event Action<float> onMusicVolumeChanged;

    public static float MusicVolume
    {
        get { return PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, 1f); }
        set
        {
            PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, value);
            if (onMusicVolumeChanged != null)
            {
                onMusicVolumeChanged(value);
            }
        }
    }

    public static float FXVolume
    {
        get { return PlayerPrefs.GetFloat(FX_VOLUME_KEY, 1f); }
        set { PlayerPrefs.SetFloat(FX_VOLUME_KEY, value); }
    }
}
