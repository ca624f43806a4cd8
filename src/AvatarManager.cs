using UnityEngine;

// Raises OnAvatarChanged when the player picks another avatar.
public class AvatarManager : MonoBehaviour
{
    public static event System.Action OnAvatarChanged;

    // An avatar button: the player's avatar becomes the one picked.
    public void ChangeAvatar(int index)
    {
        PlayerData.instance.localPlayer.playerAvatar = index;
        if (OnAvatarChanged != null) OnAvatarChanged();
    }
}
