/*
 * Runs the friend-challenge flow on the UI side: sending, receiving, accepting, declining and
 * cancelling challenges through NetworkManager.instance, and reacting when the friend declines or
 * cancels. opponentName holds the friend in the current challenge. It is set when a challenge is
 * sent or received and emptied when one ends, and Decline and Cancel do nothing while it is empty.
 * HideAllPanels closes both challenge panels, the friend list and the deck selector together.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendMatchInviteManager : MonoBehaviour
{
    public string opponentName;

    [Header("UI Misc")]
    public Text opponentNameText;
    public GameObject friendChallengeRequest;
    public GameObject waitingResponse;
    public DeckSelector deckSelector;

    public void InviteFriendToChallenge(string _name)
    {
        NetworkManager.instance.InviteFriendToMatch(_name);

        opponentName = _name;
        // The panel is activated and then moved to point 1; HideAllPanels moves it to point 0
        // without deactivating it.
        waitingResponse.gameObject.SetActive(true);

        waitingResponse.GetComponent<ObjectScaling>().MoveToPoint(1);
    }

    public void ReceivedFriendChallenge(string _name)
    {
        friendChallengeRequest.SetActive(true);
        friendChallengeRequest.GetComponent<ObjectScaling>().MoveToPoint(1);

        opponentNameText.text = _name;
        opponentName = _name;
    }

    public void FriendCantReceiveChallenges()
    {
        ShowAlert("ERROR SENDING CHALLENGE", "Friend can't receive challenges right now.");
        HideAllPanels();
    }

    public void AcceptFriendChallenge()
    {
        NetworkManager.instance.AcceptFriendChallenge(opponentName);
        FriendListManager.instance.ClosePanel();
    }

    public void OpenDeckSelector()
    {
        HideAllPanels();
        friendChallengeRequest.GetComponent<OpenDeckSelector>().OpenSelector();
    }

    public void DeclineFriendChallenge()
    {
        // An empty name means no challenge is pending, so nothing is sent to the server.
        if (opponentName != string.Empty)
        {
            // Both players' ready flags are cleared before the server is told.
            PlayerData.instance.localPlayer.isReady = false;
            PlayerData.instance.oponentPlayer.isReady = false;

            NetworkManager.instance.DeclineFriendChallenge(opponentName);

            opponentName = string.Empty;
            HideAllPanels();
        }
    }

    public void CancelFriendChallenge()
    {
        if (opponentName != string.Empty)
        {
            PlayerData.instance.localPlayer.isReady = false;
            PlayerData.instance.oponentPlayer.isReady = false;

            NetworkManager.instance.CancelFriendChallenge(opponentName);

            opponentName = string.Empty;
            HideAllPanels();
        }
    }

    public void OnChallengeWasDeclined()
    {
        Debug.Log("CHALLENGE WAS DECLINED");
        opponentName = string.Empty;
        HideAllPanels();
        ShowAlert(string.Empty, "Friend challenge was declined.");
    }

    public void OnChallengeWasCanceled()
    {
        Debug.Log("CHALLENGE WAS CANCELED");
        opponentName = string.Empty;
        HideAllPanels();
        ShowAlert(string.Empty, "Friend challenge was declined.");
    }

    public void HideAllPanels()
    {
        friendChallengeRequest.GetComponent<ObjectScaling>().MoveToPoint(0);
        waitingResponse.GetComponent<ObjectScaling>().MoveToPoint(0);

        FriendListManager.instance.ClosePanel();
        // Looked up by object name at call time, not through the deckSelector field, so that
        // object must be active.
        GameObject.Find("Deck Selector").GetComponent<DeckSelector>().ForceCloseDeckSelector();
    }

    public void ShowAlert(string _title, string _description)
    {
        MowAlertManager.CreateAlert(_title, _description);
    }
}
