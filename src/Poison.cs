/*
 * Lets its owner kill two community cards. On play it queues a pick among all cards on board rows
 * 1 to 5 without ally protection, and at the owner's end of move phase it queues a second pick
 * limited to the first victim's color. RoundCustomUpdate turns each pick into a kill request.
 */
using System.Collections.Generic;
using UnityEngine;

public class Poison : RoundEffectCard
{
    /// <summary>
    /// Also acts as a phase counter: 2 before play, 1 after the first pick is queued, 0 after the
    /// second.
    /// </summary>
    private int killsLeft = 2;
    private CardColors killedColor;

    public override void OnPlayedAction()
    {
        if (killsLeft == 2)
        {
            GameManager.instance.pendingActions.Remove(GameManager.instance.pendingActions[0]);
            List<CommunityCard> list = new List<CommunityCard>();
            // Only rows 1 through 5 of cardsOnBoard are scanned.
            for (int i = 1; i < 6; i++)
            {
                foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard realCard = card.GetComponent<CommunityCard>();
                    if (!realCard.statusManager.allyProtected)
                        list.Add(realCard);
                }
            }
            actions.Add(new CommSelectAction(list, "KILL", false));
            killsLeft--;
        }
    }
    public override void OnOwnerEndMovePhase()
    {
        if (killsLeft == 1)
        {
            List<CommunityCard> list = new List<CommunityCard>();
            for (int i = 1; i < 6; i++)
            {
                foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard realCard = card.GetComponent<CommunityCard>();
                    // killedColor was set from the first pick, so this list can come out empty.
                    if (!realCard.statusManager.allyProtected && realCard.properties.cardColor == killedColor)
                        list.Add(realCard);
                }
            }
            actions.Add(new CommSelectAction(list, "KILL", false));
            RoundEffectManager.instance.removeList.Add(this);
            killsLeft--;
        }
    }

    public override void RoundCustomUpdate()
    {
        if (actions.Count > 0)
        {
            // Once a card is picked, its color is stored, a kill request is appended and the
            // selection is dropped, so the request runs next.
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                killedColor = ((CommunityCard)CardManager.instance.selectedCard).properties.cardColor;
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                CardManager.instance.selectedCard = null;
                actions.Remove(actions[0]);
            }

            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
        }
    }
}
