/// <summary>
/// Two status animation kinds: Ally is 0 and Freeze is 1.
/// </summary>
public enum StatusAnimationTypes
{
    Ally,
    Freeze
}
