/*
 * Plays the practice ranges from the main menu. Enter opens a range, checks that its scene is
 * active, and returns the run. Shot builds the command script for one arrow: load, full draw,
 * reload wait, release, and an optional strike on Blanco at an offset. The tests then check HUD
 * texts, log lines, player movement and the level data saved afterwards.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static System.FormattableString;

/// <summary>Job 3: the practice ranges, played from the main menu.</summary>
public class PracticeTests
{
    /// <summary>Loads an arrow (tutorial tap or drag), draws fully, waits for the reload, releases, strikes the target.</summary>
    static string Shot(float dx, float dy, string load = "drag BotonFlechaFree", bool hit = true)
    {
        // Invariant keeps the decimal point, so 0.05f prints "0.05" in every culture. With hit
        // false there is no hit line, so the arrow still counts as shot but scores nothing.
        return load + "\naxis Tension_V -1\npress Shoot\nwait 1.2\nrelease Shoot\n" + (hit ? Invariant($"hit Blanco {dx} {dy}\n") : "") + "wait 0.2";
    }

    static GameRun Enter(string scene, GameRun run = null)
    {
        // A run passed in is reused, so a test can enter after changing state first, such as
        // watching the ad.
        run = run ?? new GameRun();
        run.Do("click ButtonPractice\nclick " + scene + "\nwait 0.5");
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        return run;
    }

    static string Destination() { return PlayerMovement.instance.GetDestinoActual().name; }

    [Fact]
    public void Practice01WonUnlocksOutdoorAndSavesBestScore()
    {
        var run = Enter("practice_01");
        Assert.True(run.Active("PanelTutorial"));
        Assert.Equal("0 / 80", run.Text("Canvas/ScoreValue"));
        // Only the first shot loads through the tutorial's FlechaFree button, which also closes
        // the tutorial panel.
        run.Do(Shot(0, 0, "click FlechaFree"));
        Assert.False(run.Active("PanelTutorial"));
        Assert.Equal("14", run.Text("Canvas/FlechasValue"));
        Assert.Equal("10", run.Text("Canvas/PuntoFX"));
        // Tension_V -1 draws fully: the arrow left towards the target (+z).
        Assert.True(GameObject.Find("flecha_disparada").GetComponent<Rigidbody>().velocity.z > 10);
        // The 14 remaining arrows at 0.05 land in the 9 ring: 10 + 14 × 9 = 136, over the 80
        // needed.
        for (int i = 1; i < 15; i++) run.Do(Shot(0.05f, 0));
        Assert.Equal("136 / 80", run.Text("Canvas/ScoreValue"));
        Assert.False(run.Active("ModalPanel"));
        // The result panel opens only after this delay, not on the last hit.
        run.Do("wait 2.5");
        Assert.Contains("[GAME] Has mejorado tu puntaje", run.Log);
        Assert.Equal("You Win", run.Text("ModalPanel/Title"));
        Assert.Equal("You've unlocked Outdoor Practice. Congratulations!", run.Text("ModalPanel/Question"));
        run.Do("click ModalPanel/ButtonYes\nwait 0.5");
        Assert.Equal("main_menu", SceneManager.GetActiveScene().name);
        run.NoErrors();

        // The menu read back from the data folder knows the best score and the unlocked practice.
        var again = new GameRun(dataPath: run.DataPath);
        // Checked after the second run has reset its statics and read the data folder back.
        Assert.Equal(136, LevelList.Select("practice_01").BestScore);
        Assert.True(LevelList.Select("practice_02").IsUnlocked);
        Enter("practice_02", again).NoErrors();
    }

    [Fact]
    public void Practice01LostKeepsOutdoorLockedAfterPause()
    {
        var run = Enter("practice_01");
        // Ring by ring, from the centre out; distance = |(dx, dy)|.
        (float dx, float dy, int score)[] rings =
        {
            (0.02f, 0, 10), (0, 0.05f, 9), (0.06f, 0.08f, 8), (0.18f, 0, 7), (0, -0.26f, 6), (-0.33f, 0, 5),
            (0.24f, 0.32f, 4), (0.48f, 0, 3), (0, 0.56f, 2), (0.7f, 0, 1), (0.6f, 0.6f, 0),
        };
        foreach (var r in rings)
        {
            // The tutorial button works only while the tutorial is open, so only the first, centre
            // shot uses it.
            run.Do(Shot(r.dx, r.dy, r.score == 10 ? "click FlechaFree" : "drag BotonFlechaFree"));
            Assert.Equal(r.score.ToString(), run.Text("Canvas/PuntoFX"));
        }
        // The eleven rings add up to 10 + 9 + … + 1 + 0 = 55.
        Assert.Equal("55 / 80", run.Text("Canvas/ScoreValue"));

        // Escape pauses with the exit question; No resumes.
        run.Do("key Escape");
        Assert.Equal("Want to exit to main menu? You will lose your score.", run.Text("ModalPanel/Question"));
        // The pause stops game time by setting the time scale to zero.
        Assert.Equal(0f, Time.timeScale);
        run.Do("click ModalPanel/ButtonNo");
        Assert.Equal(1f, Time.timeScale);

        // The last 4 of the 15 arrows miss, so the score stays at 55, short of 80.
        for (int i = 0; i < 4; i++) run.Do(Shot(0, 0, hit: false));
        run.Do("wait 2.5");
        Assert.Contains("[GAME] Resultados: 55/80 puntos.", run.Log);
        Assert.Equal("You Lose", run.Text("ModalPanel/Title"));
        run.Do("click ModalPanel/ButtonYes\nwait 0.5");
        Assert.Equal("main_menu", SceneManager.GetActiveScene().name);
        // The best score is kept even when the round is lost.
        Assert.Equal(55, LevelList.Select("practice_01").BestScore);
        Assert.False(LevelList.Select("practice_02").IsUnlocked);
        run.NoErrors();
    }

    [Fact]
    public void PlayerMovesBackAtHalfAndFifthOfArrowsLeft()
    {
        var run = Enter("practice_02");
        var target = GameObject.Find("Blanco").transform.position;
        float Distance() => Vector3.Distance(GameObject.Find("Jugador").transform.position, target);
        var seen = new System.Collections.Generic.List<string>();
        // The starting distance comes first, so the list ends up with three entries to compare.
        var distances = new System.Collections.Generic.List<float> { Distance() };
        // 15 arrows: the middle mark at 7 left (50%), the long one at 3 left (20%).
        for (int shot = 1; shot <= 15; shot++)
        {
            run.Do(Shot(0, 0, hit: false));
            seen.Add(Destination());
            // After shot 8 (7 arrows left) and shot 12 (3 left), waits 8 seconds for the walk,
            // then measures.
            if (shot == 8 || shot == 12) { run.Do("wait 8"); distances.Add(Distance()); }
        }
        // Shots 1 to 7 expect DistanciaCorta, 8 to 11 DistanciaMedia, and 12 to 15 DistanciaLarga.
        var expected = Enumerable.Range(1, 15).Select(s => s < 8 ? "DistanciaCorta" : s < 12 ? "DistanciaMedia" : "DistanciaLarga");
        Assert.Equal(expected, seen);
        Assert.True(distances[0] < distances[1] && distances[1] < distances[2], string.Join(", ", distances));
        run.NoErrors();
    }

    [Fact]
    public void ProArrowLoadsOnlyWhenOwned()
    {
        var run = Enter("practice_01");
        // None owned: neither the tutorial nor a drag loads one, and a release shoots nothing.
        run.Do("click FlechaPro\ndrag BotonFlechaPro\nwait 1.5");
        Assert.True(run.Active("PanelTutorial"));
        // An active "flecha" object would mean an arrow was loaded.
        Assert.False(run.Active("flecha"));
        run.Do("axis Tension_V -1\npress Shoot\nwait 0.5\nrelease Shoot\nwait 0.2");
        Assert.Equal("15", run.Text("Canvas/FlechasValue"));
        Assert.Equal("x0", run.Text("Canvas/Carcaj/FlechasProValue"));

        // With pro arrows (the rewarded ad gives 5), a drag loads a Zero Wind arrow and spends one.
        run = Enter("practice_01", new GameRun().Do("click ButtonViewAd\nwait 1"));
        // The ad gave 5 pro arrows before the range was entered.
        Assert.Equal("x5", run.Text("Canvas/Carcaj/FlechasProValue"));
        run.Do("drag BotonFlechaPro\nwait 1.2");
        Assert.True(GameObject.Find("flecha").GetComponent<Flecha>().windReduction);
        Assert.Equal("x4", run.Text("Canvas/Carcaj/FlechasProValue"));
        // The inventory count is checked too, so the HUD is not the only place the arrow is spent.
        Assert.Equal(4, Inventory.CountProArrows());
        run.NoErrors();
    }
}
