// A pack bought but not yet opened (PlayerData.pendingPacks): the ids of its cards, comma separated.
[System.Serializable]
public class PendingPack
{
    public string random_cards;
}
