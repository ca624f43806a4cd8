public enum TypeOfMatch
{
    AI,
    friendMatch,
    ranked
}
