/// <summary>
/// Events sent through EventManager.
/// </summary>
public enum GameEventId
{
    HideHealthBar,
    HideEquippedTrinket
}
