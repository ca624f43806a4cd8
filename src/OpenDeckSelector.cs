using UnityEngine;

// Opens the deck picker of a friend challenge. Behaviour: the friend-match issue.
public class OpenDeckSelector : MonoBehaviour
{
    public void OpenSelector()
    {
    }
}
