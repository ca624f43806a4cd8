/*
 * Takes a community card found by ID out of every list, shows it enlarged over the top deck card,
 * flips it face down and puts it at index 0 of deckCards. At −50 it removes itself from the first
 * pending faction card, and only when its origin is a faction card.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class CommPlaceOnTopDeck : MoWAction {

	public CommunityCard cardToPlace;
	private string cardToPlaceID;

	public CommPlaceOnTopDeck(string _cardID) {
		cardToPlaceID = _cardID;
		processTicks = 200;
	}

	public override void CustomUpdate () {
		if(!inProcess) {
			AssignOrigin();
			cardToPlace = CardManager.instance.GetCommunityCardFromID(cardToPlaceID);
			inProcess = true;
		}
		else {
			processTicks -- ;
			if(processTicks == 199) {
				CardManager.instance.RemoveCardFromAllLists(cardToPlace.gameObject);
			}
			else if(processTicks == 150) {
				// Placed 10 units lower on z than the current top card. The deck must be non-empty
				// here and at 65.
				cardToPlace.position = CardManager.instance.deckCards[0].transform.position - new Vector3(0f, 0f, 10f);
				CardManager.instance.ShowCard(cardToPlace.gameObject);
				cardToPlace.DisplSize = DisplaySize.big;
			}
			else if(processTicks == 100) {
				cardToPlace.displayFace = DisplayFace.back;
				cardToPlace.displayRotation = DisplayRotation.turned;
			}
			else if(processTicks == 65) {
				cardToPlace.position = CardManager.instance.deckCards[0].transform.position;
			}
			else if(processTicks == 25) {
				CardManager.instance.StopShowingCard();
				cardToPlace.DisplSize = DisplaySize.normal;
				// Inserting at index 0 makes this card the new top of the deck for later reads of
				// deckCards[0].
				CardManager.instance.deckCards.Insert(0, cardToPlace.gameObject);
				cardToPlace.castedDustParticles = false;
			}
			else if(processTicks == -50 && origin == ActionOrigins.factionCard) {
				FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
			}
		}
	}
}
