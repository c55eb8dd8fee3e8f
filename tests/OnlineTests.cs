using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using GameSparks.Api.Requests;
using GameSparks.Core;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 14-17 (Facebook, device sign-in and cloud sync, friends boards, friend challenges): alice
/// and bob, each with a data folder, device id and Facebook user, start one after the other on one
/// backend store.
/// </summary>
public class OnlineTests
{
    readonly string store = Path.Combine(GameRun.NewFolder(), "backend.json");
    readonly string dataA = GameRun.NewFolder(), dataB = GameRun.NewFolder();
    const string Fb = "\nclick ButtonLoginFacebook\nwait 1";

    GameRun Alice(string then = "") { return new GameRun(dataA, store, "A", "alice").Do("wait 1" + then); }
    GameRun Bob(string then = "", string fbUser = "bob") { return new GameRun(dataB, store, "B", fbUser).Do("wait 1" + then); }

    /// <summary>A board's rows as "text|text|...": position, name, level, then challenge or waiting.</summary>
    static string Board(string board) =>
        string.Join("|", GameHost.Texts().Where(t => t.Contains(board + "/Entries/")).Select(t => t.Split(": ", 2)[1]));

    static int Now() => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    static int Score(GameRun run) => int.Parse(run.Text("HUD/ScoreValue"));
    static int Clock(GameRun run) => int.Parse(run.Text("HUD/TimeValue"));

    /// <summary>Hits raised targets of challenge_01 until the score passes `above`; then the time runs out.</summary>
    static int Play(GameRun run, int above = -1)
    {
        while (Score(run) <= above && Clock(run) > 2)
        {
            run.Do("wait 0.1");
            if (!UnityEngine.Object.FindObjectsOfType<TargetMovible>().Any(t => t.permitirHit)) continue;
            run.Do("drag BotonFlechaFree\nwait 1.2\naxis Tension_V -0.7\npress Shoot\nrelease Shoot");
            var up = UnityEngine.Object.FindObjectsOfType<TargetMovible>().FirstOrDefault(t => t.permitirHit);
            if (up != null) run.Do("hit " + up.name + "/Diana 0 0");
        }
        int score = Score(run);
        run.Do("wait " + (Clock(run) + 1));
        Assert.Contains("[Challenge] End", run.Log);
        return score;
    }

    /// <summary>Alice and bob have each logged in with Facebook once, so they are friends on the backend.</summary>
    void Friends() { Alice(Fb); Bob(Fb); }

    /// <summary>Alice challenges bob from the board and plays challenge_01 as player one.</summary>
    int AliceChallengesBob(int above = -1)
    {
        var a = Alice(Fb + "\nclick ButtonChallenge\nwait 0.1\nclick PlayButton\nwait 3");
        Assert.Equal("challenge_01", SceneManager.GetActiveScene().name);
        int score = Play(a, above);
        Assert.Matches(@"Backend: challenge challenge-\d+ created by alice for bob", a.Log);
        Assert.Contains($" player1Score={score} by alice", a.Log);
        Assert.Contains($"need to score more than {score} points", a.Text("ModalPanel/Question"));
        Assert.Equal((0, 0), (Player.instance.Coins, Player.instance.Exp));
        a.Do("click ButtonYes\nwait 1").NoErrors();
        Assert.EndsWith("bob|LEVEL 1|Waiting...", Board("leaderboard_challenge_friend"));
        return score;
    }

