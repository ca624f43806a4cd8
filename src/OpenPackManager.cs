/*
 * Runs the pack-opening window as a chain of VideoPlayer steps picked by currentVideo: 0 is the
 * selector, 1 waits for the open button, and 2 is the card-flip video. OpenPack asks the server
 * for the pack's card IDs, spawns a PackCard per known ID under cardsPivot, and waits for the flip
 * video to clear openingAnimation before moving the pivot on. The player then picks exactly three
 * cards, and RotateAllCards pays DNA for duplicates, unlocks the rest and flips every card.
 * RestorePackWindow replays a pending pack from PlayerData without a request, and the open/close
 * coroutines cross-fade the score texts against the borders.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Video;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// This class handles the Open Pack window, and its whole animation
/// </summary>
public class OpenPackManager : MonoBehaviour
{
    /// <summary>
    /// Stops OpenPackWindow from replaying its opening animation while the window is already up.
    /// </summary>
    private bool windowIsOpen;
    // counters for opened packs and for action, neutral, epic and legendary cards
    public int PacksOpenedCounter;

    /// <summary>
    /// These rarity tallies only grow in this class, so they add up across every pack opened or
    /// restored.
    /// </summary>
    public int actions;
    public int neutrals;
    public int epics;
    public int legendarys;

    public Text[] scrollBarTexts;

    // UI texts and images
    public GameObject selector;
    /// <summary>
    /// Indexed by currentVideo. SwitchCurrentVideo keeps exactly the step at that index active.
    /// </summary>
    public VideoPlayer[] steps;
    public GameObject ui;
    public Image[] borders;

    public GameObject openButton;
    public GameObject confirmButton;
    public GameObject continueButton;
    public GameObject openAnotherPackButton;
    public GameObject backButton;

    public int currentVideo;

    //Cards
    public Transform cardsPivot;
    public GameObject cardObj;
    public PackCard[] allCards;


    /// <summary>
    /// Set just before the flip video starts and cleared when that video ends. Both card-spawning
    /// coroutines poll it before moving the cards.
    /// </summary>
    private bool openingAnimation;

    /// <summary>
    /// Recomputed from the cards' selected flags on each selection, and held to at most three.
    /// </summary>
    private int selectedCardsCount;

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so the handler is attached once per enable and not
        // stacked.
        for (int i = 0; i < steps.Length; i++) steps[i].loopPointReached += EndVideoPoint; // Add the EndVideoPoint function to the video end point
    }

    private void OnDisable()
    {
        for (int i = 0; i < steps.Length; i++) steps[i].loopPointReached -= EndVideoPoint; // Remove function
    }

    private void EndVideoPoint(VideoPlayer vp) // This function is called when a VideoPlayer reaches its end frame
    {
        // The step to act on comes from currentVideo, not from vp, so the end of video 1 does
        // nothing here.
        if (currentVideo == 0) // If it is the "selector" video, play the next
        {
            currentVideo = 1;
            SwitchCurrentVideo();
            openButton.SetActive(true);
            backButton.SetActive(true);
        }
        else if (currentVideo == 2) // If it is the "flip card" video, stop the flip card loop
        {
            openingAnimation = false;
        }
    }

    // Open the pack: start the animation and call the server to update the database and send the packet
    public void OpenPack()
    {
        openButton.SetActive(false);
        backButton.SetActive(false);
        StartCoroutine(GetCardsInPack());
    }

    public IEnumerator GetCardsInPack()
    {
        openingAnimation = true;
        // OpenPack is only offered while currentVideo is 1, so this steps to 2, the flip video.
        currentVideo++;
        SwitchCurrentVideo();

        // It counts up before the request, so a failed request still counts as an opened pack.
        PacksOpenedCounter++;

        // We create the request and call the server to update the database with opened pack and to receive the ids of the cards contained in the opened pack
        UnityWebRequest www = UnityWebRequest.Post(NetworkManager.instance.databaseURL + "store/open_carbon_pack/" + PlayerData.instance.localPlayer.playerName, "5");
        // In seconds. A timeout lands in the error branch below.
        www.timeout = 5;
        Debug.Log("MANDE A RECIBIR CARTAS A LA DB");
        yield return www.SendWebRequest();

        // On failure the window closes through the alert callback, and packages is left unchanged.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
            MowAlertManager.CreateAlert("ERROR", "There was an error openning the pack.", ClosePackWindow);
        }
        else
        {
            Debug.Log("YA RECIBI LAS CARTAS");
            PlayerData.instance.localPlayer.packages--;
            PlayerData.instance.UpdateDynamicsTxt();

            // The slot index follows the ID's place in the list. Unknown IDs leave null gaps,
            // which FindAll removes afterwards.
            allCards = new PackCard[5];
            // Drops the final character and the first 12 characters, so only the inner object is
            // handed to JsonUtility. The server reply must be wrapped in exactly that way.
            string responseString = www.downloadHandler.text.Substring(0, www.downloadHandler.text.Length - 1);
            responseString = responseString.Remove(0, 12);
            var response = JsonUtility.FromJson<CardsInPackResponse>(responseString);

            // cards is a comma-separated list of card IDs.
            string[] cardsStr = response.cards.Split(',');

            for (int i = 0; i < cardsStr.Length; i++)
            {
                FactionCard remoteCard = PlayerData.instance.GetFactionCardFromID(cardsStr[i]);
                // Create a card from with the same ID in the packet card position
                if (remoteCard != null)
                {
                    if (remoteCard.rarity == Rarities.action) actions++;
                    else if (remoteCard.rarity == Rarities.epic) epics++;
                    else if (remoteCard.rarity == Rarities.neutral) neutrals++;
                    else if (remoteCard.rarity == Rarities.legendary) legendarys++;
                    
                    PackCard packCard = Instantiate(cardObj, cardsPivot).GetComponent<PackCard>();
                    packCard.UpdateCardArt(remoteCard);
                    allCards[i] = packCard;
                }
            }
            // Compacting leaves only spawned cards, so later loops can read allCards[i] without
            // null checks.
            allCards = Array.FindAll(allCards, card => card != null);

            // Cards are spawned during the flip video, but they only move once EndVideoPoint
            // clears the flag.
            while (openingAnimation) // Wait until the flip card animation is over
            {
                Debug.Log("openingAnimation");
                yield return new WaitForEndOfFrame();
            }

            cardsPivot.GetComponent<ObjectMovement>().MoveToNextPoint();

            Debug.Log("Packs: " + PacksOpenedCounter + " | Actions: " + actions + " | Neutrals: " + neutrals + " | Epics: " + epics + " | Legendarys: " + legendarys);
        }
    }

    /// <summary>
    /// Jumps straight to the flip stage: borders are set to opaque and the score texts are hidden
    /// without the cross-fade, and no server call or package decrement is made.
    /// </summary>
    public void RestorePackWindow()
    {
        windowIsOpen = true;
        backButton.SetActive(false);
        confirmButton.SetActive(false);
        continueButton.SetActive(false);
        gameObject.SetActive(true);

        // deactivating score texts
        for (int j = 0; j < scrollBarTexts.Length; j++)
        {
            scrollBarTexts[j].gameObject.SetActive(false);
        }

        // activating and colouring image borders
        for (int j = 0; j < borders.Length; j++)
        {
            borders[j].color = new Color(0f, 0f, 0f, 1f);
            borders[j].gameObject.SetActive(true);
        }

        // opening and starting video
        openingAnimation = true;
        currentVideo = 2;
        SwitchCurrentVideo();

        StartCoroutine(_RestorePackWindow());
    }

    private IEnumerator _RestorePackWindow()
    {
        allCards = new PackCard[5];

        // Always reads the first pending pack, which must exist.
        string[] cards = PlayerData.instance.pendingPacks[0].random_cards.Split(',');
        for (int i = 0; i < cards.Length; i++)
        {
            FactionCard remoteCard = PlayerData.instance.GetFactionCardFromID(cards[i]);
            if (remoteCard == null) continue;
            // Create a card from with the same ID in the packet card position
            if (remoteCard.rarity == Rarities.action) actions++;
            else if (remoteCard.rarity == Rarities.epic) epics++;
            else if (remoteCard.rarity == Rarities.neutral) neutrals++;
            else if (remoteCard.rarity == Rarities.legendary) legendarys++;

            PackCard packCard = Instantiate(cardObj, cardsPivot).GetComponent<PackCard>();
            packCard.UpdateCardArt(remoteCard);
            allCards[i] = packCard;
        }
        allCards = Array.FindAll(allCards, card => card != null);

        while (openingAnimation) // Wait until the flip card animation is over
        {
            yield return new WaitForEndOfFrame();
        }

        cardsPivot.GetComponent<ObjectMovement>().MoveToNextPoint();
    }

    // Open the manager window and reset the buttons active state
    public void OpenPackWindow()
    {
        // Cards and buttons are reset only when the window was closed, but windowIsOpen is set
        // either way.
        if (!windowIsOpen)
        {
            selectedCardsCount = 0;
            if (allCards != null)
            {
                for (int j = 0; j < allCards.Length; j++)
                {
                    if (allCards[j] != null)
                    {
                        Destroy(allCards[j].gameObject);
                    }
                }
            }

            // deactivating buttons
            confirmButton.SetActive(false);
            continueButton.SetActive(false);
            openAnotherPackButton.SetActive(false);

            // opening "selector" video
            currentVideo = 0;
            gameObject.SetActive(true);
            // Shows only the selector step, fully transparent, so _OpenWindowAnim can fade it in.
            for (int i = 0; i < steps.Length; i++) steps[i].gameObject.SetActive(false);
            steps[0].gameObject.SetActive(true);
            steps[0].GetComponent<RawImage>().color = new Color(1, 1, 1, 0);

            // deactivating openning animation for "selector" video
            steps[0].playbackSpeed = 0;
            StartCoroutine(_OpenWindowAnim());
        }

        windowIsOpen = true;
    }

    public void ClosePackWindow()
    {
        windowIsOpen = false;
        StartCoroutine(_CloseWindowAnim());
        // Advances the pivot at once, and _CloseWindowAnim later resets it to point 0.
        cardsPivot.GetComponent<ObjectMovement>().MoveToNextPoint();
    }

    public void Continue()
    {
        StartCoroutine(_Continue());
    }

    public IEnumerator _Continue()
    {
        continueButton.SetActive(false);
        backButton.SetActive(false);
        openAnotherPackButton.SetActive(false);
        // Two advances one second apart, first to move the cards away and then the second one,
        // before the cards are destroyed.
        cardsPivot.GetComponent<ObjectMovement>().MoveToNextPoint();
        yield return new WaitForSeconds(1);

        cardsPivot.GetComponent<ObjectMovement>().MoveToNextPoint();

        // Going back to the selector means that when it ends, EndVideoPoint moves to step 1 and
        // shows the open and back buttons again.
        currentVideo = 0;
        if (allCards != null)
        {
            for (int j = 0; j < allCards.Length; j++)
            {
                if (allCards[j] != null)
                {
                    Destroy(allCards[j].gameObject);
                }
            }
        }
        // Cards are destroyed before this reset, so the next pack starts with nothing selected.
        selectedCardsCount = 0;

        SwitchCurrentVideo();
    }

    public IEnumerator _OpenWindowAnim()
    {
        selector.SetActive(false);

        float elapsedTime = 0.0f;
        float duration = 0.2f; // lenght in time of the animation
        RawImage image = steps[0].GetComponent<RawImage>();

        // activating image borders
        for (int j = 0; j < borders.Length; j++)
        {
            borders[j].gameObject.SetActive(true);
        }

        // fading out the score texts while fading in the borders
        while (elapsedTime < duration)
        {
            // Progress is elapsed / 0.2 s. At 0.1 s the selector and borders are at alpha 0.5 and
            // the score texts at 0.5.
            float lerp = Mathf.Lerp(0, 1, (elapsedTime / duration)); // Normal lerp

            image.color = new Color(1, 1, 1, lerp);
            for (int j = 0; j < scrollBarTexts.Length; j++)
            {
                scrollBarTexts[j].color = new Color(scrollBarTexts[j].color.r, scrollBarTexts[j].color.g, scrollBarTexts[j].color.b, 1-lerp);
            }

            for (int j = 0; j < borders.Length; j++)
            {
                borders[j].color = new Color(0f, 0f, 0f, lerp);
            }

            elapsedTime += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        // The last loop frame can stop short of 1, so the end values are set explicitly.
        image.color = new Color(1, 1, 1, 1);

        // deactivating all score texts
        for (int j = 0; j < scrollBarTexts.Length; j++)
        {
            scrollBarTexts[j].color = new Color(scrollBarTexts[j].color.r, scrollBarTexts[j].color.g, scrollBarTexts[j].color.b, 0f);
            scrollBarTexts[j].gameObject.SetActive(false);
        }

        // coloring image borders
        for (int j = 0; j < borders.Length; j++)
        {
            borders[j].color = new Color(0f, 0f, 0f, 1f);
        }

        // The half-second pause gives the fade time to settle before the selector video plays and
        // the UI appears.
        yield return new WaitForSeconds(0.5f);

        // activating animation and UI
        steps[0].playbackSpeed = 1;
        ui.SetActive(true);
    }

    public IEnumerator _CloseWindowAnim()
    {
        ui.SetActive(false);

        float elapsedTime = 0.0f;
        float duration = 0.2f;
        RawImage image = steps[0].GetComponent<RawImage>();

        // activating texts
        for (int j = 0; j < scrollBarTexts.Length; j++)
        {
            scrollBarTexts[j].gameObject.SetActive(true);
        }

        // fading in the score texts while fading out the borders
        while (elapsedTime < duration)
        {
            // The reverse ramp, from 1 to 0. At 0.05 s the selector and borders are at 0.75 and
            // the score texts at 0.25.
            float lerp = Mathf.Lerp(1, 0, (elapsedTime / duration));

            image.color = new Color(1, 1, 1, lerp);

            for (int j = 0; j < scrollBarTexts.Length; j++)
            {
                scrollBarTexts[j].color = new Color(scrollBarTexts[j].color.r, scrollBarTexts[j].color.g, scrollBarTexts[j].color.b, 1 - lerp);
            }

            for (int j = 0; j < borders.Length; j++)
            {
                borders[j].color = new Color(0f, 0f, 0f, lerp);
            }

            elapsedTime += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        // activating all score texts
        for (int j = 0; j < scrollBarTexts.Length; j++)
        {
            scrollBarTexts[j].color = new Color(scrollBarTexts[j].color.r, scrollBarTexts[j].color.g, scrollBarTexts[j].color.b, 1f);
        }

        // deactivating image borders
        for (int j = 0; j < borders.Length; j++)
        {
            borders[j].color = new Color(0f, 0f, 0f, 0f);
            borders[j].gameObject.SetActive(false);
        }

        // hiding the "selector" video
        image.color = new Color(1, 1, 1, 0);
        // Deactivating stops this coroutine at its next yield. None follows, so the remaining
        // lines still run.
        gameObject.SetActive(false);
        openButton.SetActive(false);

        cardsPivot.GetComponent<ObjectMovement>().MoveToPoint(0);
        // activating the "seletor" animation
        selector.SetActive(true);
    }

    /// <summary>
    /// Cards are matched by ID, so cards sharing an ID count as the same one. The flags are changed
    /// on _card itself.
    /// </summary>
    public void SelectOrDeselectCard(PackCard _card)
    {
        bool deselect = false;
        for (int i = 0; i < allCards.Length; i++)
        {
            if (allCards[i].ID == _card.ID)
            {
                if (allCards[i].selected)
                {
                    deselect = true;
                    _card.selected = false;
                    _card.highlight.SetActive(false);
                    confirmButton.SetActive(false);
                    break;
                }                
            }
        }
        if (!deselect)
        {
            // A new selection is refused once three cards are chosen, and the card's ID must be in
            // allCards.
            if (selectedCardsCount < 3)
            {
                for (int i = 0; i < allCards.Length; i++)
                {
                    if (allCards[i].ID == _card.ID)
                    {
                        _card.selected = true;
                        _card.highlight.SetActive(true);
                        break;
                    }
                }
            }
        }
        // The count is rebuilt from the flags. The confirm button appears only when it reaches 3,
        // and deselecting hides it again.
        selectedCardsCount = 0;
        for (int i = 0; i < allCards.Length; i++)
        {
            if (allCards[i].selected) selectedCardsCount++;
            if (selectedCardsCount == 3) confirmButton.SetActive(true);
        }
    }

    public void RotateAllCards()
    {
        string cardsToServer = string.Empty;

        int newDNA = 0;
        for (int i = 0; i < allCards.Length; i++)
        {
            if (allCards[i].selected)
            {
                bool isPresent = false;
                for (int j = 0; j < PlayerData.instance.unlockedCards.Count; j++)
                {
                    // The card counts as a duplicate if its ID is already unlocked. That includes
                    // an ID added by an earlier card in this same loop.
                    if (PlayerData.instance.unlockedCards[j] == allCards[i].ID)
                    {
                        isPresent = true;
                    }
                }
                if (isPresent)
                {
                    allCards[i].duplicatedAnim.SetActive(true);
                    // DNA per duplicate by rarity: action 5, neutral 10, epic 20, legendary 40.
                    // For example, an owned epic plus two new cards A and B give 20 DNA and the
                    // list "A,B".
                    if(allCards[i].rarity == Rarities.action)
                    {
                        allCards[i].dnaText.text = "Duplicated \n +5 DNA";
                        newDNA += 5;
                    }
                    else if (allCards[i].rarity == Rarities.neutral)
                    {
                        allCards[i].dnaText.text = "Duplicated \n +10 DNA";
                        newDNA += 10;
                    }
                    else if (allCards[i].rarity == Rarities.epic)
                    {
                        allCards[i].dnaText.text = "Duplicated \n +20 DNA";
                        newDNA += 20;
                    }
                    else if (allCards[i].rarity == Rarities.legendary)
                    {
                        allCards[i].dnaText.text = "Duplicated \n +40 DNA";
                        newDNA += 40;
                    }
                }
                else
                {
                    cardsToServer += allCards[i].ID + ",";
                    PlayerData.instance.unlockedCards.Add(allCards[i].ID);
                }
            }
        }
        // Removes the trailing comma left by the loop.
        if (cardsToServer != string.Empty) cardsToServer = cardsToServer.Substring(0, (cardsToServer.Length - 1));

        // The local balance is raised first. Both server calls are made even when newDNA is 0 or
        // the list is empty.
        PlayerData.instance.localPlayer.premium_currency += newDNA;
        NetworkManager.instance.DuplicatedCard(newDNA);
        NetworkManager.instance.UnlockCard(cardsToServer);
        confirmButton.SetActive(false);
        StartCoroutine(_RotateAllCards());
    }

    public IEnumerator _RotateAllCards()
    {
        for (int i = 0; i < allCards.Length; i++)
        {
            // Cards that were not picked are darkened, and picked cards lose their highlight. Each
            // card flips 0.3 s after the previous one.
            if (allCards[i].selected == false) allCards[i].DarkerCard();
            else allCards[i].highlight.SetActive(false);
            allCards[i].RotateCard();
            yield return new WaitForSeconds(0.3f);
        }
        yield return new WaitForSeconds(0.3f);        
        PlayerData.instance.UpdateDynamicsTxt();

        // The open-another button is offered only while the player still has packs left.
        if (PlayerData.instance.localPlayer.packages > 0)
        {
            openAnotherPackButton.SetActive(true);
        }
        else
        {
            openAnotherPackButton.SetActive(false);
        }
        continueButton.SetActive(true);
        backButton.SetActive(true);
    }

    // Switch to the active state of the new video step
    private void SwitchCurrentVideo()
    {
        for (int i = 0; i < steps.Length; i++)
        {
            // If currentVideo is outside the array, every step is hidden.
            if (currentVideo != i)
            {
                steps[i].gameObject.SetActive(false);
            }
            else
            {
                steps[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Serializable so JsonUtility can fill it. The field names must match the keys of the trimmed
    /// response.
    /// </summary>
    [Serializable]
    public class CardsInPackResponse
    {
        public string code;
        public string cards;
    }
}
