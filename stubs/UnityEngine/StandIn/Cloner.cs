// Stand-in for Unity's Instantiate: copies a GameObject tree with its components. Engine
// components are copied field by field; the game's components copy their serialized fields
// (public or [SerializeField]), as Unity does. References into the copied tree are remapped;
// events and delegates are not copied (code listeners stay with the original).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    /// <summary>
    /// Builds the whole copy tree first, mapping each source object to its copy, and only then
    /// copies fields, so references inside the tree point at the copies while references outside
    /// stay shared. A game-side [Serializable] class with a parameterless constructor is copied up
    /// to six levels deep; any other reference value in a game component is not written, leaving
    /// the copy's initial value. Destroyed components are skipped, and the clone is registered and
    /// activated only with no parent or a live one.
    /// </summary>
    internal static class Cloner
    {
        private static readonly object Keep = new object();

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CopyTree(source, null, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            MakeLive(copy, parent == null || parent.gameObject.live);
            if (copy.live && parent == null) World.Roots.Add(copy);
            if (copy.live && copy.activeInHierarchy) World.Activate(copy);
            return map[original];
        }

        private static GameObject CopyTree(GameObject from, GameObject parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(from.name, false) { placeholder = from.placeholder, hideFlags = from.hideFlags };
            go.SetActive(from.activeSelf);
            map[from] = go;
            map[from.transform] = go.transform;
            go.transform.CopyPose(from.transform);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            foreach (Component c in from.components)
            {
                if (c is Transform || c.destroyed) continue;
                var to = (Component)Activator.CreateInstance(c.GetType(), true);
                to.owner = go;
                go.components.Add(to);
                if (c is Behaviour b) ((Behaviour)to).enabled = b.enabled;
                map[c] = to;
                pairs.Add((c, to));
            }
            foreach (Transform child in from.transform.children) CopyTree(child.gameObject, go, map, pairs);
            return go;
        }

        private static void MakeLive(GameObject go, bool live)
        {
            go.live = live;
            if (live)
            {
                foreach (Component c in go.components) if (c is MonoBehaviour mb) World.Behaviours.Add(mb);
            }
            foreach (Transform child in go.transform.children) MakeLive(child.gameObject, live);
        }

        private static bool IsBase(Type t)
            => t == null || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = from.GetType(); !IsBase(t); t = t.BaseType)
            {
                bool engine = t.Assembly == Placeholders.Engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !Placeholders.Serialized(f)) continue;
                    object value = Copy(f.GetValue(from), engine, map, depth);
                    if (value != Keep) f.SetValue(to, value);
                }
            }
        }

        /// <summary>A copy of a field value: objects remapped, lists and [Serializable] classes copied.</summary>
        private static object Copy(object value, bool engine, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type type = value.GetType();
            if (type.IsValueType || value is string) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Element(array.GetValue(i), engine, map, depth), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(Element(item, engine, map, depth));
                return copy;
            }
            bool ownClass = !type.Assembly.GetName().Name.StartsWith("System") && type.Assembly != typeof(object).Assembly;
            if (depth < 6 && ownClass && Attribute.IsDefined(type, typeof(SerializableAttribute)) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return engine ? value : Keep;
        }

        private static object Element(object item, bool engine, Dictionary<Object, Object> map, int depth)
        {
            object copy = Copy(item, engine, map, depth);
            return copy == Keep ? item : copy;
        }
    }
}