    [Fact]
    public void Job14_FacebookLoginConnectsInviteRewardsOnceAnHourLogoutEndsTheSession()
    {
        var a = Alice(Fb);
        Assert.Contains("Backend: Facebook connect alice -> alice (player-1)", a.Log);
        Assert.Equal("alice", a.Text("HUD/PlayerName"));
        Assert.Equal("player-1", Player.instance.Id);
        Assert.True(a.Active("Menu/ButtonLogout") && a.Active("Menu/ButtonInviteFBFriends"));
        Assert.False(a.Active("Menu/ButtonLoginFacebook") || a.Active("Menu/ButtonLoginDevice"));

        // The first start stamped the reward time: no reward before an hour has passed.
        int arrows = Inventory.CountProArrows();
        a.Do("click ButtonInviteFBFriends");
        Assert.Contains("Facebook: app invite link", a.Log);
        Assert.Equal(arrows, Inventory.CountProArrows());
        Player.instance.LastRewardTimeInviteForProArrows = Now() - 3590;
        Profiles.SaveProfiles();
        Assert.False(Alice().Active("PanelRewardInviteFacebookZeroWind"));
        Player.instance.LastRewardTimeInviteForProArrows = Now() - 3601;
        Profiles.SaveProfiles();

        a = Alice(Fb);
        Assert.Equal("alice", a.Text("HUD/PlayerName"));
        a.Do("click ButtonInviteReward\nwait 0.1");
        Assert.Equal(arrows + 5, Inventory.CountProArrows());
        Assert.Contains("Zero Wind", a.Text("MessagesManager/Message"));
        Assert.False(a.Active("PanelRewardInviteFacebookZeroWind"));
        a.Do("click ButtonInviteFBFriends\nwait 0.1");
        Assert.Equal(arrows + 5, Inventory.CountProArrows());

        // Logout: the login buttons come back, Facebook and the backend session end.
        a.Do("click ButtonLogout\nwait 0.5");
        Assert.Contains("[GameSparksManager] Logged out from GameSparks.", a.Log);
        Assert.True(a.Active("Menu/ButtonLoginFacebook") && a.Active("Menu/ButtonLoginDevice"));
        Assert.False(a.Active("Menu/ButtonLogout"));
        Assert.False(FB.IsLoggedIn || GS.Authenticated || GameSparksManager.authenticated);
        a.Do("click ButtonLoginDevice\nwait 0.5").NoErrors();
        Assert.Contains("Backend: device sign-in A -> alice (player-1)", a.Log);
    }

    /// <summary>A device already linked to bob's Facebook, logging in as another user: the backend refuses
    /// the link, the game retries without it and gets a new player with a profile of its own.</summary>
    [Fact]
    public void FacebookUserOfAnotherAccountGetsAPlayerAndProfileOfItsOwn()
    {
        Bob(Fb);
        var b = Bob(Fb, fbUser: "dave");
        Assert.Contains("[GameSparksManager] Account already linked. Trying again with noLink true.", b.Log);
        Assert.Contains("Backend: Facebook connect dave -> dave (player-2), new player", b.Log);
        Assert.Equal("dave", b.Text("HUD/PlayerName"));
        Assert.True(Profiles.ExistsPlayerWithId("player-1") && Profiles.ExistsPlayerWithId("player-2"));
        b.NoErrors();
    }

    [Fact]
    public void Job15_DeviceSignInSavesToTheCloudAfterClearingLocalDataAsksLoadOrOverwrite()
    {
        var a = Alice();
        Assert.Contains("Backend: device sign-in A -> Guest (player-1), new player", a.Log);
        Assert.Contains("Backend: SAVE_PLAYER_DATA by Guest EXP=0 COINS=0", a.Log);
        Assert.False(GameSettings.useTappx);

        // Progress since then, saved to the cloud with the abilities; then the local data is cleared.
        var p = Player.instance;
        p.Exp = 420; p.Coins = 1500; p.Trophy_2 = "unlocked";
        LevelList.Select("practice_02").IsUnlocked = true;
        LevelList.Select("practice_01").BestScore = 95;
        Inventory.AddBow(BowList.Select("amt_escuela"));
        Inventory.AddProArrows(5);
        a.Do("click ButtonAbilities\nclick Agility/Up\nclick ButtonSave\nwait 0.5\nclick ButtonSettings\nclick ButtonClearData");
        Assert.Contains("Backend: SAVE_PLAYER_DATA by Guest EXP=420 COINS=1500", a.Log);
        Assert.Equal(0, Player.instance.Exp);

        Environment.SetEnvironmentVariable("GAME_TAPPX", "true");
        try { a = Alice(); }
        finally { Environment.SetEnvironmentVariable("GAME_TAPPX", null); }
        Assert.True(GameSettings.useTappx);
        Assert.Equal("Load Cloud", a.Text("ModalPanel/ButtonYes/Text"));
        Assert.Equal("Overwrite Cloud", a.Text("ModalPanel/ButtonNo/Text"));
        Inventory.AddProArrows(2); // held locally: the cloud count replaces it
        a.Do("click ButtonYes\nwait 0.5").NoErrors();
        Assert.Equal(5, Inventory.CountProArrows());
        p = Player.instance;
        Assert.Equal((420, 1500, 1, "unlocked"), (p.Exp, p.Coins, p.Agility, p.Trophy_2));
        Assert.True(LevelList.Select("practice_02").IsUnlocked);
        Assert.Equal(95, LevelList.Select("practice_01").BestScore);
        Assert.True(Inventory.IsBowOwned("amt_escuela"));
        Assert.Equal("5", a.Text("HUD/PlayerLevel"));
        Assert.Equal("1500", a.Text("HUD/PlayerCoins"));

        // Cleared again: Overwrite Cloud saves the local progress; the next start does not ask.
        a.Do("click ButtonSettings\nclick ButtonClearData");
        a = Alice("\nclick ButtonNo\nwait 0.5");
        Assert.Contains("Backend: SAVE_PLAYER_DATA by Guest EXP=0 COINS=0", a.Log);
        Assert.False(Alice().Active("ModalPanel"));
    }

