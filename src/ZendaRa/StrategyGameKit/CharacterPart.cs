namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// The character part.
    /// </summary>
    public enum CharacterPart
    {
        Head,
        Body,
        Other,
		Defense
    }
}
