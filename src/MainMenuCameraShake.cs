/*
 * Plays the attached Animation as a camera shake through a static call, ignoring calls while it
 * already plays; the menu camera reads IsPlaying to follow it.
 */
using UnityEngine;

public class MainMenuCameraShake : MonoBehaviour
{

    public static MainMenuCameraShake _instance;
    private Animation _animation;
    public bool IsPlaying { get { return _animation.isPlaying; } }

    public void Awake()
    {
        _instance = this;
        _animation = GetComponent<Animation>();
    }

    public static void Shake()
    {
        if (_instance == null || _instance._animation.isPlaying)
        {
            return;
        }
        _instance._animation.Play();
    }
}
