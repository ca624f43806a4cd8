using UnityEngine;
using UnityEngine.UI;

public class FixScrollPlatform : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        ScrollRect scrollRect = GetComponent<ScrollRect>();

        if (scrollRect != null)
        {
            // Elastic lets content overshoot and spring back. Without a ScrollRect, nothing
            // changes.
            scrollRect.movementType = ScrollRect.MovementType.Elastic;
        }
    }
}
