/*
 * Drives the duel forest through scripted GameRun commands and checks scoring, turn order, wind
 * and scenery by reading scene objects after each step. Forest starts a new run, runs any extra
 * menu commands, loads the forest and waits half a second. A drag command followed by Shot fires
 * an arrow, and Flying then picks that arrow out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The duel scene forest (job 20) and its scenery (job 21), reached with the host's load command.</summary>
public class ForestTests
{
    /// <summary>
    /// Starts with a newline so it can follow a drag directly, then waits 2 s, sets the vertical
    /// tension axis to -0.7 and holds Shoot for 0.5 s.
    /// </summary>
    const string Shot = "\nwait 2\naxis Tension_V -0.7\npress Shoot\nwait 0.5\nrelease Shoot";

    /// <summary>
    /// Commands in before run in the menu ahead of the load, so each must end with its own newline,
    /// as "click ButtonViewAd\n" does.
    /// </summary>
    static GameRun Forest(string before = "")
    {
        return new GameRun().Do("wait 1\n" + before + "load forest\nwait 0.5");
    }

    static Rigidbody Flying()
    {
        // Last throws if no arrow has its capsule collider enabled, so call this only after a
        // shot.
        return Object.FindObjectsOfType<Flecha>().Last(f => f.GetComponent<CapsuleCollider>().enabled).GetComponent<Rigidbody>();
    }

    [Fact]
    public void EachPlayersArrowScoresForThatPlayer()
    {
        var run = Forest();
        Assert.False(run.Active("PanelVs"));
        Assert.Equal("PlayerServer", GameObject.Find("PlayerServer").GetComponent<Player_SyncGame>().turnoDe);

        run.Do("drag BotonFlechaFree" + Shot);
        Assert.Equal("FlechaServer", Flying().tag);
        run.Do("hit Blanco 0 0.1");
        Assert.Equal("8", run.Text("PanelYourScore/scoreText"));

        run.NoErrors();

        // Started as the client: its own player is PlayerClient, not the server; its arrow counts for it.
        System.Environment.SetEnvironmentVariable("GAME_FOREST_CLIENT", "true");
        // Clearing the variable in finally makes later runs start as the server, even if Forest
        // throws.
        try { run = Forest(); }
        finally { System.Environment.SetEnvironmentVariable("GAME_FOREST_CLIENT", null); }
        var client = GameObject.Find("PlayerClient/Jugador").GetComponentInParent<Player_SyncGame>();
        Assert.True(client.isLocalPlayer);
        Assert.False(client.isServer);
        Assert.False(GameObject.Find("PlayerServer").GetComponent<Player_SyncGame>().isLocalPlayer);
        run.Do("drag BotonFlechaFree" + Shot);
        Assert.Equal("FlechaClient", Flying().tag);
        // The client's hit at (0.5, 0) scores 3 where the server's (0, 0.1) scored 8, and the
        // rival panel stays at 0.
        run.Do("hit Blanco 0.5 0");
        Assert.Equal("3", run.Text("PanelYourScore/scoreText"));
        Assert.Equal("0", run.Text("PanelRivalScore/scoreText"));
        run.NoErrors();
    }

    [Fact]
    public void TurnStartsWhenBothPlayersAreThere()
    {
        var run = new GameRun().Do("wait 1\nload forest");
        var client = GameObject.Find("PlayerClient");
        client.SetActive(false);
        run.Do("wait 0.2");
        var server = GameObject.Find("PlayerServer").GetComponent<Player_SyncGame>();
        Assert.Equal("", server.turnoDe);

        // Once the second player is back, the first turn goes to the server within 0.1 s.
        client.SetActive(true);
        run.Do("wait 0.1");
        Assert.Equal("PlayerServer", server.turnoDe);
        Assert.Equal("", client.GetComponent<Player_SyncGame>().turnoDe);
        run.NoErrors();
    }

    [Fact]
    public void WindPushesFlyingArrowsButNotZeroWindOnesAndSwaysTheScenery()
    {
        var run = Forest("click ButtonViewAd\n");
        float Push(string icon)
        {
            run.Do("drag " + icon + Shot);
            var body = Flying();
            var before = body.velocity;
            run.Do("wait 0.5");
            // Removing gravity's 0.5 s share of the velocity change leaves the wind's push, and
            // only x is kept.
            return (body.velocity - before - Physics.gravity * 0.5f).x;
        }
        Assert.InRange(Push("BotonFlechaFree"), 1.4f, 1.6f);   // direccion (1,0,0) × potencia 0.5 × 6 for 0.5 s
        Assert.InRange(Push("BotonFlechaPro"), -0.01f, 0.01f);

        var plant = GameObject.Find("PlantaViento/Modelo").transform;
        var sway = plant.localEulerAngles.x;
        run.Do("wait 0.1");
        // With precision 1 the two angles must differ after rounding to one decimal place.
        Assert.NotEqual(sway, plant.localEulerAngles.x, 1);
        Assert.True(GameObject.Find("SpawnBirds").transform.Cast<Transform>().Count(b => b.name == "Bird") >= 2);
        run.NoErrors();
    }
}
