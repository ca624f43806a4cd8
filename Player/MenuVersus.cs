// The main menu's friend challenge objects ("FriendInviteManager", FriendMatchInviteManager): the challenge received
// (accept / decline; accepted, it opens the "Deck Selector" for a friend match) and the challenge sent (cancel).
using UnityEngine;
using UnityEngine.UI;

public static class MenuVersus
{
    public static void MainMenu(Transform canvas)
    {
        GameObject root = Ui.Rect("FriendInviteManager", canvas);
        FriendMatchInviteManager fmim = root.AddComponent<FriendMatchInviteManager>();
        // The "Deck Selector" object must already be in the scene when this runs, because a null
        // result from Find would make GetComponent throw.
        fmim.deckSelector = GameObject.Find("Deck Selector").GetComponent<DeckSelector>();

        // Both panels start inactive and Ui.Scaling sets their scale to zero, so neither shows
        // until something activates it and scales it up.
        fmim.friendChallengeRequest = Ui.Rect("FriendChallengeRequest", root.transform, false);
        Ui.Scaling(fmim.friendChallengeRequest);
        // The received-challenge panel carries the friendMatch type for the Deck Selector that an
        // accepted challenge opens.
        fmim.friendChallengeRequest.AddComponent<OpenDeckSelector>().matchType = TypeOfMatch.friendMatch;
        Ui.Text("FriendChallengeTitle", fmim.friendChallengeRequest.transform, "Friend challenge from");
        fmim.opponentNameText = Ui.Text("FriendChallengeName", fmim.friendChallengeRequest.transform);
        Ui.Button("AcceptFriendChallengeButton", fmim.friendChallengeRequest.transform, "Accept", fmim.AcceptFriendChallenge);
        Ui.Button("DeclineFriendChallengeButton", fmim.friendChallengeRequest.transform, "Decline", fmim.DeclineFriendChallenge);

        // This is the panel for a challenge this player sent, and its only action is cancelling
        // it.
        fmim.waitingResponse = Ui.Rect("WaitingChallengeResponse", root.transform, false);
        Ui.Scaling(fmim.waitingResponse);
        Ui.Text("WaitingChallengeText", fmim.waitingResponse.transform, "Waiting for your friend...");
        Ui.Button("CancelFriendChallengeButton", fmim.waitingResponse.transform, "Cancel", fmim.CancelFriendChallenge);
    }
}
