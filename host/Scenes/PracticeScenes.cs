using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The practice ranges: the player at three marks (short, middle, long) in front of one target,
    /// Practice with its HUD texts and windows, the quiver of free and pro arrows and the tutorial
    /// panel. practice_01 is indoor and unlocks practice_02; practice_02 is outdoor with low wind,
    /// plants, birds and the advice balloon, and unlocks challenge_01.
    /// </summary>
    public static class PracticeScenes
    {
        public static void BuildPractice01() { Build("practice_02", "Outdoor Practice", false); }
        public static void BuildPractice02() { Build("challenge_01", "Hit the Targets", true); }

        static void Build(string unlock, string unlockTitle, bool outdoor)
        {
            // The player first: Practice finds it and sends it to the first mark in its Awake.
            var rig = PlayerRig.Build(null,
                ("DistanciaCorta", new Vector3(0, 0, 20)), ("DistanciaMedia", new Vector3(0, 0, 12)), ("DistanciaLarga", new Vector3(0, 0, 0)));

            var canvas = Node<Canvas>("Canvas").transform;
            Label("FlechasLabel", canvas, "Arrows").gameObject.AddComponent<TranslateText>().string_id = "arrows";
            var practice = Node<Practice>("Practice");
            practice.scene_to_unlock = unlock;
            practice.scene_to_unlock_title = unlockTitle;
            practice.flechasValue = Label("FlechasValue", canvas);
            practice.scoreValue = Label("ScoreValue", canvas);
            practice.puntoFX = Label("PuntoFX", canvas);
            practice.puntoFXAnimator = Add<Animator>(practice.puntoFX.gameObject);
            practice.adviceHighScore = Node<Animator>("AdviceHighScore", canvas);
            practice.winIcon = Blank("win");
            practice.loseIcon = Blank("lose");
            practice.questionIcon = Blank("question");
            rig.Shoot.practiceScript = practice;

            PlayerRig.ShootControl(canvas);

            // The quiver: icons dragged to the screen centre load the bow; the tutorial panel
            // (shown in practice_01 only) loads it with a tap.
            var carcaj = PlayerRig.Quiver(canvas, canvas);
            carcaj.playerShoot = rig.Shoot;
            var tutorial = carcaj.uiPanelTutorial;
            Label("Text", tutorial.transform, "Drag an arrow to the centre of the screen, or tap one here.");
            Button("FlechaFree", tutorial.transform, () => carcaj.CargarFlecha("FlechaFree"));
            Button("FlechaPro", tutorial.transform, () => carcaj.CargarFlecha("FlechaPro"));

            var target = Node("Blanco");
            target.transform.position = new Vector3(0, 1.6f, 30);
            Add<BoxCollider>(target).size = new Vector3(1.5f, 1.5f, 0.1f);
            Add<Blanco>(target).practiceScript = practice;

            if (outdoor) Outdoor(canvas);
        }

        /// <summary>Low wind, plants swaying in it, bursts of birds and the advice balloon.</summary>
        static void Outdoor(Transform canvas)
        {
            var wind = Node<WindManager>("WindManager");
            wind.direccion = new Vector3(1, 0, 0);
            wind.potencia = 0.2f;
            for (int i = 0; i < 2; i++)
            {
                var plant = Node<PlantaViento>("Planta" + (i + 1));
                plant.transform.position = new Vector3(i == 0 ? -4 : 4, 0, 24);
                Node("Modelo", plant.transform);
            }
            var birds = Node<SpawnBirds>("SpawnBirds");
            birds.transform.position = new Vector3(-30, 15, 45);
            birds.birdPrefab = Prefab(Add<Animator>(Node("Bird")).transform);

            var panel = Node<AdviceWindow>("GloboAdvice", canvas).gameObject;
            Add<Animator>(panel);
            Label("Text", panel.transform);
            var globo = Node<Globo>("Globo");
            globo.transform.position = new Vector3(5, 4, 28);
            Add<SphereCollider>(globo.gameObject);
            globo.movimiento = new Vector3(0, 0.05f, 0);
            globo.rotacion = new Vector3(0, 10, 0);
            globo.frases = new[]
            {
                "Hold the draw still and the view zooms in: you aim better.",
                "The wind pushes your arrows sideways. Zero Wind arrows ignore it.",
                "Draw the bow fully for the strongest shot.",
            };
        }
    }
}
