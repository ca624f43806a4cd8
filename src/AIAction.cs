/*
 * Runs the opponent's queued actions, each a small state machine that the caller steps once per
 * fixed tick through CustomFixedUpdate until the action removes itself from the list that holds
 * it, most often AIPlayer.instance.bestActions. The first tick sets up and flags the action as
 * started; later ticks count a timer down and fire visual, sound and board steps at fixed counts,
 * then the action removes itself and usually calls CheckIfTurnEnded. The card-moving actions use
 * AIPlayer.instance.counter as their timer, so two of them stepped in the same tick would each
 * decrement it. Row-effect actions fill FactionManager.instance.rowEffectsPlaying and then pass
 * each tick to the first effect in it. Faction draw actions queue a follow-up play action into
 * bestActions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Base type with empty hooks. inProgress is the first-tick flag used by AICommSelect and
/// AICommMove; the other subclasses here that need such a flag declare their own private inProcess.
/// </summary>
public class AIAction
{
	public bool inProgress;

	public AIAction()
	{

	}

	public virtual void CustomFixedUpdate()
	{

	}

	public virtual void CustomUpdate()
	{

	}

	/// <summary>
	/// Static with an empty body. Subclasses call it right after removing themselves from a queue.
	/// </summary>
	public static void CheckIfTurnEnded()
	{

	}
}

/// <summary>
/// Shows a tutorial character and speech panel on the right, types out each message, advances on
/// mouse clicks and removes itself from bestActions once the character has animated away.
/// </summary>
public class AITutorialMessageActionRight : AIAction
{
	/// <summary>
	/// p1 animates the character in, p2 grows the panel, p3 types text, p4 waits for a click, p5
	/// shrinks the panel and p6 animates the character out and destroys it. p4 has no fixed-tick
	/// branch, so only CustomUpdate can leave it.
	/// </summary>
	public enum Phase 
	{
		p1,
		p2,
		p3,
		p4,
		p5,
		p6,
	}

	private Sprite charSprite;
	private Text messageText;
	private GameObject obj;
	private RectTransform textPanel;
	private RectTransform rectTransform;
	private string[] messages;
	private char[] charText;
	private int charIndex;
	private int messageIndex;
	private int counter;
	private bool once;
	private bool inProcess;
	public Phase phase;
	private int spriteIndex;
	private Image charImage;
	/// <summary>
	/// Scale of the text panel during p2 and p5. The starting 564 is replaced by 0 on entering p2
	/// before it is ever applied.
	/// </summary>
	private float x = 564f;
	
	/// <summary>
	/// The array needs at least one message, because the first tick reads messages[0].
	/// </summary>
	public AITutorialMessageActionRight(string[] _messages)
	{
		messages = _messages;
	}

	public override void CustomFixedUpdate()
	{        
		if(!inProcess)
		{
			inProcess = true;
			UIManager.instance.UpdateActionText(string.Empty);
			obj = Object.Instantiate(TutorialManager.instance.tutorialObjRight, new Vector3(0, 0, 0), Quaternion.identity, TutorialManager.instance.tutorialSpawn.transform);
			// Relies on the prefab's child layout: child 0 holds the character Image, child 1 is
			// the panel, and child 1 of the panel holds the Text.
			textPanel = obj.transform.GetChild(1).GetComponent<RectTransform>();
			rectTransform = obj.GetComponent<RectTransform>();
			rectTransform.anchoredPosition = new Vector2(350, -20);
			messageText = obj.transform.GetChild(1).GetChild(1).GetComponent<Text>();
			charText = messages[0].ToCharArray();
			charImage = obj.transform.GetChild(0).GetComponent<Image>();
		}
		else
		{
			if(phase == Phase.p1)
			{
				counter ++;

				// Steps to the next character sprite every 4 ticks until the last one. With six
				// sprites, index 5 is reached after 20 ticks and the next tick that does not step
				// moves on to p2.
				if(counter % 4 == 0 && spriteIndex < TutorialManager.instance.deucesSprites.Length - 1)
				{
					spriteIndex ++;
					charImage.sprite = TutorialManager.instance.deucesSprites[spriteIndex];
				}
				else if(spriteIndex == 5)
				{
					phase = Phase.p2;
					x = 0f;
					counter = 0;    
				}
			}
			else if(phase == Phase.p2)
			{
				// x approaches 1.4 by 8% of the remaining gap each tick: after n ticks x = 1.4 ×
				// (1 − 0.92^n), which passes 1.3 after 32 ticks.
				x = Mathf.Lerp(x, 1.4f, 0.08f);
				textPanel.localScale = new Vector3(x, x, x);

				if(x > 1.3f)
				{
					phase = Phase.p3;                
				}                
			}            
			else if (phase == Phase.p3)
			{
				// Appends one character every second tick, so a 10-character message takes 20
				// ticks. Once the last character is shown, the action waits in p4.
				if(charIndex < charText.Length && messageIndex < messages.Length)
				{
					counter ++;
					if(counter % 2 == 0)
					{
						messageText.text = messageText.text + charText[charIndex];
						charIndex ++;
					}
					if(charIndex == charText.Length)
					{
						phase = Phase.p4;
					}
				}
			}
			else if (phase == Phase.p5)
			{
				// x falls toward −0.1 by 10% of the gap each tick. Starting just above 1.3, it
				// drops below 0 after about 26 ticks, and then the panel is hidden.
				x = Mathf.Lerp(x, -0.1f, 0.1f);
				textPanel.localScale = new Vector3(x, x, x);                

				if(x < 0)
				{
					textPanel.gameObject.SetActive(false);
					x = 350f;
					phase = Phase.p6;   
				}
			}
			else if(phase == Phase.p6)
			{
				counter ++;

				// Steps back through the sprites every 5 ticks. At index 0 the object is destroyed
				// and the action leaves bestActions.
				if(counter % 5 == 0 && spriteIndex > 0)
				{
					spriteIndex --;
					charImage.sprite = TutorialManager.instance.deucesSprites[spriteIndex];
				}
				else if (spriteIndex == 0)
				{
					Object.Destroy(obj);
					AIPlayer.instance.bestActions.Remove(this);
				}
			}
		}
	}

	public override void CustomUpdate ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			// A click while typing shows the whole current message at once and jumps to the
			// waiting phase.
			if(phase == Phase.p3)
			{
				phase = Phase.p4;
				messageText.text = messages[messageIndex];
			}
			else if(phase == Phase.p4)
			{
				// A click while waiting resets the typing state and loads the next message. After
				// the last message, it starts the panel shrink.
				messageIndex ++;                
				once = false;
				charIndex = 0;
				counter = 0;
				messageText.text = string.Empty;
				if(messageIndex < messages.Length)
				{
					charText = messages[messageIndex].ToCharArray();
					phase = Phase.p3;
				}
				else
				{
					phase = Phase.p5;
				}            
			}
		}
	}
}

/// <summary>
/// Lifts one community card, moves it to the slot 3 above its starting position's enum value, sets
/// it down, then leaves bestActions.
/// </summary>
public class AICommSelect : AIAction
{
	public CommunityCard selectedCard;
	public int score;

	public AICommSelect(CommunityCard _selectedCard, int _score)
	{
		selectedCard = _selectedCard;   
		score = _score;
	}

	public override void CustomFixedUpdate()
	{
		if(!inProgress)
		{
			inProgress = true;
			// Timeline on the shared counter: it is set to 150 on the first tick and lowered by 1
			// on each later tick. The move fires at 100 (tick 51), the card settles at 40, and the
			// action finishes once the counter is below 0 (tick 152).
			AIPlayer.instance.counter = 150;
			CardManager.instance.TotalCardMovementsP2 ++;
			selectedCard.DisplSize = DisplaySize.iaDrag;
			MoWSoundManager.instance.PlayCardUpLightSound();

			OpponentMovesRoundEffect foundCard = null;
			// IsSubclassOf matches derived types only, so an effect whose exact type is
			// OpponentMovesRoundEffect is not found. Only the first match in roundEffects1
			// receives the card.
			foreach(RoundEffectCard card in RoundEffectManager.instance.roundEffects1)
			{
				if(card.GetType().IsSubclassOf(typeof(OpponentMovesRoundEffect)))
				{
					foundCard = (OpponentMovesRoundEffect)card;
					break;
				}
			}        

			// Cards starting in the allies position are not recorded as moved by the opponent.
			if(foundCard != null && selectedCard.properties.startingPosition != StartingPosition.allies)
			{
				foundCard.cardsMoved.Add(selectedCard);           
			}
		}
		else
		{
			AIPlayer.instance.counter --;

			if(AIPlayer.instance.counter > 0)
			{
				if(AIPlayer.instance.counter == 100)
				{
					selectedCard.speed = 0.2f;
					CardManager.instance.MoveCard(selectedCard.gameObject, (int)selectedCard.properties.startingPosition + 3);
					MoWSoundManager.instance.PlayCardMove2Sound();                   
				}
				else if(AIPlayer.instance.counter == 40)
				{
					selectedCard.DisplSize = DisplaySize.normal;
					MoWSoundManager.instance.PlayCardSitLightSound();                    
				}
			}
			else if(AIPlayer.instance.counter < 0)
			{
				AIPlayer.instance.bestActions.Remove(this);
				CheckIfTurnEnded();
			}                    
		}
	}
}

/// <summary>
/// Moves a community card by movement slots relative to its current position, on the same 150-tick
/// shared-counter timeline as AICommSelect.
/// </summary>
public class AICommMove : AIAction
{
	public CommunityCard selectedCard;
	public int score;
	public int movement;

	public AICommMove(CommunityCard _selectedCard, int _score, int _movement)
	{
		selectedCard = _selectedCard;   
		score = _score;
		movement = _movement;        
	}

	public override void CustomFixedUpdate()
	{
		if(!inProgress)
		{
			inProgress = true;
			int currentPosition = CardManager.instance.GetCurrentPosition(selectedCard.gameObject);
			OpponentMovesRoundEffect foundCard = null;
			foreach(RoundEffectCard card in RoundEffectManager.instance.roundEffects1)
			{
				if(card.GetType().IsSubclassOf(typeof(OpponentMovesRoundEffect)))
				{
					foundCard = (OpponentMovesRoundEffect)card;
					break;
				}
			}

			// The move is recorded only when the destination is neither slot 0 nor slot 6. For
			// example, position 4 with movement 2 lands on 6 and is not recorded.
			if(foundCard != null && (currentPosition + movement) != 0 && (currentPosition + movement) != 6)
			{
				foundCard.cardsMoved.Add(selectedCard); 
			}

			CardManager.instance.TotalCardMovementsP2 ++;
			AIPlayer.instance.counter = 150;
			selectedCard.DisplSize = DisplaySize.iaDrag;
			MoWSoundManager.instance.PlayCardUpLightSound();
		}
		else
		{
			AIPlayer.instance.counter --;

			if(AIPlayer.instance.counter > 0)
			{              
				if(AIPlayer.instance.counter == 100)
				{
					// The position is read again when the move fires, so the offset applies to
					// where the card is at that moment.
					int currentPosition = CardManager.instance.GetCurrentPosition(selectedCard.gameObject);

					selectedCard.speed = 0.2f;
					CardManager.instance.MoveCard(selectedCard.gameObject, (currentPosition + movement));
					MoWSoundManager.instance.PlayCardMove2Sound();                  
				}
				else if(AIPlayer.instance.counter == 40)
				{
					selectedCard.DisplSize = DisplaySize.normal;
					MoWSoundManager.instance.PlayCardSitLightSound();                    
				}                
			}
			else if(AIPlayer.instance.counter < 0)
			{
				// Removes itself from the first queue that applies, checked in this order:
				// bestActions, the AIActions of the first playing row effect, the first AIPlayer
				// pending faction card, then the first FactionManager pending faction card, but
				// only when that card's first queued action is an AICommMove.
				if(AIPlayer.instance.bestActions.Contains(this))
				{
					AIPlayer.instance.bestActions.Remove(this);
				}
				else if(FactionManager.instance.rowEffectsPlaying.Count > 0)
				{
					if(FactionManager.instance.rowEffectsPlaying[0].AIActions.Contains(this))
					{
						FactionManager.instance.rowEffectsPlaying[0].AIActions.Remove(this);
					}
				}
				else if(AIPlayer.instance.pendingFactionCards.Count > 0)
				{
					AIPlayer.instance.pendingFactionCards[0].AIActions.Remove(this);
				}
				else if(FactionManager.instance.pendingFactionCards.Count > 0)
				{
					if(FactionManager.instance.pendingFactionCards[0].AIActions.Count > 0)
					{
						if(FactionManager.instance.pendingFactionCards[0].AIActions[0].GetType() == typeof(AICommMove))
						{
							FactionManager.instance.pendingFactionCards[0].AIActions.Remove(this);
						}
					}
				}

				CheckIfTurnEnded();
			}                    
		}
	}
}

public class AIEndTurnPhase : AIAction
{
	public AIEndTurnPhase()
	{

	}

	/// <summary>
	/// Ends the opponent's move phase in a single tick, passing 2, and leaves bestActions.
	/// </summary>
	public override void CustomFixedUpdate()
	{
		RoundEffectManager.instance.EndMovePhase(2);
		AIPlayer.instance.bestActions.Remove(this);
	}
}

/// <summary>
/// Triggers the row effects that respond to a community draw, then passes every later tick to the
/// first of them until none remain.
/// </summary>
public class AIRowEffectDraw : AIAction
{
	public CommunityCard drawnCard;
	private string drawnCardID;
	private bool inProcess;

	public AIRowEffectDraw(string _drawnCardID)
	{
		inProcess = false;
		drawnCardID = _drawnCardID;
	}

	public override void CustomFixedUpdate()
	{
		if(!inProcess)
		{
			inProcess = true;

			drawnCard = CardManager.instance.GetCommunityCardFromID(drawnCardID);

			// With no row effects at all, it finishes on the first tick. If effects exist but none
			// has the commDraw trigger, rowEffectsPlaying stays empty and the next tick goes
			// straight to the fallback removal.
			if(FactionManager.instance.rowEffects.Count > 0)
			{
				FactionManager.instance.rowEffectsPlaying = new List<LastingEffectCard>();
				for(int i = 0; i < FactionManager.instance.rowEffects.Count; i ++)
				{
					if(FactionManager.instance.rowEffects[i].trigger == LastingEffectCard.Trigger.commDraw)
					{
						FactionManager.instance.playingRowEffects = true;
						FactionManager.instance.rowEffectsPlaying.Add(FactionManager.instance.rowEffects[i]);
					}
				}
			}
			else
			{
				AIPlayer.instance.bestActions.Remove(this);
				CheckIfTurnEnded();
			}
			
		}
		else
		{
			if(FactionManager.instance.rowEffectsPlaying.Count > 0)
			{
				// Called every tick while the list is non-empty; leaving this branch depends on
				// the effect taking itself out of rowEffectsPlaying.
				FactionManager.instance.rowEffectsPlaying[0].RowEffectDraw(drawnCardID);
			}
			else if(AIPlayer.instance.pendingFactionCards.Count > 0)
			{
				AIPlayer.instance.pendingFactionCards[0].AIActions.Remove(this);
			}
			else
			{
				AIPlayer.instance.bestActions.Remove(this);
				CheckIfTurnEnded();
			}
		}
	}
}

public class AIRowEffectRemoveSelf : AIAction
{
	private LastingEffectCard self;

	public AIRowEffectRemoveSelf(LastingEffectCard self)
	{
		this.self = self;
	}

	public override void CustomFixedUpdate()
	{
		// Clearing the effect's AIActions drops every action queued on it, this one included if it
		// was queued there. The effect then leaves rowEffectsPlaying before its CheckIfActionEnded
		// runs.
		self.AIActions.Clear();
		FactionManager.instance.rowEffectsPlaying.Remove(self);
		self.CheckIfActionEnded();
		// When a move-triggered check action is first in the GameManager queue, removal of the
		// effect card is queued on that action.
		if(GameManager.instance.pendingActions.Count > 0 && GameManager.instance.pendingActions[0].GetType() == typeof(CheckForMoveTriggeredLECAction))
		{
			CheckForMoveTriggeredLECAction action = (CheckForMoveTriggeredLECAction)GameManager.instance.pendingActions[0];
			action.AIActions.Add(new AIRowEffectRemove(self.gameObject));
		}
	}
}

/// <summary>
/// Same flow as AIRowEffectDraw, but for effects with the commMove trigger, each stepped through
/// RowEffectMove.
/// </summary>
public class AIRowEffectMove : AIAction
{
	private bool inProcess;

	public AIRowEffectMove()
	{
		inProcess = false;
	}

	public override void CustomFixedUpdate()
	{
		if(!inProcess)
		{
			inProcess = true;

			if(FactionManager.instance.rowEffects.Count > 0)
			{
				FactionManager.instance.rowEffectsPlaying = new List<LastingEffectCard>();
				for(int i = 0; i < FactionManager.instance.rowEffects.Count; i ++)
				{
					if(FactionManager.instance.rowEffects[i].trigger == LastingEffectCard.Trigger.commMove)
					{
						FactionManager.instance.playingRowEffects = true;
						FactionManager.instance.rowEffectsPlaying.Add(FactionManager.instance.rowEffects[i]);
					}
				}
			}
			else
			{
				AIPlayer.instance.bestActions.Remove(this);
				CheckIfTurnEnded();
			}
		}
		else
		{
			if(FactionManager.instance.rowEffectsPlaying.Count > 0)
			{
				FactionManager.instance.rowEffectsPlaying[0].RowEffectMove();
			}
			else if(AIPlayer.instance.pendingFactionCards.Count > 0)
			{
				AIPlayer.instance.pendingFactionCards[0].AIActions.Remove(this);
			}
			else
			{
				AIPlayer.instance.bestActions.Remove(this);
				CheckIfTurnEnded();
			}
		}
	}
}

/// <summary>
/// Destroys a lasting-effect card, and the community card it drew when requiresDraw is set, on its
/// own 150-tick counter. Afterwards it restores visibility and removes itself from whichever queue
/// holds it.
/// </summary>
public class AIRowEffectRemove : AIAction
{
	private bool inProcess;
	private int row;
	public GameObject cardToKill;
	private LastingEffectCard cCardToKill;
	private CommunityCard cardToKillColor;

	public int counter = 150;

	public AIRowEffectRemove(GameObject _cardToKill)
	{
		cardToKill = _cardToKill;
		// The GameObject must carry a LastingEffectCard. cardToKillColor is set only when
		// requiresDraw is true, and every use of it below checks requiresDraw again.
		cCardToKill = cardToKill.GetComponent<LastingEffectCard>();
		if(cCardToKill.requiresDraw)
		{
			cardToKillColor = cCardToKill.cardDrown;
		}
	}

	public override void CustomFixedUpdate()
	{
		if(!inProcess)
		{
			inProcess = true;
			UIManager.instance.selectingCardBackground = true;
		}
		else
		{
			counter --;

			if(counter == 120)
			{
				cCardToKill.DisplSize = DisplaySize.big;
				// The row is captured at tick 120, before the card is taken out of the lists at
				// 55. It is used at 6 to clear the lasting-effect status of every card on that
				// board row.
				row = cCardToKill.currentRow;
				if(cCardToKill.requiresDraw)
				{
					cardToKillColor.DisplSize = DisplaySize.bigRight;
				}
			}
			else if(counter == 55)
			{
				CardManager.instance.RemoveFactionCardFromAllLists(cCardToKill);
				ParticleManager.instance.CastSlashParticle(cardToKill.transform.position);
				if(cCardToKill.requiresDraw)
				{
					CardManager.instance.RemoveCardFromAllLists(cardToKillColor.gameObject);
					ParticleManager.instance.CastSlashParticle(cardToKillColor.transform.position + new Vector3(14, 0, 0));
				}

				// Once the last row effect has gone, the flag that row effects are playing is
				// cleared.
				if(FactionManager.instance.rowEffects.Count == 0)
				{
					FactionManager.instance.playingRowEffects = false;
				}
			}
			else if(counter == 6)
			{            
				ParticleManager.instance.CastKillDustParticle(cardToKill.transform.position);
				MoWSoundManager.instance.PlayBlackSmoreSound();
				if(cCardToKill.requiresDraw)
				{
					ParticleManager.instance.CastKillDustParticle(cardToKillColor.transform.position);
				}
				CameraShake.instance.Shake(10, 0.5f);            
				
				for(int i = 0; i < CardManager.instance.cardsOnBoard[row].Count; i ++)
				{
					CommunityCard currentCommCard = CardManager.instance.cardsOnBoard[row][i].GetComponent<CommunityCard>();
					currentCommCard.RemoveLastingEffectStatus();
				}
			}
			else if(counter == 0)
			{
				// At 0 the card's children and sprite are hidden before the kill calls; at −10
				// they are shown again.
				foreach(Transform child in cardToKill.transform)
				{
					child.gameObject.SetActive(false);
				}

				cardToKill.GetComponent<SpriteRenderer>().enabled = false;

				if(cCardToKill.requiresDraw)
				{
					foreach(Transform child in cardToKillColor.transform)
					{
						child.gameObject.SetActive(false);
					}
					
					CardManager.instance.KillCard(cardToKillColor.gameObject);
				}
											
				CardManager.instance.KillFactCard(cardToKill);				

				CardManager.instance.UpdateScoreUI();
			}
			else if(counter == -10)
			{
				UIManager.instance.selectingCardBackground = false;

				foreach(Transform child in cardToKill.transform)
				{
					child.gameObject.SetActive(true);
				}

				cardToKill.GetComponent<SpriteRenderer>().enabled = true;  

				if(cCardToKill.requiresDraw)
				{
					foreach(Transform child in cardToKillColor.transform)
					{
						child.gameObject.SetActive(true);
					}
				}

				// Dequeues itself only when it is the first AIAction of a leading
				// CheckForMoveTriggeredLECAction. Otherwise it falls through to the pending
				// faction card queues and then to the playing row effect.
				if(GameManager.instance.pendingActions.Count > 0 && GameManager.instance.pendingActions[0].GetType() == typeof(CheckForMoveTriggeredLECAction) && ((CheckForMoveTriggeredLECAction)GameManager.instance.pendingActions[0]).AIActions.Count > 0 && ((CheckForMoveTriggeredLECAction)GameManager.instance.pendingActions[0]).AIActions[0] == this)
				{
					((CheckForMoveTriggeredLECAction)GameManager.instance.pendingActions[0]).AIActions.Remove(this);
				}
				else if(AIPlayer.instance.pendingFactionCards.Count > 0)
				{
					if(AIPlayer.instance.pendingFactionCards[0].AIActions.Count > 0)
					{
						// This removes the first queued action, not necessarily this one. When
						// that empties the card's queue, the first best action and the pending
						// card are dropped as well.
						AIPlayer.instance.pendingFactionCards[0].AIActions.Remove(AIPlayer.instance.pendingFactionCards[0].AIActions[0]);
						if(AIPlayer.instance.pendingFactionCards[0].AIActions.Count == 0)
						{
							if(AIPlayer.instance.bestActions.Count > 0)
							{
								AIPlayer.instance.bestActions.Remove(AIPlayer.instance.bestActions[0]);
								AIPlayer.instance.pendingFactionCards.Remove(AIPlayer.instance.pendingFactionCards[0]);
								CheckIfTurnEnded();
							}

							CardManager.instance.UpdateScoreUI();
						}
					}
					else
					{
						CheckIfTurnEnded();
					}
				}
				else if(FactionManager.instance.pendingFactionCards.Count > 0)
				{
					if(FactionManager.instance.pendingFactionCards[0].AIActions.Count > 0)
					{
						FactionManager.instance.pendingFactionCards[0].AIActions.Remove(FactionManager.instance.pendingFactionCards[0].AIActions[0]);
						if(FactionManager.instance.pendingFactionCards[0].AIActions.Count == 0)
						{
							FactionManager.instance.pendingFactionCards.Remove(FactionManager.instance.pendingFactionCards[0]);
						}
					}
				}
				else if(FactionManager.instance.rowEffectsPlaying.Count > 0)
				{
					// Exact type checks: only BlackMirror and SpecialDelivery are told to check
					// whether their action has ended; other effect types get no call here.
					if(FactionManager.instance.rowEffectsPlaying[0].GetType() == typeof(BlackMirror))
					{
						((BlackMirror)FactionManager.instance.rowEffectsPlaying[0]).CheckIfActionEnded();
					}
					else if(FactionManager.instance.rowEffectsPlaying[0].GetType() == typeof(SpecialDelivery))
					{
						((SpecialDelivery)FactionManager.instance.rowEffectsPlaying[0]).CheckIfActionEnded();
					}
				}
			}
		}
	}
}

public class AICommDrawAction : AIAction
{
	public CommunityCard cardDraw;
	private bool inProcess;
	private int processTicks;
	private bool playerControlled;

	public AICommDrawAction()
	{
		inProcess = false;
		processTicks = 75;
		playerControlled = false;
	}

	/// <summary>
	/// Draws a community card face up and enlarged, shrinks it back at 25 remaining ticks, and
	/// leaves bestActions at 0, about 76 ticks in all.
	/// </summary>
	public override void CustomFixedUpdate()
	{
		if(!inProcess)
		{
			inProcess = true;
			MoWSoundManager.instance.PlayCardDrawnSound();

			// The drawn card is kept both as cardToHandle and drawnCard on the CardManager, which
			// later steps read.
			CardManager.instance.cardToHandle = CardManager.instance.DrawCommunity(false, 3, "null");
			cardDraw = CardManager.instance.cardToHandle;
			CardManager.instance.drawnCard = cardDraw;
			CardManager.instance.cardToHandle.displayFace = DisplayFace.front;
			CardManager.instance.cardToHandle.displayRotation = DisplayRotation.straight;
			CardManager.instance.cardToHandle.DisplSize = DisplaySize.big;            
		}
		else
		{
			processTicks --;
			
			if(processTicks == 25)
			{
				CardManager.instance.cardToHandle.DisplSize = DisplaySize.normal;
			}
			else if(processTicks == 0)
			{
				AIPlayer.instance.bestActions.Remove(this);
				CheckIfTurnEnded();
			}
		}
	}
}

public class AICommDrawActionInRowEffect : AIAction
{
	public CommunityCard cardDraw;
	private bool inProcess;
	private int processTicks;
	private int row;
	private bool playerControlled;

	public AICommDrawActionInRowEffect(int _row)
	{
		inProcess = false;
		processTicks = 75;
		playerControlled = false;
		row = _row;
	}

	public override void CustomFixedUpdate()
	{
		if(!inProcess)
		{
			inProcess = true;
			MoWSoundManager.instance.PlayCardDrawnSound();
			
			CardManager.instance.cardToHandle = CardManager.instance.DrawCommunityInRowEffect(row);

			cardDraw = CardManager.instance.cardToHandle;
			CardManager.instance.cardToHandle.displayFace = DisplayFace.front;
			CardManager.instance.cardToHandle.displayRotation = DisplayRotation.straight;
			CardManager.instance.cardToHandle.DisplSize = DisplaySize.big;

			// Board rows 1, 2, 4 and 5 map to rowEffectsCards indices 0 to 3; for example, row 4
			// uses index 2. Any other row draws the card but links no effect. Each link is made in
			// both directions before the effect's RowEffectMove runs.
			switch(row)
			{
				case 1:
					FactionManager.instance.rowEffectsCards[0].colorDrown = CardManager.instance.cardToHandle.properties.cardColor;
					FactionManager.instance.rowEffectsCards[0].cardDrown = CardManager.instance.cardToHandle;
					CardManager.instance.cardToHandle.factionRelated = FactionManager.instance.rowEffectsCards[0];
					CardManager.instance.cardToHandle.isInRow = true;
					FactionManager.instance.rowEffectsCards[0].RowEffectMove();
					break;
				case 2:
					FactionManager.instance.rowEffectsCards[1].colorDrown = CardManager.instance.cardToHandle.properties.cardColor;
					FactionManager.instance.rowEffectsCards[1].cardDrown = CardManager.instance.cardToHandle;
					CardManager.instance.cardToHandle.factionRelated = FactionManager.instance.rowEffectsCards[1];
					CardManager.instance.cardToHandle.isInRow = true;
					FactionManager.instance.rowEffectsCards[1].RowEffectMove();
					break;
				case 4:
					FactionManager.instance.rowEffectsCards[2].colorDrown = CardManager.instance.cardToHandle.properties.cardColor;
					FactionManager.instance.rowEffectsCards[2].cardDrown = CardManager.instance.cardToHandle;
					CardManager.instance.cardToHandle.factionRelated = FactionManager.instance.rowEffectsCards[2];
					CardManager.instance.cardToHandle.isInRow = true;
					FactionManager.instance.rowEffectsCards[2].RowEffectMove();
					break;
				case 5:
					FactionManager.instance.rowEffectsCards[3].colorDrown = CardManager.instance.cardToHandle.properties.cardColor;
					FactionManager.instance.rowEffectsCards[3].cardDrown = CardManager.instance.cardToHandle;
					CardManager.instance.cardToHandle.factionRelated = FactionManager.instance.rowEffectsCards[3];
					CardManager.instance.cardToHandle.isInRow = true;
					FactionManager.instance.rowEffectsCards[3].RowEffectMove();
					break;
			}
		}
		else
		{
			processTicks --;
			
			if(processTicks == 25)
			{
				CardManager.instance.cardToHandle.DisplSize = DisplaySize.smallCommRow;
			}
			else if(processTicks == 0)
			{
				AIPlayer.instance.bestActions.Remove(this);
				CheckIfTurnEnded();
			}
		}
	}
}

public class AIFactDrawAction : AIAction
{
	private bool inProcess;
	private int processTicks;

	public AIFactDrawAction()
	{
		// The faction-play count is raised when the action is built, not when it runs.
		processTicks = 80;
		inProcess = false;
		CardManager.instance.FactionCardsPlayedP2 ++;               
	}

	public override void CustomFixedUpdate()
	{
		if(!inProcess)
		{
			inProcess = true;
			MoWSoundManager.instance.PlayCardDrawnSound();            
		}
		else
		{
			processTicks --;

			// The test is below 0, so the choice happens after 81 decrements.
			// CalculateFactionValue must run first because it sets bestFactionCard and
			// bestFactionCardRow.
			if(processTicks < 0)
			{
				AIPlayer.instance.CalculateFactionValue();
				if(AIPlayer.instance.bestFactionCard.place == Place.hand)
				{
					// The follow-up play action is added before this one is removed, so
					// bestActions is never empty in between.
					AIPlayer.instance.bestActions.Add(new AIFactPlay(AIPlayer.instance.bestFactionCard));
					AIPlayer.instance.bestActions.Remove(this);
				}	
				else if(AIPlayer.instance.bestFactionCard.place == Place.row)
				{
					AIPlayer.instance.bestActions.Add(new AIRowFactPlay((LastingEffectCard)AIPlayer.instance.bestFactionCard, AIPlayer.instance.bestFactionCardRow));
					AIPlayer.instance.bestActions.Remove(this);
				}
			}
		}
	}
}

public class AIFactDrawTutorialAction : AIAction
{
	private bool inProcess;
	private int processTicks;

	public AIFactDrawTutorialAction()
	{
		processTicks = 80;
		inProcess = false;
		CardManager.instance.FactionCardsPlayedP2 ++;               
	}

	public override void CustomFixedUpdate()
	{
		if(!inProcess)
		{
			inProcess = true;
			MoWSoundManager.instance.PlayCardDrawnSound();            
		}
		else
		{
			processTicks --;

			if(processTicks < 0)
			{                
				// The tutorial always plays the second card in P2's hand as a row effect in row 4.
				AIPlayer.instance.bestActions.Add(new AIRowFactPlay((LastingEffectCard)FactionManager.instance.P2Hand[1], 4));
				AIPlayer.instance.bestActions.Remove(this);
			}
		}
	}
}
