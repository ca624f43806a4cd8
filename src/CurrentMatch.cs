// The match being played (PlayerData.currentMatch).
[System.Serializable]
public class CurrentMatch
{
    public Factions currentFaction;
    public TypeOfMatch type;
    public int currencyGained;
    public int experienceGained;
    public int mmrGained;
}
