// Stand-in for the Unity engine's object copying and serialisation defaults (UnityEngine): the
// deep copy behind Object.Instantiate, and the empty values serialised List/array/string fields get.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static GameObject Clone(GameObject source, (Vector3 pos, Quaternion rot)? place)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, map);
            root.selfActive = false; // the SetActive below then wakes the copies
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            root.name = source.name + "(Clone)";
            if (place != null) { root.transform.position = place.Value.pos; root.transform.rotation = place.Value.rot; }
            root.SetActive(source.activeSelf);
            return root;
        }

        /// <summary>New objects for the object and its children, fields not yet copied.</summary>
        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name);
            copy.selfActive = source.selfActive;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                if (c is Transform) { map[c] = copy.transform; continue; }
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.go.destroyed) continue;
                GameObject cc = CopyTree(child.go, map);
                cc.transform.parentT = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        /// <summary>Copies the instance fields below Component (none marked [NonSerialized], and of the game's own
        /// types only the serialised ones, as Unity does; the rest keep the values the new instance started with);
        /// references into the copied hierarchy are re-pointed.</summary>
        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (t == typeof(Transform) && f.FieldType != typeof(Vector3) && f.FieldType != typeof(Quaternion)) continue;
                    if (f.IsNotSerialized || t.Assembly != typeof(Component).Assembly && !IsSerialized(f)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            FillSerialized(to);
        }

        private static object Map(object v, Dictionary<object, object> map) =>
            v != null && map.TryGetValue(v, out object mapped) ? mapped : v;

        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || map.ContainsKey(v)) return Map(v, map);
            if (v is Array a)
            {
                Array na = (Array)a.Clone();
                if (a.Rank == 1)
                    for (int i = 0; i < na.Length; i++) na.SetValue(Map(na.GetValue(i), map), i);
                return na;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v) nl.Add(Map(item, map));
                return nl;
            }
            return v;
        }

        private static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        /// <summary>A null public or [SerializeField] string, List or array field gets an empty value, as serialisation gives.</summary>
        internal static void FillSerialized(Component c)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!IsSerialized(f)) continue;
                    if (f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                }
        }
    }
}
