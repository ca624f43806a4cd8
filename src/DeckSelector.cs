using UnityEngine;

// The deck picker of a friend challenge. Behaviour: the friend-match issue.
public class DeckSelector : MonoBehaviour
{
    public void ForceCloseDeckSelector()
    {
    }
}
