/// <summary>
/// Four rarities, legendary 0 through neutral 3, numbered in declaration order.
/// </summary>
public enum Rarities
{
    legendary,
    epic,
    action,
    neutral
}
