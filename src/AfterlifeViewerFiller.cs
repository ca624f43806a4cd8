/*
 * Shows the afterlife cards from CardManager in a fixed array of card views. Cards are built
 * either all at once through FillAfterlifeViewer or in batches driven by the state field. Setting
 * state to loading builds twenty cards per FixedUpdate over four steps and then marks the viewer
 * full. Setting it to unloading hides the views and returns to empty. The action flag decides
 * whether each built card shows its button.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfterlifeViewerFiller : MonoBehaviour
{
    public CanvasCommCardDesigner[] cards;
    public FillerStates state;
    public GameObject CanvasCommCardPrefab;
    /// <summary>
    /// Set by the state machine before loading; true builds each card with its button active.
    /// </summary>
    [HideInInspector]
    public bool action;

    /// <summary>
    /// Which batch of twenty the next loading step builds: 1 covers indexes 0 to 19 and 4 covers 60
    /// to 79, after which it wraps back to 1.
    /// </summary>
    int loaderCounter = 1;

    /// <summary>
    /// Runs one step per physics tick, so a full load of 80 cards spreads over four ticks.
    /// </summary>
    private void FixedUpdate()
    {
        switch (state)
        {
            case FillerStates.empty:
                break;

            case FillerStates.loading:
                Debug.Log("loaderCounter: " + loaderCounter);
                if (loaderCounter == 1)
                {
                    loaderCounter = 2;

                    // The bound on the card count stops a short list early. With 25 afterlife
                    // cards, step one builds 0 to 19, step two builds 20 to 24, and the last two
                    // steps build none.
                    for (int i = 0; i < 20 && i < CardManager.instance.afterlifeCards.Count; i++)
                    {
                        cards[i].gameObject.SetActive(true);
                        if (!action)
                        {
                            cards[i].BuildCard(CardManager.instance.afterlifeCards[i].GetComponent<CommunityCard>(), false);
                        }
                        else
                        {
                            cards[i].BuildCard(CardManager.instance.afterlifeCards[i].GetComponent<CommunityCard>(), true);
                        }
                    }
                }

                else if (loaderCounter == 2)
                {
                    loaderCounter = 3;

                    for (int i = 20; i < 40 && i < CardManager.instance.afterlifeCards.Count; i++)
                    {
                        cards[i].gameObject.SetActive(true);
                        if (!action)
                        {
                            cards[i].BuildCard(CardManager.instance.afterlifeCards[i].GetComponent<CommunityCard>(), false);
                        }
                        else
                        {
                            cards[i].BuildCard(CardManager.instance.afterlifeCards[i].GetComponent<CommunityCard>(), true);
                        }
                    }
                }

                else if (loaderCounter == 3)
                {
                    loaderCounter = 4;

                    for (int i = 40; i < 60 && i < CardManager.instance.afterlifeCards.Count; i++)
                    {
                        cards[i].gameObject.SetActive(true);
                        if (!action)
                        {
                            cards[i].BuildCard(CardManager.instance.afterlifeCards[i].GetComponent<CommunityCard>(), false);
                        }
                        else
                        {
                            cards[i].BuildCard(CardManager.instance.afterlifeCards[i].GetComponent<CommunityCard>(), true);
                        }
                    }
                }

                else if (loaderCounter == 4)
                {
                    loaderCounter = 1;

                    for (int i = 60; i < 80 && i < CardManager.instance.afterlifeCards.Count; i++)
                    {
                        cards[i].gameObject.SetActive(true);
                        if (!action)
                        {
                            cards[i].BuildCard(CardManager.instance.afterlifeCards[i].GetComponent<CommunityCard>(), false);
                        }
                        else
                        {
                            cards[i].BuildCard(CardManager.instance.afterlifeCards[i].GetComponent<CommunityCard>(), true);
                        }
                    }

                    // The viewer reports full only after the fourth batch, and the state machine's
                    // loading case waits for that.
                    state = FillerStates.full;
                }
                break;

            case FillerStates.full:
                break;

            // Unloading takes one tick and leads straight to empty.
            case FillerStates.unloading:
                ClearAfterlifeViewer();
                state = FillerStates.empty;
                break;
        }
    }

    /// <summary>
    /// Hides all 80 views, whether they were built or not.
    /// </summary>
    void ClearAfterlifeViewer()
    {
        for (int i = 0; i < 80; i++)
        {
            cards[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds every afterlife card at once after hiding the old ones, and leaves state untouched.
    /// The custom button text is passed only in action mode; otherwise the card keeps its default.
    /// </summary>
    public void FillAfterlifeViewer(bool _action = false, string _buttonText = "REVIVE")
    {
        ClearAfterlifeViewer();

        for (int i = 0; i < CardManager.instance.afterlifeCards.Count; i++)
        {
            cards[i].gameObject.SetActive(true);
            if (!_action)
            {
                cards[i].BuildCard(CardManager.instance.afterlifeCards[i].GetComponent<CommunityCard>(), false);
            }
            else
            {
                cards[i].BuildCard(CardManager.instance.afterlifeCards[i].GetComponent<CommunityCard>(), true, _buttonText);
            }
        }
    }
}
