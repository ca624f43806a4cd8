/*
 * Spreads three drags of row-3 cards across the owner's turn through round-effect hooks that must
 * fire in order: on play, at the end of the owner's move phase, and at the end of the owner's
 * turn, each gated by movesLeft. RoundCustomUpdate advances the queued drags. After the last drag,
 * with nothing pending, it counts endCounter down, and on its second idle tick it adds one draw of
 * 3 to the game's pending actions if row 3 holds fewer than 3 cards.
 */
using System.Collections.Generic;
using UnityEngine;

public class RebexaRose : RoundEffectCard
{
    private int movesLeft = 3;
    private bool alreadyAddedLastCardDraw = false;
    private int endCounter = 50;

    public override void OnPlayedAction()
    {
        if (movesLeft == 3)
        {
            // Drops the front entry of the game's pending actions before queuing this card's own
            // drag.
            GameManager.instance.pendingActions.Remove(GameManager.instance.pendingActions[0]);
            // The random pick ignores frozen and ally-protected status; if row 3 is empty, the
            // drag is queued with an empty list.
            int num = UnityEngine.Random.Range(0, CardManager.instance.cardsOnBoard[3].Count);
            List<CommunityCard> cc = new List<CommunityCard>();
            if (CardManager.instance.cardsOnBoard[3].Count > 0)
            {
                cc.Add(CardManager.instance.cardsOnBoard[3][num].GetComponent<CommunityCard>());
            }
            // The picked card may be dragged to row 1 or row 5.
            int[] endpos = {1, 5};
            actions.Add(new CommDragConsequence(cc, endpos));
            movesLeft -= 1;
        }
    }

    public override void OnOwnerEndMovePhase()
    {
        if (movesLeft == 2)
        {
            int num = UnityEngine.Random.Range(0, CardManager.instance.cardsOnBoard[3].Count);
            List<CommunityCard> cc = new List<CommunityCard>();
            if (CardManager.instance.cardsOnBoard[3].Count > 0)
            {
                cc.Add(CardManager.instance.cardsOnBoard[3][num].GetComponent<CommunityCard>());
            }
            int[] endpos = {1, 5};
            actions.Add(new CommDragConsequence(cc, endpos));
            movesLeft -= 1;
        }
    }

    public override void OnOwnerEndTurn()
    {
        if (movesLeft == 1)
        {
            List<CommunityCard> cc = new List<CommunityCard>();
            foreach(GameObject card in CardManager.instance.cardsOnBoard[3])
            {
                CommunityCard ccard = card.GetComponent<CommunityCard>();
                // The last step drags every unfrozen, non-protected row-3 card to row 0 or row 6
                // and registers this effect for removal.
                if (!ccard.statusManager.frozen && !ccard.statusManager.allyProtected)
                {
                    cc.Add(ccard);
                }
            }
            int[] endpos = {0, 6};
            actions.Add(new CommDragConsequence(cc, endpos));
            movesLeft -= 1;
            RoundEffectManager.instance.removeList.Add(this);
        }
    }


    public override void RoundCustomUpdate()
    {
        if (actions.Count > 0)
        {
            Debug.Log(actions[0]);
            actions[0].CustomUpdate();
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();

            if (movesLeft == 0)
            {
                if(endCounter > 0)
                {
                    // endCounter equals 49 only on the second idle tick after the moves end, and
                    // the flag keeps the draw from being added twice; the draw goes to the game's
                    // pending actions, not this card's actions.
                    if(endCounter == 49 && !alreadyAddedLastCardDraw){
                        alreadyAddedLastCardDraw = true;
                        //adds a last draw before expiring the round effect card.
                        if(CardManager.instance.cardsOnBoard[3].Count < 3)
                        {
                            GameManager.instance.pendingActions.Add(new CommDrawRequestAction(3, "null"));
                        }
                    }

                    endCounter--;
                }
            }
        }
    }
}
