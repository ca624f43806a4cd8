/*
 * Plays a timed kill of one community card, looked up by ID, on a 120-tick countdown. Steps: a
 * slash and removal from lists at 90, dust, sound and camera shake at 36, the kill and score
 * update at 30, then reset of the selection highlights at 0. The action assigns its origin and
 * leaves its list at −1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
using TMPro;

public class CardKillAction : MoWAction {

	public GameObject cardToKill;
	public CommunityCard cCardToKill;

	private string cardToKill_string;

	public CardKillAction(string _cardToKill) {
		cardToKill_string = _cardToKill;
		processTicks = 120;
	}

	public override void CustomUpdate () {
		if(!inProcess) {
			cCardToKill = CardManager.instance.GetCommunityCardFromID(cardToKill_string);
			cardToKill = cCardToKill.gameObject;
			inProcess = true;
			UIManager.instance.selectingCardBackground = true;
			cCardToKill.DisplSize = DisplaySize.show;
		}
		else {
			processTicks -- ;

			if(processTicks == 90) {
				ParticleManager.instance.CastSlashParticle(cardToKill.transform.position - new Vector3(14, 0, 0));
				CardManager.instance.RemoveCardFromAllLists(cardToKill);
				// Every LifeDealer_TUTORIAL round effect adds the killed card to its revive list,
				// and the Contains check prevents duplicates.
				foreach(RoundEffectCard card in RoundEffectManager.instance.roundEffects1) {
					if(card.GetType() == typeof(LifeDealer_TUTORIAL)) {
						LifeDealer_TUTORIAL lifeDealer = (LifeDealer_TUTORIAL)card;
						if(!lifeDealer.cardsToRevive.Contains(cCardToKill)) {
							lifeDealer.cardsToRevive.Add(cCardToKill);
						}
					}
				}
			}

			if(processTicks == 36) {
				ParticleManager.instance.CastKillDustParticle(cardToKill.transform.position);
				MoWSoundManager.instance.PlayBlackSmoreSound();
				CameraShake.instance.Shake(10, 0.5f);
			}

			if(processTicks == 30) {
				foreach(Transform child in cardToKill.transform) {
					child.gameObject.SetActive(false);
				}

				CardManager.instance.KillCard(cardToKill);
				CardManager.instance.UpdateScoreUI();
				// The particle state is reset through the card's child 1, so the card's prefab
				// needs that child to carry CardParticleGeneric.
				cardToKill.transform.GetChild(1).GetComponent<CardParticleGeneric>().cardParticleState = CardParticleState.none;

				if(cardToKill == CardManager.instance.selectedCard) {
					CardManager.instance.selectedCard = null;
				}
			}

			if(processTicks == 0) {
				UIManager.instance.selectingCardBackground = false;
				foreach(CommunityCard currentCard in GameManager.instance.possiblePicks) {
					currentCard.possibleSelect = false;
					currentCard.DisplSize = DisplaySize.normal;
				}

				foreach(Transform child in cardToKill.transform) {
					child.gameObject.SetActive(true);
				}
			}

			if(processTicks == -1) {
				AssignOrigin();
				RemoveActionFromList();
			}
		}
	}
}
