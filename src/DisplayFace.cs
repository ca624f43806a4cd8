/// <summary>
/// Faces a card display can take: front, back, and two half states.
/// </summary>
public enum DisplayFace
{
    front,
    back,
    halfBack,
    halfFront
}
