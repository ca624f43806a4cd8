/*
 * Removes a lasting effect card from play in two steps. RemoveLECRequest sends the removal to the
 * server and waits, and RemoveLECAction plays the removal on a fixed 150-tick timeline. Along the
 * way it enlarges the card and drops it, together with any community card it drew, from every card
 * list. It also casts particles and a camera shake, clears lasting effect statuses in its row,
 * kills both cards and restores their visuals.
 */
using UnityEngine;
using System.Collections.Generic;

public class RemoveLECRequest : MoWAction
{
    public string LECToKillID;
    public string LECOwnerName;
    public RemoveLECRequest(string _LECToKillID, string _LECOwnerName)
    {
        LECToKillID = _LECToKillID;
        LECOwnerName = _LECOwnerName;
    }
    public override void CustomUpdate ()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            // The message format is sender/RemoveLECAction/owner/card ID/origin, with the origin
            // enum written by its name.
            string str = PlayerData.instance.localPlayer.playerName
                        + "/RemoveLECAction/"
                        + LECOwnerName + "/" + LECToKillID + "/" + origin;
            NetworkManager.instance.SendAction(str);
            PlayerData.instance.isWaitingForServer = true;
        }
        else
        {
            if (!PlayerData.instance.isWaitingForServer)
            {
                // Leaves the queue once the server reply clears isWaitingForServer.
                RemoveActionFromList();
            }
        }
    }
}

public class RemoveLECAction : MoWAction
{
    int row;
    LastingEffectCard killedLEC;
    /// <summary>
    /// Only set when the effect card requires a draw, and every use below is guarded by the same
    /// check.
    /// </summary>
    CommunityCard killedComm;
    string killedLECID;
    string killedLECOwnerName;

    public RemoveLECAction(string _killedLECID, string _killedLECOwnerName)
    {
        processTicks = 150;
        killedLECID = _killedLECID;
        killedLECOwnerName = _killedLECOwnerName;
    }
    public override void CustomUpdate ()
    {
        if (!inProcess)
        {
            AssignOrigin();
            inProcess = true;
            // The dimmed selection background stays on until tick -10.
            UIManager.instance.selectingCardBackground = true;
            killedLEC = (LastingEffectCard)FactionManager.instance
                .GetFactionCardByID(killedLECOwnerName, killedLECID);
            if (killedLEC.requiresDraw)
            {
                killedComm = killedLEC.cardDrown;
            }
        }
        else
        {
            // Ticks fall from 150 after the setup update: enlarge at 120, unlist at 55, effects at
            // 6, kill at 0 and clean up at -10, so the whole removal spans 161 updates.
            processTicks--;
            if(processTicks == 120)
            {
                killedLEC.DisplSize = DisplaySize.big;
                // The row is read here, before the card is unlisted at 55, and reused at tick 6.
                row = killedLEC.currentRow;
                if (killedLEC.requiresDraw)
                {
                    killedComm.DisplSize = DisplaySize.bigRight;
                }
            }
            else if(processTicks == 55)
            {
                //quitar de played
                CardManager.instance.RemoveFactionCardFromAllLists(killedLEC);
                ParticleManager.instance.CastSlashParticle(killedLEC.transform.position);
                if (killedLEC.requiresDraw)
                {
                    CardManager.instance.RemoveCardFromAllLists(killedComm.gameObject);
                    ParticleManager.instance.CastSlashParticle(killedComm.transform.position + Vector3.right * 14f);
                }
                // playingRowEffects is cleared only when no row effect remains after the removal.
                if(FactionManager.instance.rowEffects.Count == 0)
                {
                    FactionManager.instance.playingRowEffects = false;
                }
            }else if(processTicks == 6)
            {
                //particulas
                ParticleManager.instance.CastKillDustParticle(killedLEC.transform.position);
                MoWSoundManager.instance.PlayBlackSmoreSound();
                if (killedLEC.requiresDraw)
                {
                    ParticleManager.instance.CastKillDustParticle(killedComm.transform.position);
                }
                CameraShake.instance.Shake(10, 0.5f);
                // Every community card in the effect's row loses its lasting effect status.
                for (int i = 0; i < CardManager.instance.cardsOnBoard[row].Count; i++)
                {
                    CommunityCard com = CardManager.instance.cardsOnBoard[row][i].GetComponent<CommunityCard>();
                    com.RemoveLastingEffectStatus();
                }


            }
            else if(processTicks == 0)
            {
                //matar carta
                foreach (Transform childTransform in killedLEC.transform)
                {
                    childTransform.gameObject.SetActive(false);
                }
                killedLEC.GetComponent<SpriteRenderer>().enabled = false;
                if (killedLEC.requiresDraw)
                {
                    foreach (Transform childTransform in killedComm.transform)
                    {

                        childTransform.gameObject.SetActive(false);
                    }
                    CardManager.instance.KillCard(killedComm.gameObject);
                }
                CardManager.instance.KillFactCard(killedLEC.gameObject);
                CardManager.instance.UpdateScoreUI();
            }
            else if(processTicks == -10)
            {
                UIManager.instance.selectingCardBackground = false;
                foreach (Transform childTransform in killedLEC.transform)
                {
                    childTransform.gameObject.SetActive(true);
                }
                killedLEC.GetComponent<SpriteRenderer>().enabled = true;
                if (killedLEC.requiresDraw)
                {
                    foreach (Transform childTransform in killedComm.transform)
                    {

                        childTransform.gameObject.SetActive(true);
                    }
                }
                // Only a faction-origin action removes itself here; other origins are not removed
                // by this class.
                if (origin == ActionOrigins.faction)
                {
                    FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
                }
            }
        }
    }
}
