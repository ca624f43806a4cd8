using UnityEngine;

// The avatar shown in the chat window. Behaviour: the chat issue.
public class UpdateChatAvatar : MonoBehaviour
{
    public void UpdateArt()
    {
    }

    public void UpdateArt(string playerName)
    {
    }
}
