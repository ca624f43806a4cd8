/*
 * Holds a card's CardType as a public, Inspector-editable component field.
 */
using UnityEngine;

public class CardComp : MonoBehaviour {

    public CardType cardType;
}
