using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The timed challenges (jobs 5, 6, 7) played from the menu as a player would, and the mends 3 and 5
/// of issue 7 (desert hits score; a solo challenge after a friend challenge pays).
/// </summary>
public class ChallengeTests
{
    /// <summary>From the menu: challenges panel, pick the challenge, play, bow selection, play.</summary>
    static GameRun Play(string id, GameRun run = null)
    {
        if (run == null) run = LevelFive();
        run.Do($"click ButtonChallenges\nclick {id}\nclick ButtonPlayChallenge\nclick PlayButton\nwait 1");
        Assert.Equal(id, SceneManager.GetActiveScene().name);
        return run;
    }

    /// <summary>A player with 400 experience (level 5), so every challenge is open.</summary>
    static GameRun LevelFive()
    {
        var run = new GameRun();
        Player.instance.Exp = 400;
        return run.Do("wait 1");
    }

    /// <summary>Drags an arrow to the bow, waits for the reload, draws and lets go.</summary>
    static void Loose(GameRun run) { run.Do("drag BotonFlechaFree\nwait 1.2\naxis Tension_V -0.7\npress Shoot\nrelease Shoot"); }

    static void Shoot(GameRun run, string target) { Loose(run); run.Do("hit " + target + " 0 0"); }

    static int Score(GameRun run) { return int.Parse(run.Text("HUD/ScoreValue")); }
    static int Clock(GameRun run) { return int.Parse(run.Text("HUD/TimeValue")); }

    /// <summary>
    /// Time runs out: the results panel shows score × multiplier / 4 coins and / 8 experience, the
    /// profile keeps them, the score is the new best, the cloud is saved; back in the menu the coins,
    /// level, level bar and best score show them.
    /// </summary>
    static void Finish(GameRun run, string id, int score, int multiplier, int coins0 = 0, int exp0 = 400)
    {
        int coins = Mathf.RoundToInt(score * multiplier / 4f), exp = Mathf.RoundToInt(score * multiplier / 8f);
        run.Do("wait " + (Clock(run) + 1));
        Assert.Contains("[Challenge] End", run.Log);
        Assert.True(run.Active("ChallengeManager/Canvas/PanelResultados"), "results panel shown");
        Assert.Equal("+" + coins, run.Text("PanelResultados/CoinsValue"));
        Assert.Equal("+" + exp, run.Text("PanelResultados/ExpValue"));
        Assert.Equal(coins0 + coins, Player.instance.Coins);
        Assert.Equal(exp0 + exp, Player.instance.Exp);
        Assert.Equal(score, LevelList.Select(id).BestScore);
        Assert.Contains($"Backend: SAVE_PLAYER_DATA by {Player.instance.Nombre} EXP={exp0 + exp} COINS={coins0 + coins}", run.Log);

        run.Do("click BotonMenu\nwait 1\nclick ButtonChallenges");
        Assert.Equal("main_menu", SceneManager.GetActiveScene().name);
        Assert.Equal((coins0 + coins).ToString(), run.Text("GameController/Canvas/HUD/PlayerCoins"));
        Assert.Equal(Player.CalcularNivel(exp0 + exp).ToString(), run.Text("GameController/Canvas/HUD/PlayerLevel"));
        int[] bands = { 0, 50, 150, 250, 400, 750, 1000, 1400, 2000, 3500 };
        int e = exp0 + exp, i = Array.FindLastIndex(bands, b => e >= b);
        float width = i == bands.Length - 1 ? 200 : (e - bands[i]) * 200f / (bands[i + 1] - bands[i]);
        Assert.Equal(width, GameController.instance.uiBar.sizeDelta.x, 2);
        Assert.Equal("Best Score: " + score, run.Text("ChallengesPanel/BestScore"));
        run.NoErrors();
    }

