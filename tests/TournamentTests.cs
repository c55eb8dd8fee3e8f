using System.IO;
using System.Linq;
using GameSparks.Api.Requests;
using Host;
using UnityEngine;
using Xunit;

/// <summary>The world tournament (job 9), the menu's ranking panels (job 10), the entry rules and issue 7 mend 4.</summary>
public class TournamentTests
{
    /// <summary>
    /// A player at the given exp and coins on a backend store: one run signs in and saves them
    /// through the game's classes, a second run on the same data folder reads them back.
    /// </summary>
    static GameRun Player(string backend, int exp, int coins, string device = "device-1")
    {
        var first = new GameRun(backend: backend, device: device).Do("wait 1");
        global::Player.instance.Exp = exp;
        global::Player.instance.Coins = coins;
        Profiles.SaveProfiles();
        GameSparksManager.SaveProgressionData();
        first.Do("wait 0.2");
        return new GameRun(dataPath: first.DataPath, backend: backend, device: device).Do("wait 1");
    }

    /// <summary>Another player on the same backend posts a tournament score, as its game does at the finish.</summary>
    static void OtherPlayer(string backend, string device, int score, int time)
    {
        new GameRun(backend: backend, device: device).Do("wait 1");
        new LogEventRequest().SetEventKey("SUBMIT_SCORE_TOURNAMENT").SetEventAttribute("SCORE", score)
            .SetEventAttribute("TIME", time).Send(r => Assert.False(r.HasErrors));
        GameHost.Execute("wait 0.2");
    }

    static string Shot(string target, float dx = 0, float dy = 0)
    {
        return $"wait 1\ndrag BotonFlechaFree\nwait 1.2\npress Shoot\naxis Tension_V -1\nwait 0.1\nrelease Shoot\nhit {target} {dx} {dy}";
    }

    /// <summary>From the menu: tournament, bow, intro, the five destinations and the finish.</summary>
    static void PlayTournament(GameRun run)
    {
        if (GameController.instance.GetComponent<AudioSource>() == null) GameController.instance.gameObject.AddComponent<AudioSource>(); // TEMP
        run.Do("click ButtonTournament\nclick PlayButton\nwait 0.5");
        Assert.Equal("Torneo", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        run.Do("click ButtonStart\nwait 2");
        run.Do(Shot("spin_target"));               // 10: the bull's eye
        run.Do(Shot("dummy_target"));              // 20
        run.Do(Shot("hinge_target", 0, 0.1f));     // 7: the fourth ring
        run.Do(Shot("balloon_target"));            // 30
        run.Do("wait 1.5\n" + Shot("botella(Clone)")); // 20; then the 8 s count-down walks on
        run.Do("wait 10");
        File.WriteAllText("/tmp/T/log.txt", run.Log + "\n----\n" + string.Join("\n", GameHost.Texts())); // TEMP
    }

    static string Backend() { return Path.Combine(GameRun.NewFolder(), "backend.json"); }

    [Fact]
    public void Job9_TournamentToItsResultsWithARankFromTheBackend()
    {
        var backend = Backend();
        OtherPlayer(backend, "device-2", 100, 40);
        OtherPlayer(backend, "device-3", 50, 40);
        var run = Player(backend, 750, 1500);
        PlayTournament(run);
        run.NoErrors();
        Assert.True(run.Active("PanelResults"));
        Assert.Equal("87", run.Text("PanelResults/FinalScore"));
        Assert.Equal("World Position Rank: #2", run.Text("WorldPositionStatus"));
        Assert.Contains("REWARD: 10000 coins", run.Log);
        Assert.Equal(500 + 10000, global::Player.instance.Coins);
        Assert.Equal("unlocked", global::Player.instance.Trophy_2);
        var rows = GameObject.Find("PanelResults/Leaderboard/Entries").transform.Cast<Transform>()
            .Select(e => e.Find("rankValue").GetComponent<UnityEngine.UI.Text>().text + ":" + e.Find("scoreValue").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(new[] { "1:100", "2:87", "3:50" }, rows);
    }
}
