using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The duel scene "forest": the two networked players as one machine sees them (its own local
    /// player, PlayerServer or, started as the client, PlayerClient; and the other's copy), their
    /// score panels, the target, the quiver that loads the local bow, and the outdoor scenery (wind,
    /// swaying plants, birds).
    /// </summary>
    public static class ForestScene
    {
        public static void Build()
        {
            var canvas = Node<Canvas>("Canvas").transform;
            var vs = Node("PanelVs", canvas);
            Add<BringToFront>(vs);
            Label("Text", vs.transform, "VS");
            Label("scoreText", Node("PanelYourScore", canvas).transform, "0");
            Label("scoreText", Node("PanelRivalScore", canvas).transform, "0");
            PlayerRig.Quiver(canvas, canvas);

            var wind = Node<WindManager>("WindManager");
            wind.direccion = Vector3.right;
            wind.potencia = 0.5f;
            for (int i = 0; i < 3; i++)
            {
                var plant = Node<PlantaViento>("PlantaViento");
                plant.transform.position = new Vector3(-6 + 6 * i, 0, 12);
                plant.periodo = 1 + 0.5f * i;
                Node("Modelo", plant.transform).transform.localEulerAngles = new Vector3(270, 0, 0);
            }
            var birds = Node<SpawnBirds>("SpawnBirds");
            birds.transform.position = new Vector3(-30, 12, 40);
            var bird = Node("Cuervo");
            Add<Animator>(bird);
            birds.birdPrefab = Prefab(bird.transform);

            // Blanco sends every hit to targetInformarHit too; the players are spawned at run time, so
            // the scene's own score receiver (not a local player: it counts nothing) takes it, and the
            // duel's score goes by the arrow's tag to the shooter's Player_SyncGame.
            var blanco = Node<Blanco>("Blanco");
            blanco.transform.position = new Vector3(0, 1.5f, 20);
            Add<BoxCollider>(blanco.gameObject).size = new Vector3(1.5f, 1.5f, 0.1f);
            blanco.targetInformarHit = Node<Player_SyncScores>("Marcador").gameObject;

            // The host's own player: it aims, loads from the quiver and shoots with the Shoot button. It is
            // the server's, or with GAME_FOREST_CLIENT=true the client's (then no copy is the server).
            bool client = string.Equals(Environment.GetEnvironmentVariable("GAME_FOREST_CLIENT"), "true", StringComparison.OrdinalIgnoreCase);
            string own = client ? "Client" : "Server", other = client ? "Server" : "Client";
            var rig = PlayerRig.Build();
            rig.Root.name = "Player" + own;
            rig.Shoot.prefab_flecha_free = Arrow("amt_starter", "Flecha" + own, false);
            rig.Shoot.prefab_flecha_pro = Arrow("zero_wind", "Flecha" + own, true);
            Sync(rig.Root, rig.Shoot, rig.Arms.GetComponent<Animator>(), rig.Shoot.prefab_flecha_free, true, !client);

            // The other player's copy: its input is switched off here; its shot and score would come
            // over the network.
            var rival = Node("Player" + other);
            rival.transform.position = new Vector3(3, 0, 0);
            var shoot = Node<PlayerShoot>("Camara", rival.transform);
            shoot.enabled = false;
            var arms = Node<Animator>("Brazos", shoot.transform);
            Sync(rival, shoot, arms, Arrow("amt_starter", "Flecha" + other, false), false, !client);
        }

        static Transform Arrow(string id, string tag, bool windReduction)
        {
            var arrow = Prefabs.Arrow(id, windReduction);
            arrow.tag = tag;
            return arrow;
        }

        /// <summary>The Player_Sync scripts of one player; on one machine both copies are on its side (server or not), one local.</summary>
        static void Sync(GameObject player, PlayerShoot shoot, Animator arms, Transform arrow, bool local, bool server)
        {
            var game = Add<Player_SyncGame>(player);
            game.playerShoot = shoot;
            game.turnoDe = "";
            Add<Player_SyncShoot>(player).flecha_prefab = arrow;
            var anim = Add<Player_SyncAnimation>(player);
            anim.playerShoot = shoot;
            Set(anim, "animBrazos", arms);
            Set(anim, "animTension", arms);
            foreach (var nb in player.GetComponents<NetworkBehaviour>())
            {
                nb.isServer = server;
                nb.isLocalPlayer = local;
            }
        }
    }
}
