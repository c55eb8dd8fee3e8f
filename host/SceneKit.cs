using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What the scene builders use to make objects, as the engine's editor would: named objects in a
    /// hierarchy, components with their inspector fields, buttons wired to their handlers, prefabs.
    /// </summary>
    public static class SceneKit
    {
        public static GameObject Node(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }
        public static GameObject Node(string name, GameObject parent, bool active = true)
        {
            return Node(name, parent == null ? null : parent.transform, active);
        }

        public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

        public static T Node<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            return Node(name, parent, active).AddComponent<T>();
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            var t = Node<Text>(name, parent);
            t.text = text;
            return t;
        }

        public static Image Picture(string name, Transform parent)
        {
            var image = Node<Image>(name, parent);
            image.sprite = Blank(name);
            return image;
        }

        /// <summary>A blank placeholder where the game has art.</summary>
        public static Sprite Blank(string name)
        {
            var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

        /// <summary>A button with a child Text label, its click wired to the handler.</summary>
        public static Button Button(string name, Transform parent, UnityAction onClick, string label = null, bool active = true)
        {
            var button = Node<Button>(name, parent, active);
            Node<Image>("Image", button.transform);
            if (label != null) Label("Text", button.transform, label);
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>Makes an object a prefab asset: out of the scene, only ever cloned.</summary>
        public static T Prefab<T>(T o) where T : UnityEngine.Object { return Engine.MakeAsset(o); }

        /// <summary>Sets an inspector field, private ones ([SerializeField]) too.</summary>
        public static void Set(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
