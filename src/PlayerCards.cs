/// <summary>
/// Serializable holder for one faction's unlocked card IDs, each field a comma-separated list.
/// </summary>
[System.Serializable]
public class PlayerCards
{
    public string legendaries;
    public string epics;
    public string actions;
    public string neutrals;
}
