/*
 * Base class for faction cards. It shows an enlarged preview of a hand card, turns a vertical drag
 * out of the player's hand into a play, and gives subclasses a step-by-step action queue. Mouse
 * handlers record the press position and set the shared cardDragging, then move it once the
 * pointer has travelled more than 3 units vertically. CustomUpdateAsync animates the preview and,
 * on release, either plays the card or drops it in a row. Subclasses override CustomUpdate to
 * queue MoWAction steps one call at a time and end with FinishAllCardActions.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class FactionCard : Card
{
    /// <summary>
    /// The preview's x is the card's x times this factor: a card at x 5 puts the preview at x 4.6.
    /// </summary>
    public static readonly float xBigFactionFactor = 0.92f;
    [Header("Faction Card fields")]
    public Factions faction;
    public string cardName;
    public Rarities rarity;
    [HideInInspector] public bool isCopy;
    [HideInInspector] public string owner;
    [HideInInspector] public string currentOwner;
    /// <summary>
    /// Queue of steps that subclass CustomUpdate runs front first. Only an empty list lets a
    /// subclass move on to its next step.
    /// </summary>
    [HideInInspector] public List<MoWAction> actions;
    [HideInInspector] public List<AIAction> AIActions;
    [HideInInspector] public Vector3 startingMousePos;

    [HideInInspector] public SpriteRenderer rend;
    [HideInInspector] public SpriteRenderer backRend;
    [HideInInspector] public float angleOnHand;
    [HideInInspector] public bool inProcess;
    [HideInInspector] public bool lookAt;

    public Place place;
    /// <summary>
    /// Read by subclasses to leave out steps after a skip; AdvanceYourCause also clears it between
    /// its phases.
    /// </summary>
    [HideInInspector] public bool skippedAction;

    /// <summary>
    /// One preview sprite shared by all faction cards, found by name on the first Start.
    /// </summary>
    public static SpriteRenderer bigFaction;
    /// <summary>
    /// The card last pressed in the player's hand. Drags move this card, which need not be the one
    /// receiving the event.
    /// </summary>
    public static FactionCard cardDragging;

    void Start() 
    {
        backRend = transform.GetChild(0).GetComponent<SpriteRenderer>();
        AIActions = new List<AIAction>();
        rend.enabled = false;
        if (bigFaction == null)
        {
            bigFaction = GameObject.Find("BigFaction").GetComponent<SpriteRenderer>();
        }
        if (GetType().IsSubclassOf(typeof(LastingEffectCard)))
        {
            LastingEffectCard lastingEffectCard = (LastingEffectCard)this;
            lastingEffectCard.CustomStart();
        }
    }

    public void UpdateArtWork()
    {
        string faction = this.faction.ToString();
        string rarity = this.rarity.ToString() + "_";
        // Example: cardName "Advance Your Cause" with faction F and rarity R loads
        // "FactionCardsArt/F/F_R_AdvanceYourCause" from Resources.
        string name = this.cardName.Replace(" ", string.Empty);
        this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("FactionCardsArt/" + faction + "/" + faction + "_" + rarity + name);
    }

    public virtual void AddFactionToPending()
    {
        GameManager.instance.pendingActions.Add(new InsertFactionCardRequest(cardID));
    }

    void OnMouseDown()
    {
        if(!MoWButton.menuOpen && !MenuManager.instance.isAnyMenuOpen())
        {
            // A z of 10 maps the mouse onto the world plane 10 units in front of the camera. The
            // stored point is the reference for the 3 unit drag threshold.
            startingMousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));

            if (displayRotation == DisplayRotation.hand && FactionManager.instance.P1Hand.Contains(this))
            {
                bigFaction.sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
                bigFaction.transform.position = new Vector3(transform.position.x * xBigFactionFactor, bigFaction.transform.position.y, bigFaction.transform.position.z);
                lookAt = true;
                DisplSize = DisplaySize.normal;
            }
        }
    }
    void OnMouseDrag()
    {
        if (!MoWButton.menuOpen && !MenuManager.instance.isAnyMenuOpen() && displayRotation == DisplayRotation.hand)
        {
            Vector3 newMousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));

            // More than 3 units of vertical movement starts a drag; anything less falls to the
            // cancel branch below.
            if (Mathf.Abs(startingMousePos.y - newMousePos.y) > 3)
            {
                if (GameManager.instance.round != 0)
                {
                    if (transform.localScale.magnitude == Vector3.one.magnitude || (transform.localScale.x == dragSize || cardDragging.DisplSize == DisplaySize.highlight))
                    {
                        bool checkFaction = false;
                        bool turnOfFaction = false;
                        // A play is allowed when no faction card is resolving, or when the first
                        // one is waiting on an in-progress GMAction.
                        if (FactionManager.instance.pendingFactionCards.Count == 0)
                        {
                            checkFaction = true;
                        }
                        else
                        {
                            if (FactionManager.instance.pendingFactionCards[0].actions.Count > 0 && FactionManager.instance.pendingFactionCards[0].actions[0].GetType() == typeof(GMAction) && FactionManager.instance.pendingFactionCards[0].actions[0].inProcess)
                            {
                                turnOfFaction = true;
                            }
                        }
                        if (checkFaction || turnOfFaction)
                        {
                            // Also requires the front game action to be a FactPlayAction, the turn
                            // to be 1 and the card to be in P1Hand.
                            if (GameManager.instance.pendingActions.Count != 0 && GameManager.instance.pendingActions[0].GetType() == typeof(FactPlayAction) && GameManager.instance.turn == 1 && FactionManager.instance.P1Hand.Contains(this))
                            {
                                cardDragging.isBeingDragged = true;
                                Vector3 newPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
                                // The position is scaled by 0.9 toward the origin: a pointer at
                                // (10, -5) places the card at (9, -4.5).
                                cardDragging.transform.position = new Vector3(newPos.x * 0.9f, newPos.y * 0.9f, newPos.z);
                                if (cardDragging.place == Place.row && cardDragging.GetType().IsSubclassOf(typeof(LastingEffectCard)))
                                {
                                    LastingEffectCard lec = (LastingEffectCard)cardDragging;
                                    lec.CheckPossibleRows();
                                }
                                HideBigCard();
                            }
                        }
                    } 
                }
            }
            else
            {
                // Moving back within 3 units cancels the drag: highlights are cleared, the row
                // check is reset and isBeingDragged is cleared.
                ParticleManager.instance.clearRowParticles();
                ParticleManager.instance.clearAreaParticles();
                if (cardDragging != null && cardDragging.GetType().IsSubclassOf(typeof(LastingEffectCard)))
                {
                    LastingEffectCard lec = (LastingEffectCard)cardDragging;
                    lec.checkedPossibleRows = false;
                }
                if (cardDragging != null) { cardDragging.isBeingDragged = false; }

            }
        }
    }
    void OnMouseOver()
    {
        if(!MoWButton.menuOpen && !MenuManager.instance.isAnyMenuOpen())
        {
            if (Input.GetMouseButton(0))
            {
                Vector3 newMousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
                // A press that has not yet become a drag shows the preview and makes this card the
                // cardDragging that OnMouseDrag moves.
                if (Mathf.Abs(startingMousePos.y - newMousePos.y) < 3 && displayRotation == DisplayRotation.hand && !isBeingDragged && FactionManager.instance.P1Hand.Contains(this))
                {
                    bigFaction.sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
                    bigFaction.transform.position = new Vector3(transform.position.x * xBigFactionFactor, bigFaction.transform.position.y, bigFaction.transform.position.z);
                    lookAt = true;
                    cardDragging = this;
                }
            } else
            {
                HideBigCard();
            }
        }
    }

    void OnMouseExit()
    {
        if (!MoWButton.menuOpen && !MenuManager.instance.isAnyMenuOpen())
        {
            HideBigCard();
        }
    }

    void HideBigCard()
    {
        bigFaction.sprite = null;
        // Parks the preview off screen at y -11, fully transparent, and restores full opacity on
        // the card's own renderers.
        bigFaction.transform.position = new Vector3(bigFaction.transform.position.x, -11, bigFaction.transform.position.z);
        lookAt = false;
        bigFaction.color = new Color(1, 1, 1, 0);
        rend.color = new Color(1, 1, 1, 1);
        backRend.color = new Color(1, 1, 1, 1);
    }


    /// <summary>
    /// Subclasses override this. It is called repeatedly, and each call performs at most one step.
    /// </summary>
    public virtual void CustomUpdate()
    {
        
    }

    public virtual void CustomAIUpdate()
    {
         
    }

    /// <summary>
    /// AdvanceYourCause overrides this to compute a score and record itself in AIPlayerNew when the
    /// score beats the best so far.
    /// </summary>
    public virtual void ReturnValue()
     {
         
     }

    public void FinishAllCardActions()
    {
        // After the remove request is added the actions list is non-empty, so subclass
        // CustomUpdate runs it instead of calling this again.
        GameManager.instance.pendingActions.Add(new CheckForMoveTriggeredLECRequest());
        actions.Add(new RemoveFactionCardRequest());
    }

    public override void CustomUpdateAsync()
    {
        if (!isInDeck && displayRotation == DisplayRotation.hand)
        {
            // A rate of 6.5 times deltaTime eases the hand angle toward angleOnHand.
            float newAngle = Mathf.LerpAngle(transform.localEulerAngles.z, angleOnHand, 6.5f * Time.deltaTime);
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, newAngle);
        }
        if (lookAt)
        {
            // The preview eases up to y -7 and fades in. The card's renderers get 1 minus the
            // preview alpha, so the small card fades out as the preview appears.
            float newY = Mathf.Lerp(bigFaction.transform.position.y, -7, 3f * Time.deltaTime);
            float newAlpha = Mathf.Lerp(bigFaction.color.a, 1, 8 * Time.deltaTime);
            bigFaction.transform.position = new Vector3(bigFaction.transform.position.x, newY, bigFaction.transform.position.z);
            bigFaction.color = new Color(1,1,1,newAlpha);
            rend.color = new Color(1, 1, 1, 1 - newAlpha);
            backRend.color = new Color(1, 1, 1, 1 - newAlpha);
        }
        // Every faction card checks for the release, so any button release hides the preview.
        if (Input.GetMouseButtonUp(0))
        {
            HideBigCard();
            if (isBeingDragged)
            {
                ConditionToPlay cond = gameObject.GetComponent<ConditionToPlay>();
                if (cond == null || cond.CanPlayRightNow())
                {
                    if (GameManager.instance.pendingActions[0].GetType() == typeof(FactPlayAction) && GameManager.instance.pendingActions[0].inProcess)
                    {
                        if (place == Place.hand)
                        {
                            // The bounds are strict, so a drop exactly on a board edge does not
                            // play the card.
                            if (transform.position.x > FactionManager.instance.boardMinBounds.x && transform.position.x < FactionManager.instance.boardMaxBounds.x && transform.position.y > FactionManager.instance.boardMinBounds.y && transform.position.y < FactionManager.instance.boardMaxBounds.y)
                            {
                                PlayFactionCard();
                            }
                        }
                        else if (place == Place.row)
                        {
                            ParticleManager.instance.clearRowParticles();
                            ParticleManager.instance.clearAreaParticles();
                            if (GetType().IsSubclassOf(typeof(LastingEffectCard)))
                            {
                                LastingEffectCard lec = (LastingEffectCard)this;
                                lec.DroppedInRow();
                            }
                        }
                    }
                } else
                {
                    GameObject.Find("InGameMessages").GetComponent<MessageManager>().SendLocalMessage("I can't play this faction card right now.", false);
                }
            }
            // Cleared after every release, whether or not the card was played.
            isBeingDragged = false;
        }
    }
   
    public void PlayFactionCard()
    {
        // Straight rotation stops the hand angle easing in CustomUpdateAsync.
        displayRotation = DisplayRotation.straight;
        MoWSoundManager.instance.PlayCardUpLightSound();
        AddFactionToPending();
        GameManager.instance.timeCounter = -1;
        FactionManager.instance.lastFactionPlayed = this;
        FactionManager.instance.AlignHands();
      
    }
}
