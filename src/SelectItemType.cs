/// <summary>
/// Item kind; PlayerScrollItem always passes Character to CharacterSelectItem.
/// </summary>
public enum SelectItemType
{
    Character,
    Player,
}
