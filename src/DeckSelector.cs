/*
 * Shows a button for each of the player's saved decks, up to the number of buttons, and on a pick
 * stores that deck and the match type in PlayerData, then starts the request the type calls for
 * through NetworkManager. OpenSelector has to run before SelectDeck, because it sets the match
 * type the pick reads.
 */
using UnityEngine;
using UnityEngine.UI;

// Picks the deck of the next match and asks for that match: against the AI, casual, ranked, or the friend challenge accepted.
public class DeckSelector : MonoBehaviour
{
    public GameObject window;
    public Button[] deckButtons;
    public Text[] deckNames;

    /// <summary>
    /// Set by OpenSelector, then read by SelectDeck and CloseDeckSelector; it keeps the last value
    /// set until the selector opens again.
    /// </summary>
    TypeOfMatch matchType;

    public void OpenSelector(TypeOfMatch _matchType)
    {
        matchType = _matchType;
        window.SetActive(true);

        // Buttons past the deck count are hidden, and decks past the button count get no button;
        // deckNames must be at least as long as deckButtons.
        for (int i = 0; i < deckButtons.Length; i++)
        {
            if (i < PlayerData.instance.MowDecks.Count)
            {
                deckButtons[i].gameObject.SetActive(true);
                deckNames[i].text = PlayerData.instance.MowDecks[i].deckName + " (" + PlayerData.instance.MowDecks[i].factions + ")";
            }
            else
            {
                deckButtons[i].gameObject.SetActive(false);
            }
        }
    }

    public void SelectDeck(int index)
    {
        PlayerData.instance.selectDeck(index);
        PlayerData.instance.currentMatch.type = matchType;
        window.SetActive(false);

        // Read after selectDeck, which fills localPlayer.cards from the chosen deck's faction card
        // IDs.
        string[] cards = PlayerData.instance.localPlayer.cards;

        if (matchType == TypeOfMatch.AI)
        {
            NetworkManager.instance.RequestAIMatch();
        }
        else if (matchType == TypeOfMatch.ranked)
        {
            NetworkManager.instance.JoinRankedRoom(cards);
        }
        else if (matchType == TypeOfMatch.friendMatch)
        {
            // The ready flag is set before the deck goes to the friend.
            PlayerData.instance.localPlayer.isReady = true;
            NetworkManager.instance.SendInformationToFriend(cards);
        }
        else
        {
            // Every other type joins a room, passing the type's enum name as text.
            NetworkManager.instance.JoinRoom(cards, matchType.ToString());
        }
    }

    // The back button: leaving the selector of an accepted friend challenge cancels the challenge.
    public void CloseDeckSelector()
    {
        if (matchType == TypeOfMatch.friendMatch)
        {
            GameObject.Find("FriendInviteManager").GetComponent<FriendMatchInviteManager>().CancelFriendChallenge();
        }
        ForceCloseDeckSelector();
    }

    public void ForceCloseDeckSelector()
    {
        window.SetActive(false);
    }
}
