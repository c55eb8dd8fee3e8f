using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The player as the practice, challenge and tournament scenes hold it: the root Jugador that
    /// walks (PlayerMovement) and its child Jugador that aims, holds the bow and shoots. The
    /// gameplay components start switched off; the Jugador script switches them on.
    /// </summary>
    public class PlayerRig
    {
        public GameObject Root, Player, CameraObject, Arms;
        public Transform Destinations;
        public PlayerMovement Movement;
        public PlayerShoot Shoot;
        public Jugador Jugador;

        /// <summary>Builds the player; destinations are placed under destinationParent (the root's own container when null).</summary>
        public static PlayerRig Build(Transform destinationParent = null, params (string name, Vector3 position)[] destinations)
        {
            var rig = new PlayerRig();
            rig.Root = Node("Jugador");
            rig.Destinations = Node("Destinos", destinationParent).transform;
            foreach (var d in destinations) Node(d.name, rig.Destinations).transform.position = d.position;
            var body = Add<Rigidbody>(rig.Root);
            body.isKinematic = true;
            body.useGravity = false;
            Add<AudioSource>(rig.Root);
            Add<Animator>(rig.Root);
            rig.Movement = Add<PlayerMovement>(rig.Root);
            rig.Movement.contenedorDestinos = rig.Destinations;
            rig.Movement.debugSpeed = 1;
            rig.Movement.audioFootStepGroundGrass = Clip("footstep_grass");
            rig.Movement.audioFootStepGroundSnow = Clip("footstep_snow");
            rig.Movement.audioFootStepFloorWood = Clip("footstep_wood");
            rig.Movement.enabled = false;
            if (destinations.Length > 0) rig.Root.transform.position = destinations[0].position;

            rig.Player = Node("Jugador", rig.Root);
            rig.Player.tag = "Jugador";
            Add<BoxCollider>(rig.Player);
            var aim = Add<PlayerAim>(rig.Player);
            aim.enabled = false;

            rig.CameraObject = Node("Main Camera", rig.Player);
            rig.CameraObject.tag = "MainCamera";
            Add<Camera>(rig.CameraObject);
            Add<AudioListener>(rig.CameraObject);
            rig.Shoot = Add<PlayerShoot>(rig.CameraObject);
            rig.Shoot.prefab_flecha_free = Prefabs.Arrow("amt_starter");
            rig.Shoot.prefab_flecha_pro = Prefabs.Arrow("zero_wind", true);
            rig.Shoot.enabled = false;
            var bowHolder = Node("ContenedorArco", rig.CameraObject);

            rig.Arms = Node("Brazos", rig.CameraObject);
            var brazos = Add<Brazos>(rig.Arms);
            brazos.playerShoot = rig.Shoot;
            brazos.animBrazos = Add<Animator>(rig.Arms);
            brazos.animBrazos.AddEventStandIn("reload", 0.5f, "RecargarArco");
            brazos.animBrazos.AddEventStandIn("reload", 1.0f, "ListoParaDisparar");
            brazos.enabled = false;
            rig.Shoot.brazos = rig.Arms.transform;

            rig.Jugador = Add<Jugador>(rig.Player);
            rig.Jugador.bows = Prefabs.Bows();
            rig.Jugador.jugadorContenedorArco = bowHolder.transform;
            rig.Jugador.playerMovement = rig.Movement;
            rig.Jugador.playerAim = aim;
            rig.Jugador.playerShoot = rig.Shoot;
            rig.Jugador.playerBrazos = brazos;
            return rig;
        }

        /// <summary>
        /// The quiver UI: arrow icons dragged to the screen centre load the bow (CarcajManager), the
        /// pro arrow count, and an empty tutorial panel beside it that a scene may fill.
        /// </summary>
        public static CarcajManager Quiver(Transform parent, Transform iconContainer)
        {
            var carcaj = Node<CarcajManager>("Carcaj", parent);
            carcaj.contenedor = iconContainer ?? carcaj.transform;
            carcaj.prefabFlechaFree = Prefab((RectTransform)Picture("BotonFlechaFree", null).transform);
            carcaj.prefabFlechaPro = Prefab((RectTransform)Picture("BotonFlechaPro", null).transform);
            foreach (var name in new[] { "BotonFlechaFree", "BotonFlechaPro" })
                GameHost.OnDrag(Picture(name, carcaj.transform).gameObject, carcaj.DragStart, carcaj.DragEnd);
            carcaj.flechasProValue = Label("FlechasProValue", carcaj.transform);
            carcaj.uiPanelTutorial = Node("PanelTutorial", parent);
            return carcaj;
        }

        /// <summary>The shoot control, turning from green to red as the bow is drawn.</summary>
        public static void ShootControl(Transform parent)
        {
            var tint = Add<ColorearTensionEnDisparador>(Picture("BotonDisparo", parent).gameObject);
            tint.joystickButton = tint.GetComponent<UnityEngine.UI.Image>();
            tint.poco = Color.green; tint.medio = Color.yellow; tint.mucho = Color.red;
        }
    }
}
