using System.Collections.Generic;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>The game's bow and arrow prefabs, as the scenes' inspectors reference them (no art).</summary>
    public static class Prefabs
    {
        /// <summary>The bow ids in BowList's order: the shop and the selection step through them by index.</summary>
        public static readonly string[] BowIds =
        {
            "amt_starter", "amt_escuela", "prana_gold_medal", "bear_cub", "bear_cheyenne", "bear_kodiak",
            "bear_mag_48", "martin_freedom", "martin_panther", "eat_ingo", "eat_pigui",
        };
        public static readonly string[] ArrowIds = { "amt_starter", "amt_home", "zero_wind", "lucky_fire" };

        /// <summary>A bow: Arco with its animator and audio, the hands, the arrow spawn point and the sight.</summary>
        public static GameObject Bow(string id)
        {
            var bow = Node(id);
            var arco = Add<Arco>(bow);
            arco.id = id;
            Add<Animator>(bow);
            arco.audioSource = Add<AudioSource>(bow);
            arco.tenzandoArco = Clip("tensando_arco");
            arco.disparoFlecha = Clip("disparo_flecha");
            arco.disparoVacio = Clip("disparo_vacio");
            arco.audioRecarga = Clip("recarga");
            var trador = Node("Trador", bow);
            var startPos = Node("ManoDerechaStartPos", trador);
            var manoDerecha = Node("ManoDerecha", startPos);
            Add<Animator>(manoDerecha);
            Node("MedidorPuntoDeTiro", trador);
            Node("SpawnFlecha", trador).transform.localPosition = new Vector3(0, 0, 0.5f);
            var izquierdaPos = Node("ManoIzquierdaStartPos", bow);
            var manoIzquierda = Node("ManoIzquierda", izquierdaPos);
            arco.manoDerecha = manoDerecha.transform;
            arco.manoIzquierda = manoIzquierda.transform;
            arco.manoIzquierdaStartPos = izquierdaPos.transform;
            return Prefab(bow);
        }

        public static List<GameObject> Bows()
        {
            var list = new List<GameObject>();
            foreach (var id in BowIds) list.Add(Bow(id));
            return list;
        }

        /// <summary>An arrow: tagged Flecha, with its rigidbody, capsule collider, child box collider and trail.</summary>
        public static Transform Arrow(string id, bool windReduction = false)
        {
            var arrow = Node(id);
            arrow.tag = "Flecha";
            var flecha = Add<Flecha>(arrow);
            flecha.id = id;
            flecha.windReduction = windReduction;
            var body = Add<Rigidbody>(arrow);
            body.useGravity = false;
            Add<CapsuleCollider>(arrow).direction = 2;
            var tip = Node("Punta", arrow);
            Add<BoxCollider>(tip).size = new Vector3(0.05f, 0.05f, 0.2f);
            Add<TrailRenderer>(Node("Trail", arrow));
            return Prefab(arrow.transform);
        }

        /// <summary>The arrow models the shop shows, one per arrow of ArrowList.</summary>
        public static GameObject[] ArrowModels()
        {
            var list = new List<GameObject>();
            foreach (var id in ArrowIds) list.Add(Arrow(id, id == "zero_wind").gameObject);
            return list.ToArray();
        }
    }
}
