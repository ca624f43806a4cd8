/// <summary>
/// Two values, Transform and RectTransform, numbered 0 and 1 by default.
/// </summary>
public enum TransformType
{
    Transform,
    RectTransform
}