    [Fact]
    public void Job16_FriendsBoardsListTheOtherPlayerOrAskToLogInOrSayThereAreNoFriends()
    {
        // Without Facebook both boards ask to log in; logged in with no friends, they say so.
        var a = Alice();
        foreach (var board in new[] { "leaderboard_top_5_friends", "leaderboard_challenge_friend" })
            Assert.Equal("Login with Facebook to get your friends leaderboard.", a.Text(board + "/Status"));
        Assert.True(a.Active("leaderboard_top_5_friends/ButtonLogin"));
        Player.instance.Exp = 160;
        a.Do(Fb + "\nclick ButtonAbilities\nclick Agility/Up\nclick ButtonSave\nwait 0.5");
        Assert.Equal("You don't have any friends playing this game. Invite some!", a.Text("leaderboard_challenge_friend/Status"));
        Assert.Equal("", Board("leaderboard_top_5_friends"));
        Assert.True(a.Active("leaderboard_top_5_friends/ButtonInvite"));

        // Bob's boards: alice, ranked by experience, with her level; the challenge board leaves bob out.
        var b = Bob(Fb);
        Assert.Equal("#1|alice|LEVEL 3|#2|bob|LEVEL 1", Board("leaderboard_top_5_friends"));
        Assert.Equal("#1|alice|LEVEL 3|Challenge", Board("leaderboard_challenge_friend"));
        Assert.False(b.Active("leaderboard_challenge_friend/Status"));
        b.NoErrors();
    }

    [Fact]
    public void Job17_FriendChallengeWonByBobPaysHimAndTellsAliceSheLost()
    {
        Friends();
        int aliceScore = AliceChallengesBob(0);
        // A newer challenge whose score never followed (alice's game stopped in between) is left out, not the end of the list.
        Alice();
        new CreateChallengeRequest().SetChallengeShortCode("AMT_ASYNC_CHALLENGE").SetUsersToChallenge(new List<string> { "player-2" }).Send(r => Assert.False(r.HasErrors));

        var b = Bob("\nwait 5.5");
        Assert.Contains("Backend: ChallengeIssuedMessage delivered to bob", b.Log);
        Assert.Equal("alice has issued a challenge! Find it on the Multiplayer menu.", b.Text("MessagesManager/Message"));
        Assert.Equal("alice has challenged you!", b.Text("ChallengeInviteEntry(Clone)/Name"));
        // It ends a day after it was made, not at the next midnight.
        Assert.True(DateTime.Parse(b.Text("ChallengeInviteEntry(Clone)/Ends")) > DateTime.Now.AddHours(23.5));
        b.Do("click ButtonAccept\nwait 0.1\nclick PlayButton\nwait 3");
        Assert.Equal(aliceScore.ToString(), b.Text("FriendScoreValue"));
        Assert.True(Play(b, aliceScore) > aliceScore);
        b.Do("wait 0.5");
        Assert.Equal("you win", b.Text("PanelResultadosMP/ResultValue"));
        Assert.Equal("+100", b.Text("PanelResultadosMP/CoinsValue"));
        Assert.Equal("+100", b.Text("PanelResultadosMP/ExpValue"));
        Assert.Equal((100, 100), (Player.instance.Coins, Player.instance.Exp));
        Assert.Equal("You won the challenge against your friend!", b.Text("MessagesManager/Message"));
        b.Do("click BotonMenu\nwait 1").NoErrors();
        Assert.Equal("100", b.Text("HUD/PlayerCoins"));
        Assert.False(b.Active("ChallengeInviteEntry(Clone)"));

        var a = Alice();
        Assert.Equal("You lost the challenge against bob.", a.Text("MessagesManager/Message"));
        Assert.Equal((0, 0), (Player.instance.Coins, Player.instance.Exp));
        Assert.Equal(("alice", aliceScore.ToString()), (a.Text("MPResultEntry(Clone)/NameP1"), a.Text("MPResultEntry(Clone)/ScoreP1")));
        Assert.Equal("bob", a.Text("MPResultEntry(Clone)/NameP2"));
        Assert.Equal(Color.red, GameObject.Find("MPResultEntry(Clone)").GetComponent<Image>().color);
        a.NoErrors();
    }

