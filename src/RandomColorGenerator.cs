using UnityEngine;

// The sequence of random colours both players of a match draw from (Scrambler): seeded alike on both sides.
public class RandomColorGenerator : MonoBehaviour
{
    public static RandomColorGenerator instance;

    /// <summary>
    /// Seed 0 gives every instance the same colour sequence from the start.
    /// </summary>
    private System.Random random = new System.Random(0);

    public CardColors NextColor
    {
        // Next(0, 8) returns 0 to 7.
        get { return (CardColors)random.Next(0, 8); }
    }

    void Awake()
    {
        instance = this;
    }

    public void StartSync()
    {
    }
}
