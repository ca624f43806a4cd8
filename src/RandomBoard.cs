using UnityEngine;

// The tabletop art of each faction; UIManager puts the score art of both players' factions on the board materials.
public class RandomBoard : MonoBehaviour
{
    [System.Serializable]
    public class Tabletop
    {
        public Sprite ScoreFront;
        public Sprite ScoreBack;
    }

    public static RandomBoard instance;

    public Tabletop[] tabletops;
    public Material p1ScoreFront;
    public Material p1ScoreBack;
    public Material p2ScoreFront;
    public Material p2ScoreBack;

    void Awake()
    {
        instance = this;
    }
}
