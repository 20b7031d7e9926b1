/// <summary>
/// Phase of an SMTransition: Out before loading, Hold, then In.
/// </summary>
public enum SMTransitionState
{
    Out,
    Hold,
    In
}
