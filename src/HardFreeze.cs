/*
 * Applies a one-round board effect: when played, every card at the owner's side position gets a
 * ProtectedStatus, and every card at the other side's position that is not ally-protected gets a
 * FrozenStatus, each tagged with this card. When the owner's next turn starts, all statuses tagged
 * with this card are removed from every board position from 0 to 6, and the card is queued for
 * removal from whichever round effect list holds it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class HardFreeze : RoundEffectCard
{
    public HardFreeze() { }

    public override void OnPlayedAction()
    {
        // Positions 2 and 4 are the defaults and swap when the owner is the opponent player, so
        // the protected side follows the owner.
        int allyPos = 2;
        int oppPos = 4;

        if (currentOwner == PlayerData.instance.oponentPlayer.playerName)
        {
            allyPos = 4;
            oppPos = 2;
        }

        foreach (var gameObjCard in CardManager.instance.cardsOnBoard[allyPos])
        {
            CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();
            CommCardStatusManager statMan = gameObjCard.GetComponent<CommCardStatusManager>();

            statMan.statusList.Add(new ProtectedStatus(this));
        }

        foreach (var gameObjCard in CardManager.instance.cardsOnBoard[oppPos])
        {
            CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();
            CommCardStatusManager statMan = gameObjCard.GetComponent<CommCardStatusManager>();

            // Cards whose status manager reports allyProtected are left unfrozen.
            if (!statMan.allyProtected)
            {
                statMan.statusList.Add(new FrozenStatus(this));
            }
        }
    }

    public override void OnOwnerStartTurn()
    {
        for (int os = 0; os < 7; os++)
        {
            foreach (GameObject gameObjCard in CardManager.instance.cardsOnBoard[os])
            {
                CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();
                CommCardStatusManager statMan = gameObjCard.GetComponent<CommCardStatusManager>();

                List<CommCardStatus> toRemove = new List<CommCardStatus>();

                foreach (CommCardStatus status in statMan.statusList)
                {
                    // Any status type tagged with this card matches, so protections and freezes
                    // end together.
                    if (status.fatherCard == this)
                    {
                        toRemove.Add(status);
                    }
                }

                foreach (CommCardStatus rStatus in toRemove)
                {
                    statMan.statusList.Remove(rStatus);
                }
            }
        }

        if (RoundEffectManager.instance.roundEffects1.Contains(this))
        {
            RoundEffectManager.instance.removeList.Add(this);
        }
        else if (RoundEffectManager.instance.roundEffects2.Contains(this))
        {
            RoundEffectManager.instance.removeList.Add(this);
        }
    }
}
