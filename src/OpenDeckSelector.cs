using UnityEngine;

// Opens the deck selector for one kind of match (on the menu's play buttons and on the friend challenge panel).
public class OpenDeckSelector : MonoBehaviour
{
    public TypeOfMatch matchType;

    public void OpenSelector()
    {
        GameObject.Find("Deck Selector").GetComponent<DeckSelector>().OpenSelector(matchType);
    }
}
