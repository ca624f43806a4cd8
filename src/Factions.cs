/// <summary>
/// The four factions; PlayerData maps card ID prefixes 01 to 04 onto this order.
/// </summary>
public enum Factions
{
    alphaguard,
    razorcorp,
    shadowcell,
    dawnlight
}
