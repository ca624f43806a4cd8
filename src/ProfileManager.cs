using UnityEngine;

// Shows a player's profile (MowProfile). Behaviour: the profile issue.
public class ProfileManager : MonoBehaviour
{
    public void LoadProfile(string playerName)
    {
    }
}
