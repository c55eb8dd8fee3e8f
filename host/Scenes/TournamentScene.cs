using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The tournament scene Torneo: the TournamentManager with its cameras, UI and results board;
    /// the player walking the destinations (under the manager, so destino_finish reaches it); and
    /// the circuit's machines: a spinning target, a dummy, a hinged target, a balloon and a bottle
    /// launcher. Targets have plain unique names for `hit NAME DX DY`.
    /// </summary>
    public static class TournamentScene
    {
        public static void Build()
        {
            var tmObject = Node("TournamentManager");
            var rig = PlayerRig.Build(tmObject.transform,
                ("destino_01", new Vector3(0, 0, 0)), ("destino_02", new Vector3(0, 0, 5)),
                ("destino_03", new Vector3(0, 0, 10)), ("destino_04", new Vector3(0, 0, 15)),
                ("destino_05", new Vector3(0, 0, 20)), ("destino_finish", new Vector3(0, 0, 25)));
            rig.Root.transform.position = new Vector3(0, 0, -5);

            var tm = Add<TournamentManager>(tmObject);
            tm.cameraPlayer = rig.CameraObject.GetComponent<Camera>();
            tm.cameraIntro = Node<Camera>("CameraIntro");
            tm.questionIcon = Blank("question");

            // The UI: intro, game play (score, time, get ready, time left, quiver), results.
            var canvas = Node<Canvas>("Canvas").transform;
            tm.UIIntro = Node("UIIntro", canvas);
            Add<TranslateText>(Label("IntroText", tm.UIIntro.transform).gameObject).string_id = "tournament_intro";
            Add<TranslateText>(Button("ButtonStart", tm.UIIntro.transform, tm.GetReadyTournament, "Play").gameObject).string_id = "play";

            var play = Node("UIGamePlay", canvas).transform;
            tm.UIGamePlay = play.gameObject;
            tm.uiScoreText = Label("ScoreValue", play, "0");
            tm.uiTotalTime = Label("TimeValue", play, "0.00");
            tm.puntoFX = Label("PuntoFX", play);
            tm.puntoFXAnimator = Add<Animator>(tm.puntoFX.gameObject);
            tm.getReadyTextAnimator = Add<Animator>(Label("GetReady", play, "Get ready!").gameObject);
            tm.joyLeft = Picture("JoyLeft", play);
            tm.joyRight = Picture("JoyRight", play);
            tm.debugNextDestino = Button("DebugNextDestino", play, rig.Movement.IrHaciaSiguienteDestino, "Next").gameObject;
            var timeLeft = Picture("PanelTimeLeft", play).transform;
            Label("valueTime", timeLeft);
            PlayerRig.Quiver(play, null);

            tm.panelResults = Node("PanelResults", canvas, false);
            var results = tm.panelResults.transform;
            tm.resultFinalScore = Label("FinalScore", results);
            tm.resultFinalTime = Label("FinalTime", results);
            tm.worldPositionStatus = Label("WorldPositionStatus", results);
            // Not calculateOnEnable: the manager asks for the board once the score is posted.
            tm.leaderBoard = Node<TournamentLeaderboard>("Leaderboard", results);
            tm.leaderBoard.statusText = Label("StatusText", tm.leaderBoard.transform);
            tm.leaderBoard.entryContainer = Node("Entries", tm.leaderBoard.transform).transform;
            tm.leaderBoard.entryPrefab = (RectTransform)Prefab(Entry()).transform;
            Button("ButtonMainMenu", results, tm.LoadMainMenu, "Menu");

            // The circuit: each destination's trigger, its machines and how it is passed.
            var circuit = Node("Circuito").transform;
            Destination(rig, 0, 1, 20, SpinningTarget(circuit, new Vector3(8, 1, 0)));
            Destination(rig, 1, 1, 20, Dummy(circuit, new Vector3(8, 1, 5)));
            Destination(rig, 2, 1, 20, HingedTarget(circuit, new Vector3(8, 1, 10)));
            Destination(rig, 3, 1, 20, Balloon(circuit, new Vector3(8, 3, 15)));
            Destination(rig, 4, 0, 8, Launcher(circuit, new Vector3(8, 0, 20)));
            Destination(rig, 5, 0, 0);
        }

        /// <summary>Destination i: a trigger box; passed after its hits (0: none) or its seconds (0: none).</summary>
        static void Destination(PlayerRig rig, int i, int hits, int seconds, params Transform[] machines)
        {
            var d = rig.Destinations.GetChild(i).gameObject;
            var box = Add<BoxCollider>(d);
            box.isTrigger = true;
            box.size = new Vector3(2, 2, 2);
            var check = Add<DestinosCheck>(d);
            check.porHits = hits > 0;
            check.hitsNecesariosParaAvanzar = hits;
            check.porTiempo = seconds > 0;
            check.tiempoDeJuego = seconds;
            check.maquinas = machines;
        }

        /// <summary>A collider with a rigidbody, kinematic unless freed (the stand-in has no joints to hold it).</summary>
        static GameObject Body<T>(string name, Transform parent, Vector3 position, bool kinematic = true) where T : Collider
        {
            var go = Node(name, parent);
            go.transform.position = position;
            Add<T>(go);
            Add<Rigidbody>(go).isKinematic = kinematic;
            return go;
        }

        static BlancoCollision Target(GameObject go, BlancoCollision.Tipos tipo)
        {
            var b = Add<BlancoCollision>(go);
            b.tipo = tipo;
            return b;
        }

        /// <summary>A target face on a stand that a hinge spring raises (Activar) and lowers.</summary>
        static Transform SpinningTarget(Transform parent, Vector3 at)
        {
            var stand = Body<BoxCollider>("spin_stand", parent, at);
            var spin = Add<BlancoGiratorio>(stand);
            spin.hinge = Add<HingeJoint>(stand);
            spin.hinge.useSpring = true;
            spin.giroEnGrados = 90; spin.cfgSpringUp = 50; spin.cfgDamperUp = 5; spin.cfgSpringDown = 20; spin.cfgDamperDown = 5;
            Target(Body<BoxCollider>("spin_target", stand.transform, at), BlancoCollision.Tipos.Giratorio).blancoGiratorio = spin;
            return stand.transform;
        }

        /// <summary>A dummy: head, body and target, kinematic until it is taken apart.</summary>
        static Transform Dummy(Transform parent, Vector3 at)
        {
            var root = Node("dummy", parent);
            root.transform.position = at;
            var m = Add<Munieco>(root);
            var head = Body<SphereCollider>("Cabeza", root.transform, at + new Vector3(0, 1, 0));
            var body = Body<BoxCollider>("Cuerpo", root.transform, at);
            Add<ChildCollision>(head); Add<ChildCollision>(body);
            var target = Body<BoxCollider>("dummy_target", root.transform, at + new Vector3(0, 0, -0.3f));
            Target(target, BlancoCollision.Tipos.Munieco);
            m.cabezaRb = head.GetComponent<Rigidbody>();
            m.cuerpoRb = body.GetComponent<Rigidbody>();
            m.blancoRb = target.GetComponent<Rigidbody>();
            return root.transform;
        }

        /// <summary>A target on a hinge: its spring holds it until Activar frees it.</summary>
        static Transform HingedTarget(Transform parent, Vector3 at)
        {
            var go = Body<BoxCollider>("hinge_target", parent, at);
            Add<HingeJoint>(go).useSpring = true;
            Add<BlancoVisagra>(go);
            Target(go, BlancoCollision.Tipos.Visagra);
            return go.transform;
        }

        /// <summary>A balloon held by a constant force that is switched on by Activar, carrying a target.</summary>
        static Transform Balloon(Transform parent, Vector3 at)
        {
            var balloon = Body<SphereCollider>("balloon", parent, at);
            var rb = balloon.GetComponent<Rigidbody>();
            rb.mass = 0.6f; rb.drag = 1;
            var force = Add<ConstantForce>(balloon);
            force.force = new Vector3(0, 5.9f, 0);
            force.enabled = false;
            Target(Body<BoxCollider>("balloon_target", balloon.transform, at + new Vector3(0, -1, 0)), BlancoCollision.Tipos.Globo);
            Add<GloboTorneo>(balloon);
            return balloon.transform;
        }

        /// <summary>A launcher throwing breakable bottles from two spawn points.</summary>
        static Transform Launcher(Transform parent, Vector3 at)
        {
            var go = Node("launcher", parent);
            go.transform.position = at;
            var l = Add<Lanzador>(go);
            l.audioS = Add<AudioSource>(go);
            l.audioLanzar = Clip("lanzar");
            l.spawnPoints = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                var p = Node("spawn_" + i, go).transform;
                p.position = at + new Vector3(i == 0 ? -3 : 3, 0, 0);
                p.rotation = Quaternion.Euler(-60, i == 0 ? 20 : -20, 0);
                l.spawnPoints[i] = p;
            }
            var bottle = Node("botella");
            Add<Rigidbody>(bottle);
            Add<CapsuleCollider>(bottle);
            var parts = Add<ObjetoDesarmable>(bottle);
            parts.partes = new[] { Node("pieza_1", bottle).transform, Node("pieza_2", bottle).transform };
            parts.sonidosHit = new[] { Clip("botella_rota_1"), Clip("botella_rota_2") };
            l.botellaPrefab = Prefab(bottle.transform);
            return go.transform;
        }

        /// <summary>A leaderboard row: its image and the rank, name and score texts.</summary>
        static GameObject Entry()
        {
            var row = Node<Image>("LeaderboardEntry").gameObject;
            foreach (var name in new[] { "rankValue", "nameValue", "scoreValue" }) Label(name, row.transform);
            return row;
        }
    }
}
