using System.Collections.Generic;
using UnityEngine;

// The shop: the cards of each starter deck, and the end of a purchase. Behaviour: the shop issue.
public class StoreController : MonoBehaviour
{
    public List<string> alphaguardCardsId;
    public List<string> razorcorpCardsId;
    public List<string> shadowcellCardsId;
    public List<string> dawnlightCardsId;

    public void FinishBuy()
    {
    }
}
