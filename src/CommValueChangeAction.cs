/*
 * Sets a community card to a new value with a short display. The first update resolves both cards
 * and enlarges the target. processTicks then counts down from 550: at 500 a ChangeValueStatus tied
 * to the source faction card is added, at 450 the size is restored and the selection background
 * cleared, and at 420 a faction-origin action is removed from the first pending faction card.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Writes the status for a Community card value modifier.
/// </summary>
public class CommValueChangeAction : MoWAction
{
    public string cardToAffectID;
    public string fatherCardID;
    public string fatherCardOwner;
    public CommunityCard cardToAffect;
    public FactionCard fatherCard;

    int newValue;

    public CommValueChangeAction(string _cardToAffectID, string _fatherCardID, string _fatherCardOwner, int _newValue)
    {
        this.cardToAffectID = _cardToAffectID;
        this.fatherCardID = _fatherCardID;
        this.fatherCardOwner = _fatherCardOwner;
        this.newValue = _newValue;

        processTicks = 550;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();

            fatherCard = FactionManager.instance.GetFactionCardByID(fatherCardOwner, fatherCardID);
            cardToAffect = CardManager.instance.GetCommunityCardFromID(cardToAffectID);

            cardToAffect.DisplSize = DisplaySize.show;
        }
        else
        {
            processTicks--;

            if(processTicks == 500)
            {
                cardToAffect.statusManager.statusList.Add(new ChangeValueStatus(fatherCard, newValue));
                // The status only takes effect once ModifyCardValue recomputes the card's value.
                cardToAffect.statusManager.ModifyCardValue();

                CardManager.instance.UpdateScoreUI();
            }
            else if(processTicks == 450)
            {
                cardToAffect.DisplSize = DisplaySize.normal;
                UIManager.instance.selectingCardBackground = false;

                CardManager.instance.UpdateScoreUI();
            }
            else if (processTicks == 420 && origin == ActionOrigins.faction)
            {
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
            }
        }
    }
}
