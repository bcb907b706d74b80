// Stand-in for the Unity engine's player loop (UnityEngine): FrameLoop runs frames on game time
// (life-cycle messages, coroutines, end-of-frame destroys), plus Coroutine and WaitForSeconds.
// The host and the tests drive it; nothing runs on its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int waitFrame;
        internal double waitUntil;
        internal bool done;
    }

    public static class FrameLoop
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static double now;

        /// <summary>Live GameObjects, active or not, in creation order (a snapshot).</summary>
        public static IEnumerable<GameObject> AllGameObjects => all.ToArray();

        /// <summary>One frame: Start, Update, coroutines, LateUpdate, destroys.</summary>
        public static void Step()
        {
            // Every frame advances by a fixed step of 1/targetFrameRate seconds (1/60 when unset),
            // not by measured real time as in Unity. With the rate at 30, each Step adds about
            // 0.0333 s.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            now += dt;
            Time.time = (float)now;
            Time.deltaTime = dt;
            Time.frameCount++;
            foreach (Behaviour b in LiveBehaviours())
                if (b.live && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (Behaviour b in LiveBehaviours())
                if (b.live && b.started) Send(b, "Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.waitFrame < Time.frameCount && now + 1e-4 >= co.waitUntil) Advance(co);
            foreach (Behaviour b in LiveBehaviours())
                if (b.live && b.started) Send(b, "LateUpdate");
            coroutines.RemoveAll(co => co.done);
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        /// <summary>Drops every object at once (no callbacks) and sets time, frame count and the quit flag back.</summary>
        public static void Reset()
        {
            foreach (GameObject go in all)
            {
                go.destroyed = true;
                foreach (Component c in go.components) { c.destroyed = true; c.live = false; }
            }
            all.Clear();
            pendingDestroy.Clear();
            foreach (Coroutine co in coroutines) co.done = true;
            coroutines.Clear();
            now = 0;
            Time.time = Time.deltaTime = 0f;
            Time.frameCount = 0;
            Application.isQuitRequested = false;
            Application.targetFrameRate = -1;
        }

        private static List<Behaviour> LiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in all)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Behaviour b && b.live) list.Add(b);
            return list;
        }

        /// <summary>Calls a life-cycle method by name (private, public or inherited) on a MonoBehaviour; an exception is logged.</summary>
        internal static void Send(Component c, string method)
        {
            if (!(c is MonoBehaviour)) return;
            Type type = c.GetType();
            if (!messages.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                        null, Type.EmptyTypes, null);
                messages[(type, method)] = m;
            }
            if (m == null) return;
            // The return value is dropped, so the body of a Start or other message declared as
            // IEnumerator never runs here, unlike Unity, which starts it as a coroutine.
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>Brings a Behaviour in line with its object: Awake on first activation, then OnEnable/OnDisable.</summary>
        internal static void Refresh(Behaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken && b.go.activeInHierarchy) { b.awoken = true; Send(b, "Awake"); }
            bool want = b.awoken && b.enabled && b.go.activeInHierarchy;
            if (want != b.live)
            {
                b.live = want;
                Send(b, want ? "OnEnable" : "OnDisable");
            }
            if (!b.go.activeInHierarchy) StopCoroutines(co => co.owner == b);
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (c is Behaviour b) Refresh(b);
            foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.go);
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                go.dying = true;
                RefreshTree(go);
                foreach (GameObject g in Subtree(go))
                {
                    foreach (Component c in g.components) Finish(c);
                    all.Remove(g);
                    g.destroyed = true;
                }
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is Behaviour b) { b.enabled = false; StopCoroutines(co => co.owner == b); }
                Finish(c);
                c.go.components.Remove(c);
            }
            else if (!(o is Component)) o.destroyed = true;
        }

        private static void Finish(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            c.live = false;
        }

        private static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++) list.AddRange(list[i].transform.children.Select(t => t.go));
            return list;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in coroutines) if (match(co)) co.done = true;
        }

        /// <summary>Runs the coroutine to its next wait; a yielded IEnumerator runs nested to its end first.</summary>
        private static void Advance(Coroutine co)
        {
            co.waitUntil = 0;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                co.waitFrame = Time.frameCount;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                // A yielded Coroutine, or any object other than an IEnumerator or WaitForSeconds,
                // waits only until the next frame, whereas Unity waits for a yielded Coroutine to
                // finish.
                if (y is WaitForSeconds w) co.waitUntil = now + w.seconds;
                return;
            }
            co.done = true;
        }
    }
}
