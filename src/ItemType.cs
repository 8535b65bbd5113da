/// <summary>
/// Kind of a shop item, as reported by its ItemSO.
/// </summary>
public enum ItemType
{
    None,
    Trinket
}
