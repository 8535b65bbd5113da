/// <summary>
/// How a level is played; Runner levels have no combo bar.
/// </summary>
public enum GameMode
{
    Normal,
    Runner
}
