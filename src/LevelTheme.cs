/// <summary>
/// Visual theme of a level; themed flames, sprites and skins pick their look from it.
/// </summary>
public enum LevelTheme
{
    Normal,
    Halloween,
    Christmas
}
