// Stand-in for the Unity player's scene and message loop: the live objects, the messages
// (Awake, OnEnable, Start, Update, ...) found by reflection, coroutines, Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    internal static class World
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Game time in seconds, kept as a double so waits do not drift.</summary>
        internal static double Clock;

        internal static void Reset()
        {
            foreach (GameObject root in Roots.ToArray()) MarkDestroyed(root);
            Roots.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Clock = 0;
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        // ---- messages ----

        internal static void Report(Exception ex)
        {
            if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            // Unity only logs the exception; this also records it in Player.Errors as the type
            // name and the message.
            Player.Errors.Add(ex.GetType().Name + ": " + ex.Message);
            Debug.LogError(ex);
        }

        private static MethodInfo Method(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.ContainsGenericParameters) { found = m; break; }
                }
            }
            return methods[(type, name, argCount)] = found;
        }

        /// <summary>Calls a message if the behaviour's class has it; exceptions are logged, as Unity does.</summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = Method(mb.GetType(), message, args.Length);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (Exception ex)
            {
                Report(ex);
            }
        }

        // ---- components and activation ----

        internal static Component AddComponent(GameObject go, Type type, bool fill)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a component class");
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
            c.owner = go;
            go.components.Add(c);
            if (fill && go.placeholder) Placeholders.Fill(c);
            if (go.live && c is MonoBehaviour mb)
            {
                Behaviours.Add(mb);
                if (go.activeInHierarchy) Wake(mb);
            }
            return c;
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!go.live || go.destroyed || wasActive == go.activeInHierarchy) return;
            if (wasActive) Deactivate(go);
            else Activate(go);
        }

        /// <summary>Awake (first time) and OnEnable for an object that became active, then its active children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Wake(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Activate(child.gameObject);
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    StopAllCoroutines(mb);
                    if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.awoken && mb.gameObject.live && mb.gameObject.activeInHierarchy)
                Send(mb, mb.enabled ? "OnEnable" : "OnDisable");
        }

        // ---- frame phases ----

        private static bool Running(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        /// <summary>Start for every running behaviour that has not started yet (also those made by a Start).</summary>
        internal static void RunStarts()
        {
            // Start is retried for at most ten passes in a frame. If each Start creates the next
            // behaviour, the behaviours beyond the tenth pass wait until the next frame. Unity has
            // no such cap and calls Start before each behaviour's first Update.
            for (int pass = 0; pass < 10; pass++)
            {
                var due = Behaviours.FindAll(mb => !mb.started && mb.awoken && Running(mb));
                if (due.Count == 0) return;
                foreach (MonoBehaviour mb in due)
                {
                    if (mb.started || !Running(mb)) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        internal static void RunMessage(string message)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.started && Running(mb)) Send(mb, message);
            }
        }

        /// <summary>Sends a message to every awake behaviour on an active object.</summary>
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, message, args);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!mb.gameObject.live || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(mb, routine);
            Coroutines.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the coroutine up to its next wait; a nested enumerator runs at once.</summary>
        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Report(ex);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    continue;
                }
                object wait = top.Current;
                if (wait is IEnumerator nested && !(wait is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = wait;
                co.waitFrame = Time.frameCount;
                if (wait is WaitForSeconds seconds) co.waitUntil = (float)(Clock + seconds.seconds);
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.wait)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case WaitForSeconds _:
                    return !endOfFrame && Time.frameCount > co.waitFrame && Clock >= co.waitUntil - 1e-4;
                case CustomYieldInstruction custom:
                    return !endOfFrame && !custom.keepWaiting;
                case Coroutine other:
                    return !endOfFrame && other.done;
                default:
                    return !endOfFrame && Time.frameCount > co.waitFrame;
            }
        }

        internal static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                bool ready;
                try
                {
                    ready = Ready(co, endOfFrame);
                }
                catch (Exception ex)
                {
                    Report(ex);
                    co.done = true;
                    continue;
                }
                if (ready) Advance(co);
            }
            Coroutines.RemoveAll(co => co.done);
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null) co.done = true;
        }

        internal static void StopAllCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in Coroutines) if (ReferenceEquals(co.owner, mb)) co.done = true;
        }

        /// <summary>True while a coroutine waits on a web request or another custom wait.</summary>
        internal static bool WaitingOnCustom => Coroutines.Exists(co => !co.done && co.wait is CustomYieldInstruction);

        /// <summary>True while a coroutine waits for time, a custom wait or another coroutine,
        /// an Invoke or a delayed Destroy is due, or a behaviour has yet to Start.</summary>
        internal static bool Pending => invokes.Count > 0 || destroys.Count > 0
            || Behaviours.Exists(mb => !mb.started && mb.awoken && Running(mb))
            || Coroutines.Exists(co => !co.done && (co.wait is WaitForSeconds || co.wait is CustomYieldInstruction || co.wait is Coroutine));

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour mb, string method, float delay) => invokes.Add((mb, method, Clock + delay));

        internal static void RunInvokes()
        {
            foreach (var call in invokes.FindAll(i => i.due <= Clock + 1e-4))
            {
                invokes.Remove(call);
                if (call.owner.destroyed) continue;
                MethodInfo m = Method(call.owner.GetType(), call.method, 0);
                if (m == null) Debug.LogError("Invoke: no method " + call.method + " on " + call.owner.GetType().Name);
                else Send(call.owner, call.method);
            }
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object target, float delay)
        {
            if (!Object.IsNull(target)) destroys.Add((target, Clock + delay));
        }

        internal static void RunDestroys()
        {
            foreach (var entry in destroys.FindAll(d => d.due <= Clock + 1e-4))
            {
                destroys.Remove(entry);
                DestroyNow(entry.target);
            }
            Behaviours.RemoveAll(mb => mb.destroyed);
        }

        internal static void DestroyNow(Object target)
        {
            // Destroying a Transform is silently ignored here, whereas Unity logs an error.
            if (Object.IsNull(target) || target is Transform) return;
            if (target is GameObject go)
            {
                if (go.live && go.activeInHierarchy) Deactivate(go);
                go.transform.Detach();
                DestroyTree(go);
            }
            else if (target is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopAllCoroutines(mb);
                    if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.owner.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                target.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        // ---- finding ----

        /// <summary>Active live objects, depth first, roots in scene order.</summary>
        internal static IEnumerable<GameObject> ActiveObjects()
        {
            var stack = new Stack<GameObject>();
            for (int i = Roots.Count - 1; i >= 0; i--) stack.Push(Roots[i]);
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (go.destroyed || !go.activeSelf) continue;
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
            }
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in ActiveObjects())
            {
                Component c = go.Find(type);
                if (c != null) return c;
            }
            return null;
        }

        /// <summary>GameObject.Find: by name anywhere, or by '/' path from a root; missing parts
        /// of what the scene would hold are made as blank placeholders.</summary>
        internal static GameObject FindOrMake(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            if (parts.Length == 1)
            {
                foreach (GameObject go in ActiveObjects()) if (go.name == name) return go;
            }
            GameObject current = null;
            foreach (string part in parts)
            {
                GameObject next = null;
                IEnumerable<GameObject> candidates = current == null ? Roots : ChildObjects(current);
                foreach (GameObject go in candidates)
                {
                    if (!go.destroyed && go.activeSelf && go.name == part) { next = go; break; }
                }
                // A name or path part that matches nothing becomes a new blank placeholder, so
                // this never returns null. Unity's GameObject.Find returns null when nothing
                // matches.
                current = next ?? Placeholders.Child(current, part);
            }
            return current;
        }

        private static IEnumerable<GameObject> ChildObjects(GameObject go)
        {
            foreach (Transform child in go.transform.children) yield return child.gameObject;
        }
    }
}
