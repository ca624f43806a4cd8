using UnityEngine;

// The drawing of a community card on the board (its value text and colour).
public class CommCardDesigner : MonoBehaviour
{
    public TextMesh value;

    // The card changed colour: its art is the new colour's.
    public void UpdateCardColor()
    {
        GetComponent<CommunityCard>().UpdateArtWork();
    }
}
