/*
 * Brings a card back from the afterlife pile onto the plateau with a staged animation. The first
 * update finds the card in CardManager.afterlifeCards by ID, hides its child objects and casts the
 * revive particle. Every later update decrements a counter owned by whichever manager started the
 * action, FactionManager for faction origin or RoundEffectManager for round effects, and fires a
 * step when that counter hits 570, 500, 410 or 390. Because the counter is shared, the steps fire
 * only if it is above 570 when the action begins and nothing else moves it meanwhile.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This Action Revive a Particular Card in the CardManager.
/// </summary>
public class CardReviveAction : MoWAction
{

    public CommunityCard cardToRevive;

    public int position;
    private string cardID;

    /// <summary>
    /// Initializes the Action with the ID of the card to revive and the position where it returns.
    /// </summary>
    /// <param name="_cardID">ID of the card to revive.</param>
    /// <param name="_position">Position where the revived card is placed.</param>
    public CardReviveAction(string _cardID, int _position)
    {
        inProcess = false;
        processTicks = 600;
        playerControlled = false;
        position = _position;
        cardID = _cardID;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)     //Initialize variables before reviving the card.
        {
            // The achievement is credited only when the revive happens on turn 1.
            if(GameManager.instance.turn == 1)
            {
                PlayerData.instance.GetComponent<AchievementManager>().UpdateAchievement("Use any afterlife card", 1);
            }

            inProcess = true;
            CardManager.instance.DisableAllCardParticles();

            AssignOrigin();

            // An empty afterlife pile skips the lookup, the hiding and the particle entirely.
            if (CardManager.instance.afterlifeCards.Count > 0)
            {
                foreach (GameObject card in CardManager.instance.afterlifeCards)
                {
                    CommunityCard auxCard = card.GetComponent<CommunityCard>();
                    // Stops at the first afterlife card whose cardID matches exactly.
                    if(auxCard.cardID == cardID)
                    {
                        cardToRevive = auxCard;
                        break;
                    }
                }

                // Only a game-manager origin publishes the card as CardManager.cardToHandle.
                if(origin == ActionOrigins.gameManager)
                    CardManager.instance.cardToHandle = cardToRevive;

                
                // Every child is hidden so that only the particle shows until the children are
                // re-enabled at counter 500.
                foreach (Transform child in cardToRevive.transform)
                {
                    child.gameObject.SetActive(false);
                }
                ParticleManager.instance.CastRessParticle(new Vector3(0, -2.5f, -35f));
            }
        }
        else
        {
            if (origin == ActionOrigins.faction)
            {
                // Decrements the faction manager's counter once per update, so the steps below
                // follow that counter rather than a timer kept by this action.
                FactionManager.instance.counter -=1;

                //Return the revived card to its place in the plateau
                if (FactionManager.instance.counter == 570)
                {
                    // At 570 the card is placed at the requested position, shown face up, enlarged
                    // and straightened.
                    CardManager.instance.ReviveCard(cardToRevive.gameObject, position);

                    // Position 7 alone marks the card as having already cast its dust particles.
                    if(position == 7)
                    {
                        cardToRevive.castedDustParticles = true;
                    }

                    cardToRevive.displayFace = DisplayFace.front;
                    cardToRevive.DisplSize = DisplaySize.big;
                    cardToRevive.displayRotation = DisplayRotation.straight;
                }
                else if (FactionManager.instance.counter == 500)
                {
                    foreach (Transform child in cardToRevive.transform)
                    {
                        child.gameObject.SetActive(true);
                    }
                    // Children at indices 2, 3, 9 and 10 stay hidden after the rest are
                    // re-enabled.
                    cardToRevive.transform.GetChild(2).gameObject.SetActive(false);
                    cardToRevive.transform.GetChild(3).gameObject.SetActive(false);
                    cardToRevive.transform.GetChild(9).gameObject.SetActive(false);
                    cardToRevive.transform.GetChild(10).gameObject.SetActive(false);

                }
                else if (FactionManager.instance.counter == 410)
                {
                    cardToRevive.DisplSize = DisplaySize.normal;
                    CardManager.instance.UpdateScoreUI();

                    // Cards revived to position 0 or 6 also gain a ProtectedStatus with no source
                    // card, applied at once through UpdateStatus.
                    if(position == 0 || position == 6)
                    {
                        cardToRevive.statusManager.statusList.Add(new ProtectedStatus(null));
                        cardToRevive.statusManager.UpdateStatus();
                    }
                }
                //Finish action
                else if (FactionManager.instance.counter == 390)
                {
                    // Removal targets the first pending faction card's action list, so the action
                    // must belong to pendingFactionCards[0].
                    FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
                }
            }
            else if(origin == ActionOrigins.roundEffect)
            {
                // The round-effect path repeats the faction steps on RoundEffectManager's counter,
                // without the position 7 dust flag.
                RoundEffectManager.instance.counter -= 1;

                //Return the revived card to its place in the plateau
                if (RoundEffectManager.instance.counter == 570)
                {
                    CardManager.instance.ReviveCard(cardToRevive.gameObject, position);
                    cardToRevive.displayFace = DisplayFace.front;
                    cardToRevive.DisplSize = DisplaySize.big;
                    cardToRevive.displayRotation = DisplayRotation.straight;
                }
                else if (RoundEffectManager.instance.counter == 500)
                {
                    foreach (Transform child in cardToRevive.transform)
                    {
                        child.gameObject.SetActive(true);
                    }
                    cardToRevive.transform.GetChild(2).gameObject.SetActive(false);
                    cardToRevive.transform.GetChild(3).gameObject.SetActive(false);
                    cardToRevive.transform.GetChild(9).gameObject.SetActive(false);
                    cardToRevive.transform.GetChild(10).gameObject.SetActive(false);

                }
                else if (RoundEffectManager.instance.counter == 410)
                {
                    cardToRevive.DisplSize = DisplaySize.normal;
                    CardManager.instance.UpdateScoreUI();
                    if (position == 0 || position == 6)
                    {
                        cardToRevive.statusManager.statusList.Add(new ProtectedStatus(null));
                        cardToRevive.statusManager.UpdateStatus();
                    }
                }
                else if (RoundEffectManager.instance.counter == 390)
                {
                    
                }
            }
        }

    }

}
