using UnityEngine;

// Raises OnAvatarChanged when the player picks another avatar.
public class AvatarManager : MonoBehaviour
{
    public static event System.Action OnAvatarChanged;
}
