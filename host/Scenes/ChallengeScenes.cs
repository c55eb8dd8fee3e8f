/*
 * Builds the three challenge scenes. Each builder first calls Common, which makes the wind, the
 * player rig and the ChallengeManager with its canvas, and returns the Challenge. The builder then
 * makes its machine, wires up who reports to whom, and stores the machine in
 * challenge.maquinaChallenge. The scenes differ in wind power, where the player stands and the
 * machine's parts: moving targets made by Target, a Blanco reporting to the path machine, or a
 * bottle prefab launched from two spawn points.
 */
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The timed challenges: wind, the player, ChallengeManager (Challenge) with its HUD texts, quiver
    /// and results panels, and the machine each one switches on: targets going up and down
    /// (challenge_01), the endless desert path (challenge_02), flying bottles (challenge_03).
    /// Pausing (Escape) uses the persistent modal panel of the main menu.
    /// </summary>
    public static class ChallengeScenes
    {
        public static void BuildChallenge01()
        {
            var challenge = Common(0.5f);
            var maquina = Node<MaquinaTargetDown>("MaquinaTargetDown");
            // One target per difficulty, each farther and further right: x -4, 0, 4 at z 15, 25,
            // 35.
            maquina.targetsFacil = new[] { Target("TargetFacil", TargetMovible.Dificultades.Facil, new Vector3(-4, 0, 15), maquina, challenge) };
            maquina.targetsMedio = new[] { Target("TargetMedio", TargetMovible.Dificultades.Medio, new Vector3(0, 0, 25), maquina, challenge) };
            maquina.targetsDificil = new[] { Target("TargetDificil", TargetMovible.Dificultades.Dificil, new Vector3(4, 0, 35), maquina, challenge) };
            challenge.maquinaChallenge = maquina.gameObject;
        }

        public static void BuildChallenge02()
        {
            // The path runs back from the machine 5 units a step; the player stands on its second
            // destination, where the machine's Start sends them.
            var challenge = Common(0.2f, new Vector3(0, 0, 20));
            var maquina = Node<MaquinaInfinitePath>("MaquinaInfinitePath");
            maquina.transform.position = new Vector3(0, 0, 25);
            // The machine reports to the ChallengeManager, while the Blanco below reports its hits
            // to the machine rather than to the challenge.
            maquina.targetInformar = challenge.gameObject;
            var blanco = Node<Blanco>("Blanco");
            // The Blanco stands at the machine's depth, 1.5 up, with a flat face 1.5 by 1.5 and
            // only 0.1 deep.
            blanco.transform.position = new Vector3(0, 1.5f, 25);
            Add<BoxCollider>(blanco.gameObject).size = new Vector3(1.5f, 1.5f, 0.1f);
            blanco.targetInformarHit = maquina.gameObject;
            challenge.maquinaChallenge = maquina.gameObject;
        }

        public static void BuildChallenge03()
        {
            var challenge = Common(0.2f);
            var maquina = Node<MaquinaFlyingBottles>("MaquinaFlyingBottles");
            Add<AudioSource>(maquina.gameObject);
            maquina.audioLanzar = Clip("lanzar_botella");
            // Two mirrored spawn points sit 8 to either side of centre at z 15. The -60 pitch
            // tilts each upward, and the 90 and -90 yaws turn each toward the middle.
            var left = Node("SpawnIzquierda", maquina.transform).transform;
            left.position = new Vector3(-8, 0, 15);
            left.eulerAngles = new Vector3(-60, 90, 0);
            var right = Node("SpawnDerecha", maquina.transform).transform;
            right.position = new Vector3(8, 0, 15);
            right.eulerAngles = new Vector3(-60, -90, 0);
            maquina.spawnPoints = new[] { left, right };

            // The bottle carries a Rigidbody and a CapsuleCollider, three children Parte_1 to
            // Parte_3 held in partes, and two breaking clips.
            var botella = Node<ObjetoDesarmable>("Botella");
            Add<Rigidbody>(botella.gameObject);
            Add<CapsuleCollider>(botella.gameObject);
            botella.partes = new Transform[3];
            for (int i = 0; i < 3; i++) botella.partes[i] = Node("Parte_" + (i + 1), botella.transform).transform;
            botella.sonidosHit = new[] { Clip("botella_rota_1"), Clip("botella_rota_2") };
            // Prefab takes the bottle out of the scene, so only clones made by the machine appear.
            maquina.botellaPrefab = Prefab(botella.transform);
            challenge.maquinaChallenge = maquina.gameObject;
        }

        /// <summary>A target that goes up and down; its face relays arrow hits to it.</summary>
        static TargetMovible Target(string name, TargetMovible.Dificultades level, Vector3 at, MaquinaTargetDown maquina, Challenge challenge)
        {
            // Targets are children of the machine; each is told its machine and given the
            // challenge's transform to report hits to.
            var target = Node<TargetMovible>(name, maquina.transform);
            target.transform.position = at;
            target.dificultad = level;
            target.maquinaTargetDown = maquina;
            target.targetInformarHit = challenge.transform;
            var anim = Add<Animator>(target.gameObject);
            // Animation events gate hits: PermitirHit fires at 0.5 into the up clip, and
            // BloquearHit at the start of down and of hit. The face takes hits only from that
            // point until it starts down or is hit.
            anim.AddEventStandIn("up", 0.5f, "PermitirHit");
            anim.AddEventStandIn("down", 0f, "BloquearHit");
            anim.AddEventStandIn("hit", 0f, "BloquearHit");
            var face = Node("Diana", target.transform);
            // The face sits 1.5 above the target's origin with a 1 by 1 box only 0.1 deep.
            face.transform.localPosition = new Vector3(0, 1.5f, 0);
            Add<BoxCollider>(face).size = new Vector3(1, 1, 0.1f);
            Add<ChildCollision>(face);
            return target;
        }

        /// <summary>
        /// The wind (as the challenge's rules tell: medium in the valley, low in the desert and the
        /// mountain), the player, ChallengeManager with its canvas: HUD, quiver, results panels.
        /// </summary>
        static Challenge Common(float wind, Vector3 playerAt = default)
        {
            var windManager = Node<WindManager>("WindManager");
            // The wind always blows along +x; only its power changes from scene to scene.
            windManager.direccion = new Vector3(1, 0, 0);
            windManager.potencia = wind;
            var rig = PlayerRig.Build();
            // playerAt defaults to the origin; only challenge_02 moves the player.
            rig.Root.transform.position = playerAt;
            var challenge = Node<Challenge>("ChallengeManager");
            challenge.questionIcon = Blank("question");
            var canvas = Node<Canvas>("Canvas", challenge.transform).transform;

            var hud = Node("HUD", canvas).transform;
            Label("TimeLabel", hud, "Time");
            Label("TimeValue", hud);
            Label("ScoreLabel", hud, "Score");
            Label("ScoreValue", hud);
            var friend = Node("FriendScore", hud).transform;
            Label("FriendScoreLabel", friend, "Friend");
            Label("FriendScoreValue", friend);
            Add<Animator>(Label("PointFX", hud).gameObject);
            Add<Animator>(Node("AdviceHighScore", hud));

            // The shoot control and the quiver go on the HUD; Quiver also receives the canvas
            // itself.
            PlayerRig.ShootControl(hud);
            PlayerRig.Quiver(hud, canvas);

            // Both results panels are always built, one plain and one for a friend match, each
            // with a main menu button.
            Results("PanelResultados", canvas, challenge, false);
            Results("PanelResultadosMP", canvas, challenge, true);
            return challenge;
        }

        static void Results(string name, Transform canvas, Challenge challenge, bool mp)
        {
            var panel = Node<PanelResultados>(name, canvas);
            var t = panel.transform;
            panel.uiOro = Label("CoinsValue", t);
            panel.uiExp = Label("ExpValue", t);
            panel.uiNivel = Label("LevelValue", t);
            panel.uiContenedorBar = (RectTransform)Node("ContenedorBar", t).transform;
            panel.uiContenedorBar.sizeDelta = new Vector2(200, 20);
            // The bar starts at width 0 inside a container 200 wide, both 20 high.
            panel.uiBar = (RectTransform)Node("Bar", panel.uiContenedorBar).transform;
            panel.uiBar.sizeDelta = new Vector2(0, 20);
            panel.uiSubioNivel = Node("SubioNivel", t);
            Label("Text", panel.uiSubioNivel.transform, "Level up!");
            // Only the friend match panel gets the result, the friend's name and the friend's
            // picture.
            if (mp)
            {
                panel.uiResultado = Label("ResultValue", t);
                panel.uiFriendName = Label("FriendName", t);
                panel.uiFriendPic = Picture("FriendPic", t);
            }
            Button("BotonMenu", t, challenge.LoadMainMenu, "Main menu");
        }
    }
}
