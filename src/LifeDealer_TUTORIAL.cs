/*
 * Round effect that creates an empty revive list when played. At the end of either side's faction
 * play, a non-empty list puts this effect on RoundEffectManager's removal list. Neither hook does
 * anything while the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LifeDealer_TUTORIAL : RoundEffectCard
{
    [HideInInspector]
    public List<CommunityCard> cardsToRevive;

    public override void OnPlayedAction()
    {
        // The list is created here so the end-of-play hooks can read Count.
        cardsToRevive = new List<CommunityCard>();
    }

    public override void OnOwnerEndFactionPlay()
    {
        if (cardsToRevive.Count > 0)
        {
            ReviveCards();
        }
    }

    public override void OnOpponentEndFactionPlay()
    {
        if (cardsToRevive.Count > 0)
        {
            ReviveCards();
        }
    }

    void ReviveCards()
    {
        // The effect is queued for removal before the list is walked.
        RoundEffectManager.instance.removeList.Add(this);
        foreach (CommunityCard card in cardsToRevive)
        {
            if (CardManager.instance.afterlifeCards.Contains(card.gameObject))
            {
            }
        }
    }

    public override void RoundCustomUpdate()
    {
        if (actions.Count > 0)
        {

            actions[0].CustomUpdate();

        }
        else
        {

        }
    }
}
