using UnityEngine;

// The drawing of a community card on the board (its value text and colour).
public class CommCardDesigner : MonoBehaviour
{
    public TextMesh value;

    public void UpdateCardColor()
    {
    }
}
