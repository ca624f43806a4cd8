/*
 * Keeps the round-effect cards in play for both sides, stacks them on the table and passes
 * game-phase events on to them. roundEffects1 holds the cards whose owner name matches the local
 * player, and roundEffects2 holds all the others. AddRoundEffect takes a card out of either
 * discard pile and puts it into one of these lists. The phase methods call each card's Owner or
 * Opponent hook depending on which list holds it, and then move any cards placed in removeList to
 * the discard. CustomUpdate uses mode to pick a pending list and drives only its first card
 * through RECUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoundEffectManager : MonoBehaviour
{
    /// <summary>
    /// Phase slots for round effects; every value except None has a list with the same name in
    /// PendingRECLists and in RoundEffectCard.ActionsLists.
    /// </summary>
    public enum Mode
    {
        None,
        TurnSt1,
        TurnSt2,
        MovePhEnd1,
        MovePhEnd2,
        FacPhSt1,
        FacPhSt2,
        FacPhEnd1,
        FacPhEnd2,
        TurnEnd1,
        TurnEnd2,
        GameEnd
    }

    public Mode mode;

    public static RoundEffectManager instance;

    /// <summary>
    /// The phase methods treat this list as player 1's cards, and AlignRoundEffects stacks it at
    /// roundEffectsPositions[0]. roundEffects2 is player 2's list and uses index 1.
    /// </summary>
    public List<RoundEffectCard> roundEffects1;
    public List<RoundEffectCard> roundEffects2;

    public PendingRECLists pendingRECLists;

    /// <summary>
    /// Cards waiting to be discarded; the phase methods empty it into the discard only after all of
    /// their hook calls have run.
    /// </summary>
    public List<RoundEffectCard> removeList;

    public int counter;

    /// <summary>
    /// Needs at least two entries: index 0 anchors the stack of roundEffects1 and index 1 the stack
    /// of roundEffects2.
    /// </summary>
    [NotReorderable]
    public Vector3[] roundEffectsPositions;

    private void Awake()
    {
        instance = this;
        removeList = new List<RoundEffectCard>();

        pendingRECLists = new PendingRECLists();
    }

    public void AlignRoundEffects()
    {
        for (int i = 0; i < roundEffects1.Count; i++)
        {
            // Each later card sits 0.05 lower and 0.05 further back, so the card at i = 2 goes to
            // roundEffectsPositions[0] - (0, 0.1, 0.1).
            roundEffects1[i].position = roundEffectsPositions[0] - new Vector3(0, 0.05f, 0.05f)*i;

            // displayFace follows facePlayed, and any value other than up or down leaves it
            // unchanged.
            if(roundEffects1[i].facePlayed == Face.up)
            {
                roundEffects1[i].displayFace = DisplayFace.front;
            }
            else if(roundEffects1[i].facePlayed == Face.down)
            {
                roundEffects1[i].displayFace = DisplayFace.back;
            }
        }

        for (int i = 0; i < roundEffects2.Count; i++)
        {
            roundEffects2[i].position = roundEffectsPositions[1] - new Vector3(0, 0.05f, 0.05f) * i;

            if (roundEffects2[i].facePlayed == Face.up)
            {
                roundEffects2[i].displayFace = DisplayFace.front;
            }
            else if (roundEffects2[i].facePlayed == Face.down)
            {
                roundEffects2[i].displayFace = DisplayFace.back;
            }
        }
    }

    public void CustomUpdate()
    {
        // Only the first card of the pending list for the current mode runs, and later cards wait
        // until it leaves the list. Mode None and empty lists do nothing.
        switch (mode)
        {
            case Mode.None:
                break;
            case Mode.TurnSt1:
                if (pendingRECLists.TurnSt1.Count > 0)
                {
                    pendingRECLists.TurnSt1[0].RECUpdate();
                }
                break;
            case Mode.TurnSt2:
                if (pendingRECLists.TurnSt2.Count > 0)
                {
                    pendingRECLists.TurnSt2[0].RECUpdate();
                }
                break;
            case Mode.MovePhEnd1:
                if (pendingRECLists.MovePhEnd1.Count > 0)
                {
                    pendingRECLists.MovePhEnd1[0].RECUpdate();
                }
                break;
            case Mode.MovePhEnd2:
                if (pendingRECLists.MovePhEnd2.Count > 0)
                {
                    pendingRECLists.MovePhEnd2[0].RECUpdate();
                }
                break;
            case Mode.FacPhSt1:
                if (pendingRECLists.FacPhSt1.Count > 0)
                {
                    pendingRECLists.FacPhSt1[0].RECUpdate();
                }
                break;
            case Mode.FacPhSt2:
                if (pendingRECLists.FacPhSt2.Count > 0)
                {
                    pendingRECLists.FacPhSt2[0].RECUpdate();
                }
                break;
            case Mode.FacPhEnd1:
                if (pendingRECLists.FacPhEnd1.Count > 0)
                {
                    pendingRECLists.FacPhEnd1[0].RECUpdate();
                }
                break;
            case Mode.FacPhEnd2:
                if (pendingRECLists.FacPhEnd2.Count > 0)
                {
                    pendingRECLists.FacPhEnd2[0].RECUpdate();
                }
                break;
            case Mode.TurnEnd1:
                if (pendingRECLists.TurnEnd1.Count > 0)
                {
                    pendingRECLists.TurnEnd1[0].RECUpdate();
                }
                break;
            case Mode.TurnEnd2:
                if (pendingRECLists.TurnEnd2.Count > 0)
                {
                    pendingRECLists.TurnEnd2[0].RECUpdate();
                }
                break;
            case Mode.GameEnd:
                if (pendingRECLists.GameEnd.Count > 0)
                {
                    pendingRECLists.GameEnd[0].RECUpdate();
                }
                break;
        }
    }

    public void AddRoundEffect(string ownerName, RoundEffectCard card, Face face)
    {
        // A card played back from a discard pile is first taken out of whichever pile holds it,
        // then joins a round-effect list.
        if (FactionManager.instance.p1Discard.Contains(card))
        {
            FactionManager.instance.p1Discard.Remove(card);
        }

        if (FactionManager.instance.p2Discard.Contains(card))
        {
            FactionManager.instance.p2Discard.Remove(card);
        }

        // The side is chosen by comparing owner name strings, so any name other than the local
        // player's goes to roundEffects2.
        if (ownerName == PlayerData.instance.localPlayer.playerName)
        {
            roundEffects1.Add(card);
        }
        else
        {
            roundEffects2.Add(card);
        }

        // This face is applied first, but AlignRoundEffects below resets displayFace from
        // card.facePlayed whenever that is up or down.
        if(face == Face.up)
        {    
            card.displayFace = DisplayFace.front;
        }
        else
        {
            card.displayFace = DisplayFace.back;
        }

        // The card's hook runs once the card is already in its list, and before the stacks are
        // realigned.
        card.OnPlayedAction();
        AlignRoundEffects();

    }

    /// <summary>
    /// Does not clear removeList; StartTurn clears it after calling both helpers.
    /// </summary>
    void RemoveRoundEffects1()
    {
        foreach (RoundEffectCard re in removeList)
        {
            if (roundEffects1.Contains(re))
            {
                roundEffects1.Remove(re);
                re.position = FactionManager.instance.factionDiscardPositions[0];
                FactionManager.instance.AddToDiscard(re, re.currentOwner);
            }
        }
    }

    void RemoveRoundEffects2()
    {
        foreach (RoundEffectCard re in removeList)
        {
            if (roundEffects2.Contains(re))
            {
                roundEffects2.Remove(re);
                re.position = FactionManager.instance.factionDiscardPositions[1];
                FactionManager.instance.AddToDiscard(re, re.currentOwner);
            }
        }
    }

    /// <summary>
    /// Discards each removeList card from whichever list holds it, then empties removeList for the
    /// next phase.
    /// </summary>
    void RemoveRoundEffectsBoth()
    {
        foreach(RoundEffectCard re in removeList)
        {
            if (roundEffects1.Contains(re))
            {
                roundEffects1.Remove(re);
                FactionManager.instance.AddToDiscard(re, re.currentOwner);
                re.position = FactionManager.instance.factionDiscardPositions[0];   
            }

            if (roundEffects2.Contains(re))
            {
                roundEffects2.Remove(re);
                FactionManager.instance.AddToDiscard(re, re.currentOwner);
                re.position = FactionManager.instance.factionDiscardPositions[1];           
            }
        }

        removeList.Clear();
    }

    public void StartTurn(int playerNumber)
    {
        // Clamped, so a value of 0 or less acts as player 1 and a value of 3 or more as player 2.
        playerNumber = Mathf.Clamp(playerNumber, 1, 2);

        if (playerNumber == 1)
        {
            foreach (RoundEffectCard re in roundEffects1)
            {
                re.OnOwnerStartTurn();
            }

            foreach (RoundEffectCard re in roundEffects2)
            {
                re.OnOpponentStartTurn();
            }
        }
        else if (playerNumber == 2)
        {
            foreach (RoundEffectCard re in roundEffects1)
            {
                re.OnOpponentStartTurn();
            }

            foreach (RoundEffectCard re in roundEffects2)
            {
                re.OnOwnerStartTurn();
            }
        }

        // Removal waits until both hook loops are done, so neither card list changes during a
        // foreach over it, which would throw InvalidOperationException.
        RemoveRoundEffects1();
        RemoveRoundEffects2();
        removeList.Clear();
    }

    public void EndFactionPlay(int playerNumber)
    {
        playerNumber = Mathf.Clamp(playerNumber, 1, 2);

        if (playerNumber == 1)
        {
            foreach (RoundEffectCard re in roundEffects1)
            {
                re.OnOwnerEndFactionPlay();
            }

            foreach (RoundEffectCard re in roundEffects2)
            {
                re.OnOpponentEndFactionPlay();
            }
        }
        else if (playerNumber == 2)
        {
            foreach (RoundEffectCard re in roundEffects1)
            {
                re.OnOpponentEndFactionPlay();
            }

            foreach (RoundEffectCard re in roundEffects2)
            {
                re.OnOwnerEndFactionPlay();
            }
        }

        // Discards the queued cards in the same deferred way as StartTurn, but in a single pass
        // over removeList.
        RemoveRoundEffectsBoth();
    }

    public void EndTurn(int playerNumber)
    {
        playerNumber = Mathf.Clamp(playerNumber, 1, 2);

        if (playerNumber == 1)
        {
            foreach (RoundEffectCard re in roundEffects1)
            {
                re.OnOwnerEndTurn();
            }

            foreach (RoundEffectCard re in roundEffects2)
            {
                re.OnOpponentEndTurn();
            }
        }
        else if (playerNumber == 2)
        {
            foreach (RoundEffectCard re in roundEffects1)
            {
                re.OnOpponentEndTurn();
            }

            foreach (RoundEffectCard re in roundEffects2)
            {
                re.OnOwnerEndTurn();
            }
        }

        RemoveRoundEffectsBoth();
    }

    public void EndMovePhase(int playerNumber)
    {
        playerNumber = Mathf.Clamp(playerNumber, 1, 2);

        if (playerNumber == 1)
        {
            foreach (RoundEffectCard re in roundEffects1)
            {
                re.OnOwnerEndMovePhase();
            }

            foreach (RoundEffectCard re in roundEffects2)
            {
                re.OnOpponentEndMovePhase();
            }
        }
        else if (playerNumber == 2)
        {
            foreach (RoundEffectCard re in roundEffects1)
            {
                re.OnOpponentEndMovePhase();
            }

            foreach (RoundEffectCard re in roundEffects2)
            {
                re.OnOwnerEndMovePhase();
            }
        }

        RemoveRoundEffectsBoth();
    }

    public void PlayTurnActions(int playerNumber)
  {
    // Only the given player's cards count a round: two calls for player 1 take a card in
    // roundEffects1 from 0 to 2, while player 2's cards stay unchanged.
    playerNumber = Mathf.Clamp(playerNumber, 1, 2);

    if (playerNumber == 1)
    {
      foreach (RoundEffectCard re in roundEffects1)
      {
        if (re.roundNumber > 0)
        {
        }

        re.roundNumber += 1;
      }
    }
    else if (playerNumber == 2)
    {
      foreach (RoundEffectCard re in roundEffects2)
      {
        if (re.roundNumber > 0)
        {
        }

        re.roundNumber += 1;
      }
    }
  }

  //************************************************************
  // Pending REC Lists Class
  //************************************************************
  public class PendingRECLists
  {
    /// <summary>
    /// Cards waiting for their phase, one list per mode other than None. CustomUpdate serves each
    /// list from index 0, so the order in a list is the order in which its cards run.
    /// </summary>
    public List<RoundEffectCard> TurnSt1;
    public List<RoundEffectCard> TurnSt2;
    public List<RoundEffectCard> MovePhEnd1;
    public List<RoundEffectCard> MovePhEnd2;
    public List<RoundEffectCard> FacPhSt1;
    public List<RoundEffectCard> FacPhSt2;
    public List<RoundEffectCard> FacPhEnd1;
    public List<RoundEffectCard> FacPhEnd2;
    public List<RoundEffectCard> TurnEnd1;
    public List<RoundEffectCard> TurnEnd2;
    public List<RoundEffectCard> GameEnd;

    public PendingRECLists()
    {
      TurnSt1 = new List<RoundEffectCard>();
      TurnSt2 = new List<RoundEffectCard>();
      MovePhEnd1 = new List<RoundEffectCard>();
      MovePhEnd2 = new List<RoundEffectCard>();
      FacPhSt1 = new List<RoundEffectCard>();
      FacPhSt2 = new List<RoundEffectCard>();
      FacPhEnd1 = new List<RoundEffectCard>();
      FacPhEnd2 = new List<RoundEffectCard>();
      TurnEnd1 = new List<RoundEffectCard>();
      TurnEnd2 = new List<RoundEffectCard>();
      GameEnd = new List<RoundEffectCard>();
    }

    public List<RoundEffectCard> GetListByName(string nameOfTheList)
    {
      List<RoundEffectCard> list = null;

      // Returns null for any name that is not the exact name of a Mode member other than None.
      switch (nameOfTheList)
      {
        case "TurnSt1":
          list = TurnSt1;
          break;
        case "TurnSt2":
          list = TurnSt2;
          break;
        case "MovePhEnd1":
          list = MovePhEnd1;
          break;
        case "MovePhEnd2":
          list = MovePhEnd2;
          break;
        case "FacPhSt1":
          list = FacPhSt1;
          break;
        case "FacPhSt2":
          list = FacPhSt2;
          break;
        case "FacPhEnd1":
          list = FacPhEnd1;
          break;
        case "FacPhEnd2":
          list = FacPhEnd2;
          break;
        case "TurnEnd1":
          list = TurnEnd1;
          break;
        case "TurnEnd2":
          list = TurnEnd2;
          break;
        case "GameEnd":
          list = GameEnd;
          break;
      }

      return list;
    }
  }
}
