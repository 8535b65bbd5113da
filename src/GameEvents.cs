using UnityEngine.Events;

/// <summary>
/// Game-wide pause events, raised by MainMenu.LevelManager when a level is paused or resumed.
/// </summary>
public static class GameEvents
{
    public static UnityEvent onGamePaused = new UnityEvent();
    public static UnityEvent onGameResumed = new UnityEvent();
}
