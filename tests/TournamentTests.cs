using System.IO;
using System.Linq;
using GameSparks.Api.Requests;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The world tournament (job 9), the menu's ranking panels (job 10), the entry rules and issue 7 mend 4.</summary>
public class TournamentTests
{
    static string NewBackend() { return Path.Combine(GameRun.NewFolder(), "backend.json"); }
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>
    /// A player at that exp and coins: one run signs in and saves them through the game's own
    /// classes, a second run on the same data folder reads them back.
    /// </summary>
    static GameRun Ready(string backend, int exp, int coins)
    {
        var first = new GameRun(backend: backend).Do("wait 1");
        Player.instance.Exp = exp;
        Player.instance.Coins = coins;
        Profiles.SaveProfiles();
        GameSparksManager.SaveProgressionData();
        first.Do("wait 0.2");
        return new GameRun(dataPath: first.DataPath, backend: backend).Do("wait 1");
    }

    /// <summary>Other players (other devices, same backend) post their tournament scores as their games do at the finish.</summary>
    static void Others(string backend, params int[] scores)
    {
        for (int i = 0; i < scores.Length; i++)
        {
            new GameRun(backend: backend, device: "device-other-" + i).Do("wait 1");
            new LogEventRequest().SetEventKey("SUBMIT_SCORE_TOURNAMENT").SetEventAttribute("SCORE", scores[i])
                .SetEventAttribute("TIME", 40).Send(r => Assert.False(r.HasErrors));
            GameHost.Execute("wait 0.2");
        }
    }

    static string Shot(string target, float dx = 0, float dy = 0)
    {
        return $"wait 1\ndrag BotonFlechaFree\nwait 1.2\npress Shoot\naxis Tension_V -1\nwait 0.1\nrelease Shoot\nhit {target} {dx} {dy}";
    }

    /// <summary>The five destinations after get ready: 10 + 20 + 7 + 30 + 20 = 87 points, then the finish.</summary>
    static void PlayCircuit(GameRun run)
    {
        run.Do(Shot("spin_target"));                    // the bull's eye: 10
        run.Do(Shot("dummy_target"));                   // the dummy: 20
        run.Do(Shot("hinge_target", 0, 0.1f));          // the fourth ring: 7
        run.Do(Shot("balloon_target"));                 // the balloon: 30
        run.Do("wait 1.5\n" + Shot("botella(Clone)"));  // a thrown bottle: 20; the 8 s count-down walks on
        run.Do("wait 10");
    }

    static GameRun Tournament(string backend)
    {
        var run = Ready(backend, 750, 1500).Do("click ButtonTournament\nclick PlayButton\nwait 0.5\nclick ButtonStart\nwait 2");
        PlayCircuit(run);
        return run;
    }

    static bool Lit(string trophy) { return GameObject.Find("Trophies/" + trophy).GetComponent<Image>().color == Color.white; }

    [Fact]
    public void Job9_TournamentFromTheMenuToItsResultsWithARankFromTheBackend()
    {
        var backend = NewBackend();
        Others(backend, 100, 50);
        var run = Ready(backend, 750, 1500).Do("click ButtonTournament\nclick PlayButton\nwait 0.5");
        Assert.Equal("Torneo", Scene);
        Assert.Equal(500, Player.instance.Coins);
        Assert.True(run.Active("UIIntro") && !run.Active("UIGamePlay"));
        Assert.Contains("Welcome to the World Tournament", run.Text("UIIntro/IntroText"));

        // Get ready: the player's view and game play now, the clock after two seconds.
        run.Do("click ButtonStart\nwait 1.5");
        Assert.True(run.Active("UIGamePlay") && GameObject.Find("Main Camera").GetComponent<Camera>().enabled);
        Assert.Equal("0.00", run.Text("UIGamePlay/TimeValue"));
        run.Do("wait 0.5");

        // Escape pauses with the exit prompt; No resumes.
        run.Do("key Escape");
        Assert.Equal("Want to exit to main menu? You will lose your score.", run.Text("ModalPanel/Question"));
        var clock = run.Text("UIGamePlay/TimeValue");
        Assert.Equal(clock, run.Do("wait 1").Text("UIGamePlay/TimeValue"));
        run.Do("click ButtonNo");
        Assert.Equal(1, Time.timeScale);

        PlayCircuit(run);
        run.NoErrors();
        Assert.Equal("87", run.Text("PanelResults/FinalScore"));
        Assert.Contains("Backend: SUBMIT_SCORE_TOURNAMENT by Guest SCORE=87", run.Log);
        Assert.Equal("World Position Rank: #2", run.Text("WorldPositionStatus"));
        Assert.Equal("REWARD: 10000 coins", run.Text("MessagesManager/Message"));
        Assert.Equal(10500, Player.instance.Coins);
        var rows = GameObject.Find("PanelResults/Leaderboard/Entries").transform.Cast<Transform>()
            .Select(e => e.Find("rankValue").GetComponent<Text>().text + ":" + e.Find("scoreValue").GetComponent<Text>().text);
        Assert.Equal(new[] { "1:100", "2:87", "3:50" }, rows);

        // A weaker round (no hits: each destination's time runs out) keeps rank 2 and pays no reward again.
        run.Do("click ButtonMainMenu\nwait 0.5\nclick ButtonTournament\nclick PlayButton\nwait 0.5\nclick ButtonStart\nwait 120");
        Assert.Equal("0", run.Text("PanelResults/FinalScore"));
        Assert.Equal("World Position Rank: #2", run.Text("WorldPositionStatus"));
        Assert.Equal(9500, Player.instance.Coins);
    }

