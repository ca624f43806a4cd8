/*
 * Applies a flat point bonus to several community cards as a timed step. The first update resolves
 * the card IDs and the source faction card into objects. Later updates count ticks down from 25,
 * add an AddToValueStatus to every card at tick 15, and remove the action once the count drops
 * below zero.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This Action adds points to a List of Community Cards.
/// </summary>
public class AddPointsToListAction : MoWAction
{
    List<string> listOfIDs;
    public List<CommunityCard> listOfCards;

    int pointsToAdd;
    string fatherCardID;
    string fatherCardOwner;

    FactionCard fatherCard;

    bool done;

    public AddPointsToListAction(List<string> _listOfCardIDs, int _pointsToAdd, string _fatherCardID, string _fatherCardOwner)
    {
        listOfIDs = _listOfCardIDs;
        listOfCards = new List<CommunityCard>();
        // Decremented once per update after setup; both the status step at 15 and the removal
        // below zero are keyed to it.
        processTicks = 25;
        pointsToAdd = _pointsToAdd;
        fatherCardID = _fatherCardID;
        fatherCardOwner = _fatherCardOwner;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();

            foreach (string cardID in listOfIDs)
            {
                listOfCards.Add(CardManager.instance.GetCommunityCardFromID(cardID));
            }

            fatherCard = FactionManager.instance.GetFactionCardByID(fatherCardOwner, fatherCardID);
        }
        else
        {
            processTicks--;

            if(processTicks == 15)
            {
                foreach (CommunityCard card in listOfCards)
                {
                    card.statusManager.statusList.Add(new AddToValueStatus( fatherCard, pointsToAdd));
                    card.statusManager.ModifyCardValue();
                }

                // The score display refreshes once, after every card in the list has its new
                // value.
                CardManager.instance.UpdateScoreUI();
            }
            else if (processTicks < 0)
            {
                RemoveActionFromList();
            }
        }
    }
}
