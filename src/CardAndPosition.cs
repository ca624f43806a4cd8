/*
 * Pairs a community card with its board row, clamped to 0–7.
 */
using UnityEngine;

public struct CardAndPosition
{
    public CommunityCard card;
    public int position;

    public CardAndPosition(CommunityCard _card, int _pos)
    {
        card = _card;
        position = Mathf.Clamp(_pos, 0, 7);
    }
}
