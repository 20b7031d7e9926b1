/// <summary>
/// Lists three float directions: left, right and up.
/// </summary>
public enum FloatDirection
{
    LEFT,
    RIGHT,
    UP,
}
