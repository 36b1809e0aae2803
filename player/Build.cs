// Helpers the scene builders use to make objects as Unity's scene and prefab files would:
// objects, UI objects, components, Inspector wiring and placeholder art.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    public static class Build
    {
        /// <summary>Reference pixels that span the camera's height.</summary>
        public const float CanvasHeight = 1080f;
        /// <summary>A root canvas's scale: its reference pixels in world units.</summary>
        public static Vector3 CanvasScale => Vector3.one * (10f / CanvasHeight);
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public static void Reset() => sprites.Clear();

        /// <summary>A blank placeholder sprite; the same name gives the same sprite.</summary>
        public static Sprite Sprite(string name)
        {
            if (!sprites.TryGetValue(name, out var s)) sprites[name] = s = UnityEngine.Sprite.Placeholder(name);
            return s;
        }

        /// <summary>An object, optionally under parent at local x, y.</summary>
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            go.SetActive(active);
            return go;
        }

        /// <summary>A UI object of size w × h (reference pixels) at anchored x, y under parent.</summary>
        public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            var rt = (RectTransform)go.transform;
            rt.anchoredPosition = new Vector2(x, y);
            rt.sizeDelta = new Vector2(w, h);
            go.SetActive(active);
            return go;
        }

        /// <summary>A UI object stretched over its parent.</summary>
        public static GameObject Stretch(string name, Transform parent, bool active = true)
        {
            var go = Ui(name, parent, 0, 0, 0, 0, active);
            var rt = (RectTransform)go.transform;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            return go;
        }

        /// <summary>A root canvas: 1080 reference pixels span the camera's height; it takes input
        /// through its GraphicRaycaster.</summary>
        public static GameObject Canvas(string name = "Canvas")
        {
            var go = new GameObject(name, typeof(RectTransform));
            ((RectTransform)go.transform).sizeDelta = new Vector2(CanvasHeight * UnityEngine.Screen.width / UnityEngine.Screen.height, CanvasHeight);
            go.transform.localScale = CanvasScale;
            go.AddComponent<UnityEngine.Canvas>();
            go.AddComponent<GraphicRaycaster>();
            return go;
        }

        /// <summary>The camera tagged MainCamera, at the origin.</summary>
        public static GameObject Camera(string name = "Main Camera")
        {
            var go = new GameObject(name) { tag = "MainCamera" };
            go.AddComponent<UnityEngine.Camera>();
            return go;
        }

        public static T Add<T>(this GameObject go, Action<T> init = null) where T : Component
        {
            var c = go.AddComponent<T>();
            init?.Invoke(c);
            return c;
        }

        public static Image Image(this GameObject go, string sprite = null)
        {
            var image = go.AddComponent<Image>();
            if (sprite != null) image.sprite = Sprite(sprite);
            return image;
        }

        public static Text Text(this GameObject go, string text = "")
        {
            var t = go.AddComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>A button (with an image) whose onClick calls each (target, method, argument).</summary>
        public static Button Button(this GameObject go, params (UnityEngine.Object target, string method, object arg)[] onClick)
        {
            if (go.GetComponent<Image>() == null) go.Image(go.name);
            var b = go.AddComponent<Button>();
            foreach (var c in onClick) b.onClick.AddPersistentListener(c.target, c.method, c.arg);
            return b;
        }

        /// <summary>Wires a listener as the Inspector does.</summary>
        public static void On(this UnityEventBase e, UnityEngine.Object target, string method, object arg = null) =>
            e.AddPersistentListener(target, method, arg);

        public static Animator Animator(this GameObject go, AnimatorController controller)
        {
            var a = go.AddComponent<Animator>();
            a.runtimeAnimatorController = controller;
            return a;
        }

        /// <summary>A field set as Unity's loader sets a serialized one, private ones included.</summary>
        public static void Set(this object target, string field, object value) => Engine.SetField(target, field, value);

        public static GameObject Child(this GameObject go, string path) =>
            go.transform.Find(path)?.gameObject ?? throw new ArgumentException($"{go.name} has no child {path}");

        /// <summary>A ScriptableObject asset.</summary>
        public static T Asset<T>(string name, Action<T> init = null) where T : ScriptableObject
        {
            var a = ScriptableObject.CreateInstance<T>();
            a.name = name;
            init?.Invoke(a);
            return a;
        }

        /// <summary>A prefab: an object made outside every scene.</summary>
        public static GameObject Prefab(Func<GameObject> make) => Engine.CreateAsset(make);
    }
}
