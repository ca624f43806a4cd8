/*
 * Duplicates a community card on the plateau. DupeCommCardRequest sends the card ID and a target
 * row, clamped to 0..7, as a DupeCommCardAction message and waits for
 * PlayerData.isWaitingForServer to clear. DupeCommCardAction then enlarges the original and counts
 * processTicks down from 100. At 50 it plays smoke, at 44 it clones the card into the row under a
 * new ID, at 43 it copies the statuses, and at 0 it restores sizes; it removes itself at -20.
 */
using UnityEngine;

public class DupeCommCardRequest : MoWAction
{
    CommunityCard cardToDupe;

    int rowToAddDupe;

    public DupeCommCardRequest(CommunityCard cardToDupe, int rowToAddDupe)
    {
        this.cardToDupe = cardToDupe;
        this.rowToAddDupe = Mathf.Clamp(rowToAddDupe, 0, 7);
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();

            string toSend = PlayerData.instance.localPlayer.playerName + "/DupeCommCardAction/" + origin + "/" + cardToDupe.cardID + "/" + rowToAddDupe;
            NetworkManager.instance.SendAction(toSend);

            PlayerData.instance.isWaitingForServer = true;
        }
        else
        {
            if (PlayerData.instance.isWaitingForServer)
                return;

            RemoveActionFromList();
        }
    }
}


/// <summary>
/// Duplicates a Community Card and adds it to the Plateau in the given row.
/// </summary>
public class DupeCommCardAction : MoWAction
{
    CommunityCard ogCard;
    CommunityCard dupCard;

    string ogCardID;
    string dupCardID;

    int rowToPlaceDupe;

    public DupeCommCardAction(string _cardID, int rowToPlaceDupe)
    {
        this.ogCardID = _cardID;
        this.rowToPlaceDupe = Mathf.Clamp(rowToPlaceDupe, 0, 7);
        processTicks = 100;
    }
	
	public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();

            ogCard = CardManager.instance.GetCommunityCardFromID(ogCardID);
            ogCard.DisplSize = DisplaySize.big;
        }
        else
        {
            processTicks--;

            if(processTicks == 50)
            {
                ParticleManager.instance.CastKillDustParticle(ogCard.transform.position);
                MoWSoundManager.instance.PlayBlackSmoreSound();
            }
            else if(processTicks == 44)
            {
                dupCard = Object.Instantiate(ogCard.gameObject, ogCard.transform.position, ogCard.transform.rotation).GetComponent<CommunityCard>();
                // The duplicate's ID is the original's ID minus its last character, plus a copy
                // index. For an ID ending in 0 whose entry already counts 2 copies, the count
                // becomes 3 and the suffix is 2.
                string ogCardIDModified = ogCardID.Substring(0, ogCardID.Length-1);
                foreach(CommunityCardValues card in PlayerData.instance.communityCards)
                {
                    if(card.cardID == ogCardIDModified)
                    {
                        // Incrementing the shared copy count in PlayerData.communityCards means
                        // the next duplicate of the same card gets the next index.
                        card.currentNumberOfCopies++;
                        dupCardID = ogCardIDModified + (card.currentNumberOfCopies-1) ;
                        break;
                    }
                }

                dupCard.cardID = dupCardID;
                CardManager.instance.MoveCard(dupCard.gameObject, rowToPlaceDupe);
                ogCard.DisplSize = DisplaySize.show;
                CardManager.instance.UpdateScoreUI();
            }
            else if(processTicks == 43)
            {
                dupCard.DisplSize = DisplaySize.bigRight;
                dupCard.displayFace = DisplayFace.front;
                dupCard.displayRotation = DisplayRotation.straight;

                foreach (CommCardStatus status in ogCard.statusManager.statusList)
                {
                    // Statuses are copied through Duplicate; the clone's value and status display
                    // are then recomputed from them.
                    CommCardStatus copied    = status.Duplicate();
                    dupCard.statusManager.statusList.Add(copied);
                }

                dupCard.statusManager.ModifyCardValue();
                dupCard.statusManager.UpdateStatus();

                CardManager.instance.UpdateScoreUI();
            }
            else if(processTicks == 0)
            {
                // The selection background is cleared when both cards return to normal size.
                UIManager.instance.selectingCardBackground = false;
                dupCard.DisplSize = DisplaySize.normal;
                ogCard.DisplSize = DisplaySize.normal;
            }
            else if(processTicks == -20)
            {
                // Removal waits 20 more ticks after the sizes reset at 0.
                RemoveActionFromList();
            }
        }
    }
}
