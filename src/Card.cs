/*
 * Drives how a card object looks and moves on the board, frame by frame. Each Update while the
 * card is out of the deck first eases its rotation toward the face and rotation held in
 * displayFace and displayRotation. It then moves and scales the card according to the current
 * DisplaySize state. Other code sets the target position field and DisplSize. Update compares
 * DisplSize with the value it recorded last frame to start the rising and falling animations while
 * the game waits for the AI, and some states advance by themselves (upAnim to iaDrag, droppedInRow
 * to downAnim to normal, smallSlow to a row size). Subclasses add per-frame work through
 * CustomUpdateAsync, which runs after all movement and before the frame's state is recorded.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Card : MonoBehaviour
{
    /// <summary>
    /// Uniform scale forced on the card on every frame that isBeingDragged is true.
    /// </summary>
    protected static readonly float dragSize = 1.25f;
    protected static readonly float dragPercent = 0.8f;

    [Header("Card fields")]
    public string cardID;

    [HideInInspector]
    public bool possibleSelect;

    /// <summary>
    /// DisplSize as it stood at the end of the last out-of-deck Update; it is compared at the top
    /// of Update to notice state changes made by other code between frames.
    /// </summary>
    [HideInInspector]
    public DisplaySize prevDisplaySize;
    DisplaySize displaySize;
    public DisplaySize DisplSize
    {
        get { return displaySize; }
        set {

            if(value == DisplaySize.normal && this.GetType() == typeof(CommunityCard))
            {
                System.Diagnostics.StackTrace myStack = new System.Diagnostics.StackTrace();
            }
            displaySize = value;


            
        }

    }

    [HideInInspector]
    public DisplayRotation displayRotation;

    [HideInInspector]
    public DisplayFace displayFace;

    [HideInInspector]
    public bool isBeingDragged;
    /// <summary>
    /// Horizontal drag speed; while dragging it is multiplied by 1000 to get the target tilt angle
    /// in degrees.
    /// </summary>
    [HideInInspector]
    public float xDragVelocity;
    [HideInInspector]
    public float yDragVelocity;
    [HideInInspector]
    public Vector3 position;
    protected SpriteRenderer sprButtonChild;
    protected TextMesh txtButtonChild;
    protected ParticleSystem basicCardParticles;
    protected CardParticleGeneric cardParticleGeneric2;

    /// <summary>
    /// Uniform scale reached by the big, bigRight, show, showTop and showBot states, so a card of
    /// size 1 grows to 2.35.
    /// </summary>
    static readonly protected float bigCardScale = 2.35f;

    /// <summary>
    /// Tilt carried from one dragged frame to the next, so it can change by at most 5 degrees per
    /// frame.
    /// </summary>
    private float lerpAngleY;

    [HideInInspector]
    public Transform myTransform;

    /// <summary>
    /// While true, Update does nothing, so a card in the deck keeps whatever transform it already
    /// has.
    /// </summary>
    [HideInInspector]
    public bool isInDeck = true;
    [HideInInspector]
    public bool isInDeckOld = true;

    [HideInInspector]
    public float speed = 1;    

    /// <summary>
    /// Caches child components by index, so the card object needs at least four children: a
    /// particle system with CardParticleGeneric at index 1, a SpriteRenderer at 2 and a TextMesh at
    /// 3. Strict subclasses of FactionCard, but not FactionCard itself, also get a fresh action
    /// list and their renderer here.
    /// </summary>
    void Awake ()
    {
        if (GetType().IsSubclassOf(typeof(FactionCard)))
        {
            var card = (FactionCard)this;
            card.actions = new List<MoWAction>();
            card.rend = GetComponent<SpriteRenderer>();

            if(GetType() == typeof(EmptyFactionCard))
            {
                card.cardName = "EmptyFactionCard";
            }
        }

        sprButtonChild = transform.GetChild(2).GetComponent<SpriteRenderer>();
        txtButtonChild = transform.GetChild(3).GetComponent<TextMesh>();
        basicCardParticles = transform.GetChild(1).GetComponent<ParticleSystem>();
        cardParticleGeneric2 = basicCardParticles.gameObject.GetComponent<CardParticleGeneric>();

        myTransform = GetComponent<Transform>();
    }

    public void Update()
    {
        if(isInDeck)
        {

        }
        else
        {

            // prevDisplaySize is written at the end of every out-of-deck Update, so this check
            // only sees changes made by other code between frames. While GameManager waits for the
            // AI, a change from normal to iaDrag becomes the rising upAnim, and a change from
            // iaDrag to normal becomes the falling downAnim.
            if(prevDisplaySize != DisplSize)
            {
                // TO BIG
                if (prevDisplaySize == DisplaySize.normal && DisplSize == DisplaySize.iaDrag)
                {
                    if (GameManager.instance.waitingForAI)
                    {
                        DisplSize = DisplaySize.upAnim;
                    }
                }
                // TO SMALL
                else if (prevDisplaySize == DisplaySize.iaDrag && DisplSize == DisplaySize.normal)
                {
                    if (GameManager.instance.waitingForAI)
                    {
                        DisplSize = DisplaySize.downAnim;
                    }
                } 
            }

            //angle for the horizontal axis
            float actualAngleHori = myTransform.eulerAngles.y;

            //angle for the vertical axis
            float actualAngleVert = myTransform.eulerAngles.z;

            if (displayFace == DisplayFace.front && isBeingDragged == false)
            {
                // LerpAngle takes the shorter way round 360 degrees. At 60 frames per second, 4.8
                // * deltaTime is 0.08, so each frame closes 8% of the remaining angle. The face
                // values map to y angles 0, 90, 180 and 270, and nothing eases while the card is
                // dragged.
                actualAngleHori = Mathf.LerpAngle(actualAngleHori, 0, 4.8f * Time.deltaTime);
            }
            else if (displayFace == DisplayFace.halfBack && isBeingDragged == false)
            {
                actualAngleHori = Mathf.LerpAngle(actualAngleHori, 90, 4.8f * Time.deltaTime);
            }
            else if (displayFace == DisplayFace.back && isBeingDragged == false)
            {
                actualAngleHori = Mathf.LerpAngle(actualAngleHori, 180, 4.8f * Time.deltaTime);
            }
            else if (displayFace == DisplayFace.halfFront && isBeingDragged == false)
            {
                actualAngleHori = Mathf.LerpAngle(actualAngleHori, 270, 4.8f * Time.deltaTime);
            }

            if (displayRotation == DisplayRotation.straight && isBeingDragged == false)
            {
                // The rotation values map to z angles of 0 for straight and 90 for rotated.
                actualAngleVert = Mathf.LerpAngle(actualAngleVert, 0, 4.8f * Time.deltaTime);
            }
            else if (displayRotation == DisplayRotation.rotated && isBeingDragged == false)
            {
                actualAngleVert = Mathf.LerpAngle(actualAngleVert, 90, 4.8f * Time.deltaTime);
            }

            // Written back before the size states run, so the upAnim block below reads the already
            // eased y angle.
            myTransform.rotation = Quaternion.Euler(myTransform.eulerAngles.x, actualAngleHori, actualAngleVert);

            if (DisplSize == DisplaySize.upAnim)
            {
                // Uses plain Lerp rather than LerpAngle, easing toward a 45 degree y tilt at 10 *
                // deltaTime per frame.
                var auxAngle = Mathf.Lerp(myTransform.eulerAngles.y, 45, 10 * Time.deltaTime);

                myTransform.rotation = Quaternion.Euler(myTransform.eulerAngles.x, auxAngle, myTransform.eulerAngles.z);

                // Tests the quaternion's y component, not an angle: 0.25 is a turn of about 29
                // degrees about y (2 * asin 0.25). The iaDrag block below is a separate if, so it
                // runs in this same frame once the switch happens.
                if (myTransform.rotation.y > 0.25f)
                {
                    DisplSize = DisplaySize.iaDrag;
                }

                myTransform.localScale = Vector3.Lerp(myTransform.localScale, new Vector3(1f, 1f, 1f), 4f * Time.deltaTime);
                // While rising, z is pulled to -5; iaDrag and downAnim aim instead at -6 + y / 25.
                myTransform.position = Vector3.Lerp(myTransform.position, new Vector3(position.x, position.y, -5), 6.5f * Time.deltaTime);

                sprButtonChild.gameObject.SetActive(false);
                txtButtonChild.gameObject.SetActive(false);

            }
            else if (DisplSize == DisplaySize.downAnim)
            {
                // The target z depends on the current height: at y = 50 it is -6 + 2 = -4.
                Vector3 dist = new Vector3(position.x,
                                position.y, -6 + myTransform.position.y / 25);

                myTransform.position = Vector3.Lerp(myTransform.position, dist, 3.5f * Time.deltaTime);
                myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one, 3.5f * Time.deltaTime);

                sprButtonChild.gameObject.SetActive(false);
                txtButtonChild.gameObject.SetActive(false);

                // Compares the lengths of the two vectors, not the distance between the points.
                // The animation ends, and the card returns to normal, once those lengths differ by
                // less than 0.5.
                if ((dist.magnitude - myTransform.position.magnitude) < 0.5f)
                {
                    if ((dist.magnitude - myTransform.position.magnitude) > -0.5f)
                    {
                        DisplSize = DisplaySize.normal;
                    }
                }
            }

            // Covers iaDrag set by other code and iaDrag reached from upAnim in this same frame.
            // The card follows position in x and y with the same height-based z as downAnim, and
            // its button sprite and text are hidden.
            if (DisplSize == DisplaySize.iaDrag)
            {
                myTransform.localScale = Vector3.Lerp(myTransform.localScale, new Vector3(1f, 1f, 1f), 4f * Time.deltaTime);
                myTransform.position = Vector3.Lerp(myTransform.position, new Vector3(position.x, position.y,
                                -6 + myTransform.position.y / 25), 6.5f * Time.deltaTime);

                sprButtonChild.gameObject.SetActive(false);
                txtButtonChild.gameObject.SetActive(false);
            }

            if (DisplSize == DisplaySize.big)
            {
                // Every enlarged, show, highlight and small row state switches the card's
                // particles to none.
                if (cardParticleGeneric2.cardParticleState != CardParticleState.none)
                {
                    cardParticleGeneric2.cardParticleState = CardParticleState.none;
                }
                // big eases to CardManager's front position; bigRight eases to the show position
                // shifted 40 units in x.
                myTransform.position = Vector3.Lerp(myTransform.position, CardManager.instance.frontPosition, 6.5f * Time.deltaTime);
                myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one * bigCardScale, 6.5f * Time.deltaTime);
            }
            else if (DisplSize == DisplaySize.bigRight)
            {
                if (cardParticleGeneric2.cardParticleState != CardParticleState.none)
                {
                    cardParticleGeneric2.cardParticleState = CardParticleState.none;
                }
                myTransform.position = Vector3.Lerp(myTransform.position, CardManager.instance.showPosition + new Vector3(40, 0, 0), 6.5f * Time.deltaTime);
                myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one * bigCardScale, 6.5f * Time.deltaTime);
            }
            else if (DisplSize == DisplaySize.show)
            {
                if (cardParticleGeneric2.cardParticleState != CardParticleState.none)
                {
                    cardParticleGeneric2.cardParticleState = CardParticleState.none;
                }
                myTransform.position = Vector3.Lerp(myTransform.position, CardManager.instance.showPosition, 6.5f * Time.deltaTime);
                myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one * bigCardScale, 6.5f * Time.deltaTime);
            }
            else if (DisplSize == DisplaySize.showTop)
            {
                if (cardParticleGeneric2.cardParticleState != CardParticleState.none)
                {
                    cardParticleGeneric2.cardParticleState = CardParticleState.none;
                }
                // rotation.x is the quaternion component, so any nonzero value snaps the card
                // upright to the identity rotation.
                if (myTransform.rotation.x != 0)
                {
                    myTransform.rotation = Quaternion.Euler(0, 0, 0);
                }

                // showTop sits 0.3 below the show position; showBot sits 8.3 below it and 0.1
                // nearer in z, which puts the two 8 units apart vertically.
                myTransform.position = Vector3.Lerp(myTransform.position, CardManager.instance.showPosition + new Vector3(0, -0.3f, 0), 6.5f * Time.deltaTime);
                myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one * bigCardScale, 6.5f * Time.deltaTime);
            }
            else if (DisplSize == DisplaySize.showBot)
            {
                if (cardParticleGeneric2.cardParticleState != CardParticleState.none)
                {
                    cardParticleGeneric2.cardParticleState = CardParticleState.none;
                }
                if (myTransform.rotation.x != 0)
                {
                    myTransform.rotation = Quaternion.Euler(0, 0, 0);
                }

                myTransform.position = Vector3.Lerp(myTransform.position, CardManager.instance.showPosition + new Vector3(0, -8.3f, -0.1f), 6.5f * Time.deltaTime);
                myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one * bigCardScale, 6.5f * Time.deltaTime);
            }
            else if (DisplSize == DisplaySize.highlight)
            {
                if (cardParticleGeneric2.cardParticleState != CardParticleState.none)
                {
                    cardParticleGeneric2.cardParticleState = CardParticleState.none;
                }

                myTransform.position = Vector3.Lerp(myTransform.position, position, 6.5f * Time.deltaTime);
                // highlight keeps the card at its own position but grows it to 1.2, at the slower
                // rate of 3 * deltaTime.
                myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one * 1.2f, 3f * Time.deltaTime);
            }
            else if (DisplSize == DisplaySize.smallCommRow)
            {
                if (cardParticleGeneric2.cardParticleState != CardParticleState.none)
                {
                    cardParticleGeneric2.cardParticleState = CardParticleState.none;
                }
                myTransform.position = Vector3.Lerp(myTransform.position, position, 6.5f * Time.deltaTime);
                // Community row cards shrink to 0.8 and faction row cards to 0.7.
                myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one * 0.8f, 6.5f * Time.deltaTime);

            }
            else if (DisplSize == DisplaySize.smallFactRow)
            {
                if (cardParticleGeneric2.cardParticleState != CardParticleState.none)
                {
                    cardParticleGeneric2.cardParticleState = CardParticleState.none;
                }
                myTransform.position = Vector3.Lerp(myTransform.position, position, 6.5f * Time.deltaTime);
                myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one * 0.7f, 6.5f * Time.deltaTime);

            }
            else if (DisplSize == DisplaySize.smallSlow)
            {
                if (cardParticleGeneric2.cardParticleState != CardParticleState.none)
                {
                    cardParticleGeneric2.cardParticleState = CardParticleState.none;
                }

                // smallSlow returns to unit scale at the faster 7.5 * deltaTime, then hands off to
                // a row size.
                myTransform.position = Vector3.Lerp(myTransform.position, position, 7.5f * Time.deltaTime);
                myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one, 7.5f * Time.deltaTime);


                // Once scale x drops below 1.01 the card settles. Community cards become
                // smallCommRow. Faction cards whose script derives from LastingEffectCard become
                // smallFactRow if requiresDraw is set, and normal otherwise. Any other faction
                // card stays in smallSlow.
                if (myTransform.localScale.x < 1.01f)
                {
                    if (GetComponent<CardComp>().cardType == CardType.community)
                    {
                        DisplSize = DisplaySize.smallCommRow;
                    }
                    else if (GetComponent<CardComp>().cardType == CardType.faction)
                    {
                        if (GetComponent<FactionCard>().GetType().IsSubclassOf(typeof(LastingEffectCard)))
                        {
                            var cardScript = GetComponent<LastingEffectCard>();

                            if (cardScript.requiresDraw == true)
                            {
                                DisplSize = DisplaySize.smallFactRow;
                            }
                            else
                            {
                                DisplSize = DisplaySize.normal;
                            }
                        }

                    }
                }
            }
            else if (DisplSize == DisplaySize.droppedInRow)
            {
                // droppedInRow lasts a single frame and is turned into downAnim, so the card sinks
                // back into its row.
                DisplSize = DisplaySize.downAnim;
            }
            else
            {
                // Every state not matched above ends up here, including normal, drag, upAnim,
                // downAnim and iaDrag.
                if (!isBeingDragged)
                {
                    // For any scale other than exactly one, the step factor is divided by the
                    // distance to position, so a card farther away moves a smaller fraction per
                    // frame. With deltaTime 0.02, a card 10 units away gets t = 6.5 * 0.02 * 50 /
                    // 10 = 0.65, and one 100 units away gets 0.065. At distance 0 the factor is
                    // infinite; Lerp clamps it to 1, so the card lands on position.
                    if (Mathf.Abs(myTransform.localScale.magnitude - Vector3.one.magnitude) > 0)
                    {
                        // iaDrag has already been moved by its own block above.
                        if (DisplSize == DisplaySize.iaDrag)
                        {
                        }
                        else
                        {
                            myTransform.position = Vector3.Lerp(myTransform.position, position, 6.5f * Time.deltaTime * 50f / Vector3.Distance(position, myTransform.position));

                            myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one, 6.5f * Time.deltaTime * 50f / Vector3.Distance(position, myTransform.position));
                        }
                    }
                    else
                    {
                        if (DisplSize == DisplaySize.iaDrag)
                        {
                        }
                        else
                        {
                            // At unit scale the card eases at a fixed rate, and its button sprite
                            // and text are hidden.
                            myTransform.position = Vector3.Lerp(myTransform.position, position, 6.5f * Time.deltaTime);
                            myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one, 6.5f * Time.deltaTime);

                            sprButtonChild.gameObject.SetActive(false);
                            txtButtonChild.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    // Dragging overrides any state: the card is forced to drag size and pulled to
                    // z -10, the lowest z used in this file.
                    DisplSize = DisplaySize.drag;

                    myTransform.localScale = new Vector3(Card.dragSize, dragSize, dragSize);
                    myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, -10);

                    // The tilt target is xDragVelocity * 1000 degrees, so 0.02 gives 20. Each
                    // frame the tilt may move at most 5 degrees from last frame's value, and it is
                    // then kept within -55 to 55.
                    lerpAngleY = Mathf.Clamp(Mathf.Lerp(myTransform.eulerAngles.x, xDragVelocity * 1000, 1f * Time.deltaTime), lerpAngleY - 5, lerpAngleY + 5);

                    lerpAngleY = Mathf.Clamp(lerpAngleY, -55, 55);

                    myTransform.rotation = Quaternion.Euler(myTransform.localRotation.x, lerpAngleY, 0f);
                }
            }

            // Runs after all movement. A DisplSize change made in the hook is recorded as
            // prevDisplaySize just below, so it does not trigger the transition check at the top
            // of the next frame.
            CustomUpdateAsync();

            isInDeckOld = isInDeck;
            prevDisplaySize = DisplSize;
        }
    }

    /// <summary>
    /// Empty per-frame hook for subclasses; it is called only while the card is out of the deck.
    /// </summary>
    public virtual void CustomUpdateAsync()
    {
        
    }
}