    [Fact]
    public void HitTheTargetsScoresRaisedTargetsOnly()
    {
        var run = Play("challenge_01");
        Assert.DoesNotContain("[Challenge] Start", run.Log);
        Assert.Equal(100, Clock(run));
        run.Do("wait 1.1");
        Assert.Contains("[Challenge] Start", run.Log);

        // The machine lowers every target when it starts: a hit on a lowered one scores nothing.
        Shoot(run, "TargetDificil/Diana");
        Assert.Equal(0, Score(run));
        Assert.True(Clock(run) < 100);

        // One target rises 3.5 s later; once up it can be hit.
        TargetMovible up = null;
        for (int n = 0; n < 400 && up == null; n++)
        {
            run.Do("wait 0.02");
            up = UnityEngine.Object.FindObjectsOfType<TargetMovible>().FirstOrDefault(t => t.permitirHit);
        }
        Assert.NotNull(up);
        Shoot(run, up.name + "/Diana");
        int points = up.dificultad == TargetMovible.Dificultades.Facil ? 10 : up.dificultad == TargetMovible.Dificultades.Medio ? 30 : 100;
        Assert.Equal(points, Score(run));
        Assert.False(up.permitirHit);
        // Once the time is up the machine rises no target, even one it had already scheduled.
        run.Do("wait " + (Clock(run) + 6));
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<TargetMovible>(), t => t.permitirHit);
        Finish(run, "challenge_01", points, 1);
    }

    /// <summary>Issue 7, mend 3: the desert's bonus reaches Challenge.RecibirPuntaje(int) as a whole number.</summary>
    [Fact]
    public void DesertHitScoresDistanceBonusAndAddsTime()
    {
        var run = Play("challenge_02");
        DesertHit(run);
        Finish(run, "challenge_02", 11, 3);
    }

    static void DesertHit(GameRun run)
    {
        run.Do("wait 1.1");
        Loose(run);
        int before = Clock(run);
        while (Clock(run) == before) run.Do("wait 0.02");
        before = Clock(run);
        // The player stands 5 units from the machine: 10 for the centre + round(5 / 4).
        run.Do("hit Blanco 0 0");
        Assert.Equal(11, Score(run));
        Assert.Equal(before + 5, Clock(run));
        // The player walks 5 units further back.
        run.Do("wait 5");
        Assert.Equal(15f, GameObject.Find("Jugador").transform.position.z, 1);
    }

    [Fact]
    public void BreakingBottlesScoresFifteenABottle()
    {
        var run = Play("challenge_03");
        run.Do("wait 7.5");
        Assert.True(run.Active("Botella(Clone)"));
        Shoot(run, "Botella(Clone)");
        Assert.Equal(15, Score(run));
        Assert.Contains(Engine.LogLines, l => l.StartsWith("AudioSource: play botella_rota_"));
        Assert.Null(GameObject.Find("Parte_1").transform.parent);
        Finish(run, "challenge_03", 15, 5);
    }

    /// <summary>Issue 16: a worse run on a multiplied challenge leaves the better best score.</summary>
    [Fact]
    public void WorseRunKeepsTheBestScore()
    {
        var run = Play("challenge_03").Do("wait 7.5");
        Shoot(run, "Botella(Clone)");
        run.Do("wait 3");
        Shoot(run, "Botella(Clone)");
        Assert.Equal(30, Score(run));
        run.Do("wait " + (Clock(run) + 1) + "\nclick BotonMenu\nwait 1");
        Play("challenge_03", run).Do("wait 7.5");
        Shoot(run, "Botella(Clone)");
        run.Do("wait " + (Clock(run) + 1) + "\nclick BotonMenu\nwait 1\nclick ButtonChallenges\nclick challenge_03");
        Assert.Equal("Best Score: 30", run.Text("ChallengesPanel/BestScore"));
        run.NoErrors();
    }

    /// <summary>
    /// Issue 7, mend 5: a friend challenge, left from the pause window, then a solo challenge, which
    /// pays its coins and experience and challenges nobody.
    /// </summary>
    [Fact]
    public void SoloChallengeAfterFriendChallengePays()
    {
        var backend = System.IO.Path.Combine(GameRun.NewFolder(), "backend.json");
        new GameRun(backend: backend, device: "device-2", facebookUser: "bob").Do("wait 1\nclick ButtonLoginFacebook\nwait 1");
        var run = new GameRun(backend: backend);
        Player.instance.Exp = 400;
        run.Do("wait 1\nclick ButtonLoginFacebook\nwait 1\nclick ButtonChallenge\nwait 0.1\nclick PlayButton\nwait 3.5");
        Assert.Equal("challenge_01", SceneManager.GetActiveScene().name);

        // Escape pauses: the question shows and the clock stops.
        int clock = Clock(run);
        run.Do("key Escape\nwait 2");
        Assert.True(run.Active("ModalPanel/ButtonYes"));
        Assert.Equal(clock, Clock(run));
        run.Do("click ButtonYes\nwait 1");
        Assert.Equal("main_menu", SceneManager.GetActiveScene().name);

        Play("challenge_02", run);
        DesertHit(run);
        Finish(run, "challenge_02", 11, 3);
        Assert.DoesNotContain("Backend: challenge ", run.Log);
    }
}
