using UnityEngine;

// On a faction card: whether the card may be played now (FactionCard checks it when the card is dropped).
public abstract class ConditionToPlay : MonoBehaviour
{
    public abstract bool CanPlayRightNow();
}
