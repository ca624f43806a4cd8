/*
 * Holds scene references for the tutorial: guide objects, particle effects, a tap-to-continue
 * prompt and two sprite sets. Awake publishes the latest instance through the static field so
 * other code can reach them.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {
	public static TutorialManager instance;
	public GameObject tutorialObjLeft;
	public GameObject tutorialObjRight;
	public GameObject tutorialSpawn;

	public GameObject tutorialParticleTopLeft;

	public GameObject tutorialParticleRoundEffect;

	public GameObject tutorialParticleCardMoves;

	public GameObject tutorialParticleCommunityDeck;

	public GameObject tutorialParticleDrawIcon;
	public GameObject tutorialParticleFactionIcon;

	public GameObject tutorialTapToContinue;

	public Sprite[] quattroSprites;
	public Sprite[] deucesSprites;

	public void Awake() {
		instance = this;
	}
}
