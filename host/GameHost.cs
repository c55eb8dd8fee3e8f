/*
 * Drives the engine from typed commands and records what it prints. Start resets the engine and
 * the service hooks, registers each scene builder, loads main_menu and runs one frame. Execute
 * turns each line into a click, button or axis input, key press, drag, arrow hit, text dump or
 * scene load, then runs one more frame unless the command returned early. Output and dragHandlers
 * are the shared state, and Start clears both; OnDrag fills dragHandlers while scenes are built,
 * and Drag reads it back. Handlers are called through Guarded, so an exception is logged and the
 * next command still runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Facebook.Unity;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Host
{
    /// <summary>
    /// Does the engine's part: registers the scene builders, runs the frames and turns the typed
    /// commands into the player's input.
    /// </summary>
    public static class GameHost
    {
        public static readonly List<string> Output = new List<string>();
        /// <summary>
        /// Holds the begin and end callbacks that OnDrag registered for each icon. Drag looks them
        /// up by the exact GameObject that GameObject.Find returns, and a second registration for
        /// the same icon replaces the first.
        /// </summary>
        static readonly Dictionary<GameObject, (Action<BaseEventData> begin, Action<BaseEventData> end)> dragHandlers
            = new Dictionary<GameObject, (Action<BaseEventData>, Action<BaseEventData>)>();

        /// <summary>A clean engine and stand-ins, every scene registered, main_menu built and one frame run.</summary>
        public static void Start()
        {
            Engine.Reset();
            Output.Clear(); dragHandlers.Clear();
            GS.ResetStandIn(); FB.ResetStandIn();
            CrossPlatformInputManager.ResetStandIn(); UnityPurchasing.ResetStandIn();
            Engine.OnFrame += GS.TickStandIn;
            // These are the names the menu buttons pass to LoadLevel and the load command passes
            // to SceneManager.LoadScene; forest is registered here but reached only through the
            // load command.
            Engine.RegisterScene("main_menu", MainMenuScene.Build);
            Engine.RegisterScene("practice_01", PracticeScenes.BuildPractice01);
            Engine.RegisterScene("practice_02", PracticeScenes.BuildPractice02);
            Engine.RegisterScene("challenge_01", ChallengeScenes.BuildChallenge01);
            Engine.RegisterScene("challenge_02", ChallengeScenes.BuildChallenge02);
            Engine.RegisterScene("challenge_03", ChallengeScenes.BuildChallenge03);
            Engine.RegisterScene("Torneo", TournamentScene.Build);
            Engine.RegisterScene("forest", ForestScene.Build);
            Engine.LoadSceneNow("main_menu", true);
            Engine.Step();
        }

        /// <summary>What the engine's event trigger would call when the icon is dragged and dropped.</summary>
        public static void OnDrag(GameObject icon, Action<BaseEventData> begin, Action<BaseEventData> end)
        {
            dragHandlers[icon] = (begin, end);
        }

        public static void Print(string s)
        {
            Console.WriteLine(s);
            Output.Add(s);
        }

        /// <summary>Runs one command; false on quit.</summary>
        public static bool Execute(string line)
        {
            // Splitting on spaces and dropping empty entries tolerates extra spaces. A name
            // containing a space cannot be given, because only words[1] is read as the argument.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            Print("> " + line.Trim());
            // One-word commands get an empty argument. axis and hit read words[2] and words[3]
            // directly, so they need that many words.
            string arg = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "quit": return false;
                case "wait": Engine.RunFor(Number(arg)); return true;
                case "click": Click(arg); break;
                case "press": CrossPlatformInputManager.SetButtonDown(arg); break;
                case "release": CrossPlatformInputManager.SetButtonUp(arg); break;
                case "axis": CrossPlatformInputManager.SetAxis(arg, Number(words[2])); break;
                // The key name is matched ignoring case, so "key escape" gives KeyCode.Escape; a
                // name not in KeyCode makes Enum.Parse throw.
                case "key": Input.PressKeyStandIn((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
                case "drag": Drag(arg); break;
                case "hit": Hit(arg, Number(words[2]), Number(words[3])); break;
                case "texts": foreach (var t in Texts()) Print(t); return true;
                case "load":
                    if (arg != "forest") { Print("load takes only forest, which no menu button loads"); return true; }
                    UnityEngine.SceneManagement.SceneManager.LoadScene(arg); break;
                default: Print("unknown command: " + words[0]); return true;
            }
            // Every input command, even one whose target was not found, ends with one frame, so
            // the game's update code sees the input.
            Engine.Step();
            return true;
        }

        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>The path of an object from its root, as "A/B/C".</summary>
        public static string PathOf(Transform t)
        {
            // Walks up to the root and joins the names, so a Text named Title under Menu under
            // Canvas gives "Canvas/Menu/Title".
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>The active object NAME (or path A/B) that has a T, as the pointer would reach it.</summary>
        public static T FindActive<T>(string name) where T : Component
        {
            // GameObject.Find is tried first. If it finds an object without a T, for example a
            // label with the same name, the search below is used instead.
            var found = GameObject.Find(name);
            if (found != null && found.GetComponent<T>() != null) return found.GetComponent<T>();
            var last = name.Split('/').Last();
            // The fallback matches the last segment by name and the full path by suffix, so
            // "Menu/ButtonPractice" finds GameController/Canvas/Menu/ButtonPractice; if several
            // match, the first one returned wins.
            return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == last && PathOf(c.transform).EndsWith(name));
        }

        static void Click(string name)
        {
            var button = FindActive<Button>(name);
            if (button == null) { Print("no active button " + name); return; }
            if (!button.interactable || !button.enabled) { Print("button " + name + " is not interactable"); return; }
            // Each ancestor, the button itself included, is checked. A CanvasGroup that blocks no
            // raycasts or is not interactable refuses the click, as it would stop the pointer.
            for (var t = button.transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && (!group.blocksRaycasts || !group.interactable)) { Print("button " + name + " is under a CanvasGroup that takes no clicks"); return; }
            }
            Guarded(name, () => button.onClick.Invoke());
        }

        /// <summary>An exception in a handler is logged and the game goes on, as in the engine.</summary>
        static void Guarded(string what, Action action)
        {
            try { action(); }
            catch (Exception ex) { Debug.LogError("Exception in " + what + ": " + ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace); }
        }

        static void Drag(string name)
        {
            var icon = GameObject.Find(name);
            if (icon == null || !dragHandlers.TryGetValue(icon, out var handlers)) { Print("no draggable icon " + name); return; }
            var data = new BaseEventData(icon);
            Guarded(name, () => handlers.begin(data));
            // Between the begin and end callbacks the mouse moves to the screen's centre and one
            // frame runs, so the drop lands there; on 800x600 that is (400, 300).
            Input.SetMousePositionStandIn(new Vector3(Screen.width / 2, Screen.height / 2, 0));
            Engine.Step();
            Guarded(name, () => handlers.end(data));
        }

        static void Hit(string name, float dx, float dy)
        {
            var target = GameObject.Find(name);
            if (target == null) { Print("no object " + name); return; }
            var arrow = UnityEngine.Object.FindObjectsOfType<Flecha>().LastOrDefault(f => f.GetComponent<CapsuleCollider>() is CapsuleCollider c && c.enabled);
            if (arrow == null) { Print("no arrow in flight"); return; }
            var targetCollider = target.GetComponent<Collider>() ?? target.GetComponentInChildren<Collider>();
            var arrowCollider = arrow.GetComponent<CapsuleCollider>();
            // dx and dy offset the hit along the target's right and up axes: "hit Blanco 0.2 -0.1"
            // lands 0.2 to its right and 0.1 below its position.
            var point = target.transform.position + target.transform.right * dx + target.transform.up * dy;
            var velocity = arrow.GetComponent<Rigidbody>()?.velocity ?? Vector3.zero;
            arrow.transform.position = point;
            // Both sides get OnCollisionEnter, each Collision naming the other collider, with
            // opposite normals. The target's Collision carries the arrow's velocity and the
            // arrow's carries the negation; objects without that method are passed over.
            target.SendMessage("OnCollisionEnter", new Collision(arrowCollider, targetCollider, point, -arrow.transform.forward, velocity), SendMessageOptions.DontRequireReceiver);
            arrow.gameObject.SendMessage("OnCollisionEnter", new Collision(targetCollider, arrowCollider, point, arrow.transform.forward, -velocity), SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Every active Text: its path and content.</summary>
        public static List<string> Texts()
        {
            return UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled)
                .Select(t => PathOf(t.transform) + ": " + t.text).ToList();
        }
    }
}
