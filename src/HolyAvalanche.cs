/// <summary>
/// Queues three draws, one per idle pass, and picks each draw's position from the top deck card's
/// value at the moment it is queued: above 5 uses 1, below 5 uses 4, and exactly 5 keeps 3.
/// Example: a top card worth 7 gives position 1 and one worth 2 gives position 4; the deck is read
/// again before each draw is queued.
/// </summary>
public class HolyAvalanche : FactionCard
{
    int cardsLeft = 3;

    public HolyAvalanche() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else
        {
            if (cardsLeft > 0)
            {
                cardsLeft--;

                int valPos = 3;

                if (CardManager.instance.deckCards[0].GetComponent<CommunityCard>().properties.value > 5)
                {
                    valPos = 1;
                }
                else if (CardManager.instance.deckCards[0].GetComponent<CommunityCard>().properties.value < 5)
                {
                    valPos = 4;
                }

                actions.Add(new CommDrawRequestAction(valPos, "null"));
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
