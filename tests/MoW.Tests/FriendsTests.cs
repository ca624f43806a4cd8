/*
 * Tests drive the friends panel of one logged-in game while a second account is played by Peer, a
 * WebSocket client that sends JSON arrays (event name first, then its arguments) and records every
 * text frame the server sends back. Each test makes fresh accounts through TestGame and sets up
 * friendships or invitations through HTTP posts. It then makes one side act, either a UI command
 * in the game or an event emitted by the peer, and polls with Until for the effect on the other
 * side: screen text, the peer's recorded frames, or the server's HTTP answers. Whether the peer
 * connects before or after LogIn decides whether the friend starts out online.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The friends side panel with a second player on the same server. The game plays one player; the other is a raw
// socket client (the wire) plus the HTTP calls its Player would make.
public class FriendsTests
{
    /// <summary>
    /// Stands in for the other player. It opens its own socket, starts a reader thread and
    /// announces itself, all in the constructor, so it is ready as soon as it exists.
    /// </summary>
    sealed class Peer : IDisposable
    {
        readonly ClientWebSocket ws = new ClientWebSocket();
        /// <summary>
        /// Written by the reader thread and read by Got on the test thread, so every access is
        /// under lock on this list.
        /// </summary>
        readonly List<string> frames = new List<string>();

        public Peer(string name)
        {
            ws.ConnectAsync(new Uri(TestGame.Url.Replace("http", "ws") + "/socket.io/"), CancellationToken.None).Wait();
            // Marked as a background thread so a ReceiveAsync still blocked at the end of the run
            // does not keep the test process alive.
            new Thread(Receive) { IsBackground = true }.Start();
            // The tests count on this first "play" to make the server treat the name as online.
            // FriendsSeeEachOtherComeOnlineAndLogOut waits for "FriendState: Online" right after
            // the constructor returns.
            Emit("play", new { name, avatar = "0", mmr = 1000, level = 1, experience = 0 });
        }

        /// <summary>
        /// Sends one frame of the form [ev, arg1, …]. For example, Emit("delete friend", dict)
        /// sends ["delete friend",{"friend":…,"localPlayer":…}]. The Wait finishes each send before
        /// the next starts, so events keep their order.
        /// </summary>
        public void Emit(string ev, params object[] args) =>
            ws.SendAsync(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(args.Prepend(ev))), WebSocketMessageType.Text, true, CancellationToken.None).Wait();

        // Whether the server sent the event with exactly these arguments (any arguments when none are given).
        public bool Got(string ev, params object[] args)
        {
            // Builds the frame exactly as Emit would, so a match depends on the JSON types:
            // Got("set other player avatar", me, 2) needs the number 2, and "2" would not match.
            string frame = JsonConvert.SerializeObject(args.Prepend(ev));
            // With no arguments, the frame is ["ev"]. Trimming ']' leaves the prefix ["ev", which
            // matches any frame for that event. The closing quote keeps "ev" from matching a
            // longer event name such as "ev2".
            lock (frames) return frames.Any(f => args.Length == 0 ? f.StartsWith(frame.TrimEnd(']')) : f == frame);
        }

        void Receive()
        {
            // Each ReceiveAsync result is stored as one entry, so a message is only seen whole if
            // it arrives in a single read of up to 64 KiB.
            var buffer = new byte[64 * 1024];
            // Any exception, for example a read cut short when Dispose or the server closes the
            // socket, ends the thread without a report.
            try
            {
                while (true)
                {
                    var r = ws.ReceiveAsync(buffer, CancellationToken.None).Result;
                    // A close frame ends the loop; frames received before it stay in the list for
                    // later Got checks.
                    if (r.MessageType == WebSocketMessageType.Close) return;
                    lock (frames) frames.Add(Encoding.UTF8.GetString(buffer, 0, r.Count));
                }
            }
            catch (Exception) { }
        }

        public void Dispose()
        {
            // Closes only while the socket is open, so a second Dispose (from an explicit call and
            // then another) does nothing. The chat test relies on this close to make the friend
            // show as offline.
            if (ws.State == WebSocketState.Open) ws.CloseAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None).Wait();
        }
    }

    /// <summary>
    /// Creates the invitation and then accepts it, both over HTTP with no socket events. The tests
    /// call it before LogIn so the friendship is already there when the game loads its list.
    /// </summary>
    static void Befriend(string a, string b)
    {
        TestGame.Post("addfriend", "username_a=" + a + "&username_b=" + b);
        TestGame.Post("respond_invitation", "username_a=" + a + "&username_b=" + b + "&accepted=true");
    }

    /// <summary>
    /// Opens the side panel and then clicks the friend entry, which shows the option buttons (chat,
    /// delete, profile) that the callers click next.
    /// </summary>
    static void OpenOptionsOfTheFriend(TestGame game)
    {
        game.Run("click FriendPanelIcon");
        game.Run("click FriendPanel(Clone)");
    }

    [Fact]
    public void RequestByNameReachesTheOtherAndAnUnknownNameIsRefused()
    {
        using var game = new TestGame();
        string me = TestGame.NewAccount("fa"), other = TestGame.NewAccount("fb");
        using var peer = new Peer(other);
        game.LogIn(me);
        game.Run("click FriendPanelIcon");
        game.Run("click OpenFriendInviteButton");
        // "type" fills the field with the other account's real name, so the server can find the
        // user.
        game.Run("type AddFriendField " + other);
        game.Run("click AddFriendButton");
        // The request has to reach the peer as a socket event carrying the sender's name, and it
        // also has to be stored as a pending invitation listing the sender as username_b.
        game.Until(() => peer.Got("other player added you", me));
        Assert.Contains("\"username_b\":\"" + me + "\"", TestGame.Get("get_pending_invitations/" + other));
        game.Until(() => game.Screen().Contains("NotificationText: Friend invitation sent"));

        // A name made from "nobody" and the process id is never created by NewAccount, so the
        // server must refuse it.
        game.Run("type AddFriendField nobody" + Environment.ProcessId);
        game.Run("click AddFriendButton");
        game.Until(() => game.Screen().Contains("NotificationText: Couldn't send friend request"));
    }

    [Fact]
    public void AcceptedRequestShowsTheFriendOnBothSides()
    {
        using var game = new TestGame();
        string me = TestGame.NewAccount("fa"), other = TestGame.NewAccount("fb");
        using var peer = new Peer(other);
        game.LogIn(me);
        // The test makes the other side's request by hand: the HTTP post stores the invitation,
        // and the socket event asks the server to tell the game, which raises the badge to 1.
        TestGame.Post("addfriend", "username_a=" + me + "&username_b=" + other);
        peer.Emit("send friend request", new Dictionary<string, object> { ["friend"] = me, ["localPlayer"] = other });
        game.Until(() => game.Screen().Contains("FriendPanelBadgeCount: 1"));
        game.Run("click FriendPanelIcon");
        game.Run("click OpenFriendRequestsButton");
        game.Until(() => game.Screen().Contains("RequestName: " + other));
        game.Run("click AcceptRequestButton");
        // The server sends the acceptance flag as the string "true", not a JSON boolean.
        game.Until(() => peer.Got("new friendship", me, "true"));
        game.Until(() => game.Screen().Contains("FriendName: " + other));
        Assert.Contains("FriendState: Online", game.Screen());
        Assert.Contains("Online (1)", game.Screen());
        // The friendship must also be stored on the server, not just shown in the panel.
        Assert.Contains("\"username\":\"" + other + "\"", TestGame.Get("get_all_friends/" + me));

        // The friend made in the session hears of the avatar and of the match.
        game.Run("click Avatar2");
        // A friend added during the session must still get the later avatar and status pushes; the
        // match start may take up to 20 s.
        game.Until(() => peer.Got("set other player avatar", me, 2));
        game.Run("click PlayAIButton");
        game.Run("click DeckSelectButton0");
        game.Until(() => peer.Got("set other player status", me, "InMatch"), 20);
    }

    [Fact]
    public void DeclinedRequestMakesNoFriendship()
    {
        using var game = new TestGame();
        string me = TestGame.NewAccount("fa"), other = TestGame.NewAccount("fb");
        // The invitation is posted before LogIn and no peer ever connects, so the request list has
        // to come from what the game loads at login.
        TestGame.Post("addfriend", "username_a=" + me + "&username_b=" + other);
        game.LogIn(me);
        game.Run("click FriendPanelIcon");
        game.Run("click OpenFriendRequestsButton");
        game.Until(() => game.Screen().Contains("RequestName: " + other));
        game.Run("click DeclineRequestButton");
        game.Until(() => game.Screen().Contains("NotificationText: Friendship Declined"));
        Assert.Equal("[]", TestGame.Get("get_all_friends/" + me));
        Assert.Equal("[]", TestGame.Get("get_pending_invitations/" + me));
    }

    [Fact]
    public void DeletingAFriendTellsTheOtherAndBeingDeletedRemovesThePanel()
    {
        using var game = new TestGame();
        string me = TestGame.NewAccount("fa"), other = TestGame.NewAccount("fb"), third = TestGame.NewAccount("fc");
        Befriend(me, other);
        Befriend(me, third);
        using var peer = new Peer(other);
        using var leaving = new Peer(third);
        game.LogIn(me);
        // Both friendships made before LogIn are loaded, giving one panel entry each.
        Assert.Equal(2, FriendListManager.instance.FriendsPanelObj.Count);

        // The third player ends the friendship on the server and then tells the server over the
        // socket. The game has to drop that entry without any local action, going from 2 entries
        // to 1.
        TestGame.Post("delete_friendship", "username_a=" + me + "&username_b=" + third);
        leaving.Emit("delete friend", new Dictionary<string, object> { ["friend"] = me, ["localPlayer"] = third });
        game.Until(() => FriendListManager.instance.FriendsPanelObj.Count == 1);

        // Only the friend "other" is left at this point, so the options opened are theirs.
        OpenOptionsOfTheFriend(game);
        game.Run("click DeleteOptionButton");
        game.Until(() => peer.Got("other player deleted you", me));
        Assert.Equal("[]", TestGame.Get("get_all_friends/" + me));
        // A tenth of a second of frames lets the removed entry disappear from the screen before
        // the screen is read.
        game.Frames(0.1);
        Assert.DoesNotContain("FriendName:", game.Screen());
        Assert.Contains("Online (0)", game.Screen());
    }

    [Fact]
    public void ChatReachesAnOnlineFriendAndFailsToAnOfflineOne()
    {
        using var game = new TestGame();
        string me = TestGame.NewAccount("fa"), other = TestGame.NewAccount("fb");
        Befriend(me, other);
        // Not wrapped in using, because the test disposes it halfway through to take the friend
        // offline.
        var peer = new Peer(other);
        game.LogIn(me);
        OpenOptionsOfTheFriend(game);
        game.Run("click ChatOptionButton");
        game.Run("type ChatInput hello there");
        game.Run("key Return");
        game.Until(() => peer.Got("receive chat message", me, "hello there"));

        peer.Emit("send chat message", new Dictionary<string, object> { ["friend"] = me, ["message"] = "hi back" });
        // Incoming messages are drawn as the sender's name in a colour tag, then ":  / ", then the
        // text.
        game.Until(() => game.Screen().Contains("MessageText: <color=#FFB900FF>" + other + "</color>:  / hi back"));

        peer.Dispose();
        // The peer's socket close must reach the game as the friend going offline before the
        // second message is tried.
        game.Until(() => game.Screen().Contains("FriendState: Offline"));
        game.Run("type ChatInput anyone?");
        // This message is sent with the button instead of Return; the game refuses it locally
        // because the friend is offline.
        game.Run("click SendChatButton");
        game.Until(() => game.Screen().Contains("[Error]:</color> Friend is not online"));
    }

    [Fact]
    public void FriendsSeeEachOtherComeOnlineAndLogOut()
    {
        using var game = new TestGame();
        string me = TestGame.NewAccount("fa"), other = TestGame.NewAccount("fb");
        Befriend(me, other);
        // Logging in before the peer connects makes the friend start as Offline, so the change to
        // Online is observed live.
        game.LogIn(me);
        game.Run("click FriendPanelIcon");
        Assert.Contains("FriendState: Offline", game.Screen());

        using var peer = new Peer(other);
        game.Until(() => game.Screen().Contains("FriendState: Online"));
        game.Run("click LogOutButton");
        game.Until(() => peer.Got("set other player status", me, "Offline"));
    }

    [Fact]
    public void ChangedAvatarReachesTheFriends()
    {
        using var game = new TestGame();
        string me = TestGame.NewAccount("fa"), other = TestGame.NewAccount("fb");
        Befriend(me, other);
        using var peer = new Peer(other);
        game.LogIn(me);
        game.Run("click Avatar2");
        game.Until(() => peer.Got("set other player avatar", me, 2));
        // Clicking the avatar changes the local image, the server's selected_avatar and what
        // friends are told, all at once.
        Assert.Equal("avatar_2", GameObject.Find("PlayerAvatar").GetComponent<Image>().sprite.name);
        Assert.Contains("\"selected_avatar\":2", TestGame.Get("users/" + me));

        // The peer lists its friends and the new avatar, and the game updates the only friend
        // entry, index 0.
        peer.Emit("set player avatar", new Dictionary<string, object> { ["friends"] = new[] { me }, ["avatar"] = 3 });
        game.Until(() => FriendListManager.instance.FriendsPanelObj[0].playerAvatar.sprite.name == "avatar_3");
    }

    [Fact]
    public void FriendProfileShowsLevelRankAndWins()
    {
        using var game = new TestGame();
        string me = TestGame.NewAccount("fa"), other = TestGame.NewAccount("fb");
        Befriend(me, other);
        game.LogIn(me);
        OpenOptionsOfTheFriend(game);
        game.Run("click ProfileOptionButton");
        // A fresh account's profile shows level 1, no rank ("Unranked") and zero casual wins.
        game.Until(() => game.Screen().Contains("ProfileName: " + other));
        string screen = game.Screen();
        Assert.Contains("ProfileLevel: 1", screen);
        Assert.Contains("ProfileMmr: Unranked", screen);
        Assert.Contains("win_casual_overall: 0", screen);
    }
}
