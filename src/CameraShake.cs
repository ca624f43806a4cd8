using UnityEngine;

// Shakes the match camera (visual only).
public class CameraShake : MonoBehaviour
{
    public static CameraShake instance;

    void Awake()
    {
        instance = this;
    }

    public void Shake(int frames, float strength)
    {
    }
}
