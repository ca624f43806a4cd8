/// <summary>
/// Families of easing curves, matching EasingFunction's groups; None means no easing.
/// </summary>
public enum EasingType
{
    None,
    Spring,
    Cuadratic,
    Elastic,
    Bounce,
    Back
}
