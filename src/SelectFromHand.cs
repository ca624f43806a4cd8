/*
 * Lets a player pick one card from a hand through FactionCardScrollView. The first update opens
 * the panel limited to the given IDs, SelectCard records the pick, and the panel closes once a
 * card is selected or FinishSelection is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectFromHand : MoWAction
{
    string buttonText = string.Empty;
    private List<string> IDsOfPickableCards;
    public FactionCard selectedCard;
    string handOwner = string.Empty;
    public SelectFromHand(string _handOwner, List<string> _IDsOfPickableCards, string _buttonText="SELECT")
    {
        handOwner = _handOwner;
        playerControlled = true;
    
        buttonText = _buttonText;
        // Copies the IDs, so later changes to the caller's list do not reach the panel.
        IDsOfPickableCards = new List<string>(_IDsOfPickableCards);
    }
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            //abrir panel

            FactionCardScrollView.instance.OpenHand(handOwner, IDsOfPickableCards,
                true, buttonText);
            FactionCardScrollView.instance.reopenButton.Show = true;
        }
        else
        {
            // Close runs on every update after a pick, not just once.
            if(selectedCard != null)
            {
                //cerrar panel
                FactionCardScrollView.instance.Close();
            }
        }
    }
    public void FinishSelection()
    {
        FactionCardScrollView.instance.Close();
        // Removal happens only for a started, faction-origin action; other actions stay in their
        // list.
        if (inProcess && (origin == ActionOrigins.faction))
        {
            FactionManager.instance.pendingFactionCards[0].actions
                        .Remove(this);
        }
    }
    public void SelectCard(string IDofCardPicked)
    {
        // Searches P1Hand for the local player and P2Hand otherwise. The last match wins, and an
        // unknown ID leaves selectedCard unchanged.
        if (handOwner == PlayerData.instance.localPlayer.playerName)
        {
            foreach (FactionCard card in FactionManager.instance.P1Hand)
            {
                if (card.cardID == IDofCardPicked)
                {
                    selectedCard = card;
                }
            }
        }
        else
        {
            foreach (FactionCard card in FactionManager.instance.P2Hand)
            {
                if (card.cardID == IDofCardPicked)
                {
                    selectedCard = card;
                }
            }
        }
    }
}
