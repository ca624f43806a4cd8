/*
 * Abstract round-effect card base that adds an Inspector list of the community cards it moves.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class OpponentMovesRoundEffect : RoundEffectCard
{
    [Header("Opponent Movements Round Effect")]
    public List<CommunityCard> cardsMoved;

    protected OpponentMovesRoundEffect() : base()
    {

    }
}