    [Fact]
    public void Job17_DeclinedTieAndRunningFriendChallenges()
    {
        Friends();
        // Declined: it leaves Received and the challenge button comes back.
        AliceChallengesBob();
        var b = Bob(Fb + "\nwait 5");
        Assert.Equal("#1|alice|LEVEL 1|Waiting...", Board("leaderboard_challenge_friend"));
        b.Do("click ButtonDecline\nwait 0.5");
        Assert.Contains("Backend: challenge challenge-1 declined by bob", b.Log);
        Assert.False(b.Active("ChallengeInviteEntry(Clone)"));
        Assert.Equal("#1|alice|LEVEL 1|Challenge", Board("leaderboard_challenge_friend"));

        // A tie pays nothing; both are told it was drawn.
        AliceChallengesBob();
        b = Bob("\nwait 5.5\nclick ButtonAccept\nwait 0.1\nclick PlayButton\nwait 3");
        Assert.Equal(0, Play(b));
        b.Do("wait 0.5");
        Assert.Equal(("tie", "+0"), (b.Text("PanelResultadosMP/ResultValue"), b.Text("PanelResultadosMP/CoinsValue")));
        Assert.Equal("You and your friend tied the game.", b.Text("MessagesManager/Message"));
        Assert.Equal(0, Player.instance.Coins);
        var a = Alice();
        Assert.Equal("You and your friend tied the game.", a.Text("MessagesManager/Message"));
        Assert.Equal(Color.yellow, GameObject.Find("MPResultEntry(Clone)").GetComponent<Image>().color);

        // Accepted and left from the pause window: running, bob's turn, on both sides.
        AliceChallengesBob();
        b = Bob("\nwait 5.5\nclick ButtonAccept\nwait 0.1\nclick PlayButton\nwait 3\nkey Escape\nwait 0.1\nclick ButtonYes\nwait 1");
        Assert.Equal("alice VS bob", b.Text("ChallengeRunningEntry(Clone)/Challenge"));
        Assert.Equal("Your Turn!", b.Text("ChallengeRunningEntry(Clone)/Status"));
        b.NoErrors();
        a = Alice(Fb + "\nclick ButtonCloseMultiplayer\nclick ButtonMultiplayer\nwait 0.5");
        Assert.Equal("bob's Turn!", a.Text("ChallengeRunningEntry(Clone)/Status"));
        a.Do("click ChallengeRunningEntry(Clone)/ButtonPlay");
        Assert.False(a.Active("SelectGear"));
        a.NoErrors();

        // Bob plays it later from the running row, as player two against alice's score.
        b = Bob(Fb + "\nclick ButtonCloseMultiplayer\nclick ButtonMultiplayer\nwait 0.5\nclick ChallengeRunningEntry(Clone)/ButtonPlay\nclick PlayButton\nwait 3");
        Assert.Equal("0", b.Text("FriendScoreValue"));
        Assert.True(Play(b, 0) > 0);
        b.Do("wait 0.5");
        Assert.Equal("you win", b.Text("PanelResultadosMP/ResultValue"));
        Assert.Equal("You won the challenge against your friend!", b.Text("MessagesManager/Message"));
        b.Do("click BotonMenu\nwait 1").NoErrors();
        Assert.False(b.Active("ChallengeRunningEntry(Clone)"));
        a = Alice();
        Assert.Equal("You lost the challenge against bob.", a.Text("MessagesManager/Message"));
        Assert.Equal(2, GameObject.FindObjectsOfType<MPResultEntry>().Length);
    }
}
