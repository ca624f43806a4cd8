/// <summary>
/// A card's particle effect: off, or one of three colours.
/// </summary>
public enum CardParticleState
{
    none,
    white,
    red,
    blue
}
