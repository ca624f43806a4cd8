/// <summary>
/// Two position kinds: localPosition is 0 and globalPosition is 1.
/// </summary>
public enum PositionType
{
    localPosition,
    globalPosition
}
