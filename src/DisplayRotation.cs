/// <summary>
/// Orientations a card display can take, including the hand position.
/// </summary>
public enum DisplayRotation
{
    straight,
    turned,
    rotated,
    hand
}