    [Fact]
    public void Job10_RankingPanelsAfterATournament()
    {
        var backend = NewBackend();
        Others(backend, 100, 50, 40, 30, 20);
        var before = Ready(backend, 750, 1500).Do("click ButtonRanking\nwait 0.5");
        Assert.Equal("Not ranked yet", before.Text("CurrentRankPanel/Value"));
        before.Do("click RankingPanel/ButtonClose");

        var run = Tournament(backend).Do("click ButtonMainMenu\nwait 0.5\nclick ButtonRanking\nwait 0.5");
        Assert.Equal("main_menu", Scene);
        var top = GameObject.Find("RankingPanel/TournamentLeaderboard/Entries").transform.Cast<Transform>()
            .Select(e => e.Find("scoreValue").GetComponent<Text>().text);
        Assert.Equal(new[] { "100", "87", "50", "40", "30" }, top);
        Assert.Equal("#2", run.Text("CurrentRankPanel/Value"));
        Assert.True(Lit("Trophy_2") && !Lit("Trophy_1") && !Lit("Trophy_3"));
        run.Do("click ButtonShare");
        Assert.Contains("87points and I'm on world rank # 2", run.Log.Split('\n').Last(l => l.StartsWith("Facebook: share")));
        run.NoErrors();
    }

    [Fact]
    public void EntryNeedsLevel5And1000CoinsAndTakesTheFee()
    {
        var backend = NewBackend();
        var run = Ready(backend, 399, 5000).Do("click ButtonTournament");
        Assert.Equal("You must be at least level 5 to play the Tournament.", run.Text("ModalPanel/Question"));
        Assert.False(run.Active("SelectGear"));
        run.Do("click ButtonYes");

        Player.instance.Exp = 400;
        Player.instance.Coins = 999;
        run.Do("click ButtonTournament");
        Assert.StartsWith("You don't have enough coins!", run.Text("ModalPanel/Question"));
        Assert.False(run.Active("SelectGear"));
        run.Do("click ButtonYes");

        Player.instance.Coins = 1000;
        run.Do("click ButtonTournament\nclick PlayButton\nwait 0.5");
        Assert.Equal("Torneo", Scene);
        Assert.Contains("Backend: SAVE_PLAYER_DATA by Guest EXP=400 COINS=0", run.Log);
        new GameRun(dataPath: run.DataPath, backend: backend);
        Assert.Equal(0, Player.instance.Coins);
    }

    /// <summary>Issue 16: an arrow in the dummy's head scores 10.</summary>
    [Fact]
    public void DummyHeadHitScoresTen()
    {
        var run = Ready(NewBackend(), 750, 1500).Do("click ButtonTournament\nclick PlayButton\nwait 0.5\nclick ButtonStart\nwait 2");
        run.Do(Shot("spin_target"));
        run.Do(Shot("Cabeza"));
        Assert.Equal("20", run.Text("UIGamePlay/ScoreValue"));
        run.NoErrors();
    }

    /// <summary>Issue 7 mend 4: the results board lights the trophy of the rank, as the rank lookup does (rank 2: the ranking panels' test).</summary>
    [Fact]
    public void Rank3LightsItsOwnTrophyOnly()
    {
        var backend = NewBackend();
        Others(backend, 100, 90);
        var run = Tournament(backend);
        Assert.Equal("World Position Rank: #3", run.Text("WorldPositionStatus"));
        Assert.Equal(("", "", "unlocked"), (Player.instance.Trophy_1, Player.instance.Trophy_2, Player.instance.Trophy_3));
        run.NoErrors();
    }
}
