// Stand-in for the Unity engine (not Unity): Instantiate. It copies a hierarchy with its
// components; references that point inside the copied hierarchy are pointed at the copies, as
// Unity does. Scripts get their serialized fields (public or [SerializeField]) copied; the
// engine's own components get all their state. Runtime listeners of events are not copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? at)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new NotSupportedException("Instantiate of " + original.GetType().Name);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = Engine.CreateAsset(() => CloneTree(source.transform, map));
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            Vector3 worldPos = source.transform.position;
            Engine.Place(copy, parent);
            if (at.HasValue) { copy.transform.position = at.Value.pos; copy.transform.localRotation = at.Value.rot; }
            else if (parent == null || worldStays) copy.transform.position = worldPos;
            return original is Component ? map[original] : copy;
        }

        static GameObject CloneTree(Transform src, Dictionary<Object, Object> map)
        {
            var go = src is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.tag = src.gameObject.tag;
            go.activeField = src.gameObject.activeField;
            var t = go.transform;
            t.localPosition = src.localPosition; t.localScale = src.localScale; t.localRotation = src.localRotation;
            if (src is RectTransform sr && t is RectTransform tr)
            {
                tr.sizeDelta = sr.sizeDelta; tr.anchorMin = sr.anchorMin; tr.anchorMax = sr.anchorMax;
            }
            map[src.gameObject] = go;
            map[src] = t;
            foreach (var c in src.gameObject.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.children)
                Engine.Reparent(CloneTree(child, map).transform, t, -1);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).enabledField = b.enabledField;
            for (var t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                CopyDeclared(t, src, dst, map);
        }

        static void CopyDeclared(Type t, object src, object dst, Dictionary<Object, Object> map)
        {
            bool own = t.Assembly == engine;
            foreach (var f in t.GetFields(Fields))
            {
                if (f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) continue;
                if (!own && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                if (!own && typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                f.SetValue(dst, Copy(f.GetValue(src), map));
            }
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
                case UnityEventBase e: return e.CloneMapped(o => (Object)Copy(o, map));
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum) return v;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) list.Add(Copy(item, map));
                return list;
            }
            if (v is IDictionary d)
            {
                var dict = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in d) dict[Copy(e.Key, map)] = Copy(e.Value, map);
                return dict;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(HashSet<>)) return Activator.CreateInstance(type, v);
            if (type.IsValueType && type.Assembly == engine) return v;
            if (!type.IsValueType && !type.IsSerializable) return v;
            var copy = type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                CopyDeclared(t, v, copy, map);
            return copy;
        }
    }
}
