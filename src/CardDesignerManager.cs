/*
 * Holds the sprite and string tables that community-card art is composed from. They are reached
 * through a static instance that every Awake overwrites, so the manager awakened last is the one
 * used.
 */
using UnityEngine;

// The art CanvasCommCardDesigner composes a community card from.
public class CardDesignerManager : MonoBehaviour
{
    public static CardDesignerManager instance;

    public Sprite[] borders;
    public Sprite[] headers;
    public Sprite[] commMoveBacks;
    public Sprite[] commMoveBacksRounded;
    public Sprite[] factIcons;
    public Sprite[] shieldBacks;
    public Sprite[] shieldBorders;
    public string[] startingPosStrings;
    public string[] communitiesStrings;

    void Awake()
    {
        instance = this;
    }
}
