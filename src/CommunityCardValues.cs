/*
 * Serializable data describing a community card: its value, copies, color, eight per-color
 * movement amounts, draw counts and character traits. The copy constructor duplicates another
 * instance. StoreMovements packs the eight color fields into the movements array, which the copy
 * constructor then reads.
 */
using UnityEngine;

[System.Serializable]

public class CommunityCardValues
{
    [Header("Basic info")]
    public string cardName;
    public string cardID;
    /// <summary>
    /// Range only limits the Unity inspector slider; code can still assign any int.
    /// </summary>
    [Range(-5, 15)]
    public int value;
    [HideInInspector]
    public int startingValue;
    public StartingPosition startingPosition;
    [Range(1, 3)]
    public int numberOfCopies = 1;
    [HideInInspector]
    public int currentNumberOfCopies = 0;
    [HideInInspector]
    public bool isLocked;
    [HideInInspector]
    public Sprite artwork;
    public CardColors cardColor;
    [HideInInspector]
    public CardColors startingCardColor;

    //movements
    [Header("Movements")]
    [Range(-5, 5)]
    public int blue;
    [Range(-5, 5)]
    public int black;
    [Range(-5, 5)]
    public int brown;
    [Range(-5, 5)]
    public int green;
    [Range(-5, 5)]
    public int red;
    [Range(-5, 5)]
    public int orange;
    [Range(-5, 5)]
    public int grey;
    [Range(-5, 5)]
    public int purple;

    [HideInInspector]
    public int[] movements = new int[8];

    //actions
    [Header("Actions")]
    [Range(0, 3)]
    public int communityDraws;
    [Range(0, 1)]
    public int factionDraws;

    //character
    [Header("Character")]
    public Sex sex;
    public enum Sex { unknown, male, female }
    public bool robot;


    public CommunityCardValues(CommunityCardValues ogCard)
    {
        //basic
        cardName = ogCard.cardName;
        cardID = ogCard.cardID;
        value = ogCard.value;
        startingValue = ogCard.startingValue;
        startingPosition = ogCard.startingPosition;
        numberOfCopies = ogCard.numberOfCopies;
        // The copy's remaining copies start at the source's full numberOfCopies, not at its
        // current count.
        currentNumberOfCopies = ogCard.numberOfCopies;
        isLocked = ogCard.isLocked;
        artwork = ogCard.artwork;
        cardColor = ogCard.cardColor;
        startingCardColor = ogCard.startingCardColor;

        //movements
        movements = new int[8];
        // Rebuilds the source's movements array from its color fields first, so the copy reflects
        // those fields even if the array was out of date.
        ogCard.StoreMovements();
        for (int i = 0; i < movements.Length; i++)
        {
            movements[i] = ogCard.movements[i];
        }

        blue = ogCard.blue;
        black = ogCard.black;
        brown = ogCard.brown;
        green = ogCard.green;
        red = ogCard.red;
        orange = ogCard.orange;
        grey = ogCard.grey;
        purple = ogCard.purple;

        //actions
        communityDraws = ogCard.communityDraws;
        factionDraws = ogCard.factionDraws;

        //character
        sex = ogCard.sex;
        robot = ogCard.robot;
    }

    /// <summary>
    /// Fixed order: 0 blue, 1 black, 2 brown, 3 green, 4 red, 5 orange, 6 grey, 7 purple. A new
    /// array is allocated on each call, so references held to the old array do not see the new
    /// values.
    /// </summary>
    public void StoreMovements ()
    {
        movements = new int[8];

        movements[0] = blue;
        movements[1] = black;
        movements[2] = brown;
        movements[3] = green;
        movements[4] = red;
        movements[5] = orange;
        movements[6] = grey;
        movements[7] = purple;
    }
}
