/// <summary>
/// Which part of a tween an easing shapes: start, finish, or both.
/// </summary>
public enum EasingProperty
{
    In,
    Out,
    InOut
}
