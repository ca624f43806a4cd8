/// <summary>
/// Four match kinds, AI 0 through casual 3, numbered in declaration order.
/// </summary>
public enum TypeOfMatch
{
    AI,
    friendMatch,
    ranked,
    casual
}
