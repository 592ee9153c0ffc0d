// Stand-in for Unity's player loop: the host-facing engine (namespace StandIn). It keeps the live
// objects, sends Unity's messages by reflection, runs coroutines, Invoke, timed Destroy and scene
// loads, and steps Time by a fixed frame step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        // Seconds of game time per frame (before Time.timeScale).
        public static float FrameStep = 0.02f;
        // Builds a scene by name when it is loaded and returns its build index (-1 when unknown).
        public static Func<string, int> SceneBuilder;
        // Answers Resources.Load for a path when no data file is there (the host's registered prefabs).
        public static Func<string, Object> PrefabProvider;
        // Every Debug.Log line, and where each is written as it comes.
        public static readonly List<string> Log = new List<string>();
        public static Action<string> OnLog = Console.WriteLine;
        // Exceptions thrown by the game's messages, coroutines and invokes (logged, as Unity does).
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static int assetScope, deferring;
        internal static int frameCount;
        internal static double time;
        internal static string activeScene = "";
        static readonly List<GameObject> live = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, double at)> timedDestroys = new List<(Object, double)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Invocation { public MonoBehaviour owner; public string method; public double at; public float repeat; }

        public static IEnumerable<GameObject> Objects => live.Where(g => !g.destroyed).ToList();
        public static string ActiveScene => activeScene;

        // Starts afresh: every object is gone (without messages), the clock is 0, prefs come from the folder.
        public static void Reset(string prefsFolder)
        {
            foreach (var go in live) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            live.Clear(); coroutines.Clear(); invokes.Clear(); timedDestroys.Clear(); destroyQueue.Clear();
            Log.Clear(); Exceptions.Clear();
            pendingScene = null; activeScene = ""; time = 0; frameCount = 0; Time.timeScale = 1f;
            Application.prefsFolder = prefsFolder;
            PlayerPrefs.Reload();
            Resources.cache.Clear();
            DG.Tweening.DOTween.Clear();
            Popups.Shown.Clear();
            Store.Pays = false;
            Facebook.Unity.FB.IsLoggedIn = false;
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
            HedgehogTeam.EasyTouch.EasyTouch.Reset();
            UniRate.Instance.Reset();
        }

        // ---- objects ----

        public static GameObject NewObject(string name, GameObject parent = null, bool active = true)
        {
            var go = new GameObject(name) { activeSelf = active };
            if (parent != null) { go.transform.parentT = parent.transform; parent.transform.children.Add(go.transform); }
            Refresh(go);
            return go;
        }

        // Objects made inside the scope are assets (prefabs): they get no messages until cloned.
        public static IDisposable AssetScope() { assetScope++; return new Scope(() => assetScope--); }
        // Awake/OnEnable wait until the scope ends (a scene or prefab is wired first, as Unity loads it).
        internal static IDisposable DeferScope()
        {
            deferring++;
            return new Scope(() => { if (--deferring == 0) foreach (var g in live.ToList()) if (g.transform.parentT == null) Refresh(g); });
        }

        class Scope : IDisposable { readonly Action end; public Scope(Action end) { this.end = end; } public void Dispose() => end(); }

        public static Component AddComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb) RefreshOne(mb, go.activeInHierarchy);
            return c;
        }

        public static bool IsActive(GameObject go) => !go.destroyed && go.activeInHierarchy;
        public static IReadOnlyList<Component> Components(GameObject go) => go.components;

        internal static void Register(GameObject go) { if (!go.isAsset) live.Add(go); }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (var t in root.transform.children.ToList())
                foreach (var g in Tree(t.go)) yield return g;
        }

        internal static void Refresh(GameObject root)
        {
            if (root == null || root.isAsset) return;
            foreach (var go in Tree(root))
                foreach (var c in go.components.ToList())
                    if (c is MonoBehaviour mb) RefreshOne(mb, go.activeInHierarchy);
        }

        internal static void RefreshOne(MonoBehaviour mb, bool active)
        {
            if (mb.destroyed || mb.go.isAsset || mb.go.destroyed || deferring > 0) return;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
                active = mb.go.activeInHierarchy;
            }
            bool on = active && mb.enabled && mb.awoken;
            if (on && !mb.onState) { mb.onState = true; Send(mb, "OnEnable"); }
            else if (!on && mb.onState) { mb.onState = false; Send(mb, "OnDisable"); }
            if (!active) coroutines.RemoveAll(c => c.owner == mb && (c.done = true));
        }

        internal static T Find<T>() where T : Object
        {
            foreach (var go in live)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T t && !c.destroyed) return t;
            return null;
        }

        internal static void Keep(Object target)
        {
            var go = target is Component c ? c.go : target as GameObject;
            if (go == null) return;
            var t = go.transform;
            while (t.parentT != null) t = t.parentT;
            t.go.kept = true;
        }

        static bool IsKept(GameObject go)
        {
            var t = go.transform;
            while (t.parentT != null) t = t.parentT;
            return t.go.kept;
        }

        // ---- Instantiate: copies of the components, references inside the copy re-pointed to it ----

        internal static Object Clone(Object original, Vector3? position)
        {
            if (original is Component comp)
            {
                var copy = (GameObject)Clone(comp.go, position);
                return copy.components[comp.go.components.IndexOf(comp)];
            }
            if (!(original is GameObject source)) return original.ShallowCopy();
            var map = new Dictionary<Object, Object>();
            GameObject root;
            using (DeferScope())
            {
                root = CloneTree(source, null, map);
                root.name = source.name + "(Clone)";
                if (position.HasValue) root.transform.position = position.Value;
                foreach (var pair in map.ToList())
                    if (pair.Value is Component c && !(c is Transform)) Repoint(c, map, 0);
            }
            return root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, activeSelf = src.activeSelf };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)c.ShallowCopy();
                copy.go = go;
                copy.destroyed = false;
                if (copy is MonoBehaviour mb) mb.awoken = mb.onState = mb.started = false;
                copy.OnCloned();
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children) CloneTree(child.go, go.transform, map);
            return go;
        }

        static readonly Type[] baseTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        static void Repoint(object target, Dictionary<Object, Object> map, int depth)
        {
            // Every instance field except delegates is re-pointed, private and non-serialized ones
            // included, while Unity's Instantiate copies and remaps only serialized fields.
            for (var t = target.GetType(); t != null && !baseTypes.Contains(t) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(target, CopyValue(f.GetValue(target), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // Values nested deeper than this stay shared with the original, while Unity's own
            // serializer stops at a depth of 10.
            if (v == null || depth > 7) return v;
            if (v is Array a)
            {
                if (a.Rank > 1) return a.Clone();   // a table of plain values (int[,]): copied as is
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map, depth + 1), i);
                return copy;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) list.Add(CopyValue(e, map, depth + 1));
                return list;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type != typeof(string) && !(v is Delegate))
            {
                var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                Repoint(copy, map, depth + 1);
                return copy;
            }
            return v;
        }

        // ---- messages ----

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        public static bool Send(MonoBehaviour mb, string message, params object[] args)
        {
            var m = Method(mb.GetType(), message);
            if (m == null) return false;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Fail(e.InnerException, mb.GetType().Name + "." + message); }
            return true;
        }

        internal static void Fail(Exception e, string where)
        {
            Exceptions.Add(e);
            // Only the exception's type and message reach the log, as a plain line, while Unity
            // logs an exception as an error with its stack trace.
            Debug.Log("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message);
        }

        static List<MonoBehaviour> Running() =>
            live.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<MonoBehaviour>()
                .Where(mb => mb.onState && !mb.destroyed).ToList();

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (var mb in Running()) Send(mb, message, args);
        }

        public static void Quit() => SendToAll("OnApplicationQuit");
        public static void Pause(bool pause) => SendToAll("OnApplicationPause", pause);

        // ---- frame loop ----

        public static void Frame()
        {
            // Each frame adds the fixed FrameStep, scaled by Time.timeScale, and sends FixedUpdate
            // exactly once before Update, while Unity measures real time and sends FixedUpdate
            // zero or more times a frame at Time.fixedDeltaTime.
            frameCount++;
            Time.deltaTime = FrameStep * Time.timeScale;
            time += Time.deltaTime;
            Time.time = (float)time;

            // A component made during a Start gets its Start in the same pass, before any Update (as Unity does);
            // one whose object is already to be destroyed (e.g. in its own Awake) gets none.
            for (var fresh = Running().Where(Unstarted).ToList(); fresh.Count > 0; fresh = Running().Where(Unstarted).ToList())
                foreach (var mb in fresh) if (Unstarted(mb)) { mb.started = true; Send(mb, "Start"); }
            // A component made during this frame's Start (or later) gets its Start before its first Update.
            foreach (var mb in Running()) if (mb.onState && mb.started) Send(mb, "FixedUpdate");
            foreach (var mb in Running()) if (mb.onState && mb.started) Send(mb, "Update");

            foreach (var inv in invokes.Where(i => i.at <= time + 1e-6).ToList())
            {
                if (inv.repeat > 0) inv.at += inv.repeat; else invokes.Remove(inv);
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                var m = Method(inv.owner.GetType(), inv.method);
                if (m == null) Debug.Log("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Send(inv.owner, inv.method);
            }

            foreach (var co in coroutines.ToList())
                if (!co.done && !(co.wait is WaitForEndOfFrame) && Ready(co)) Step(co);

            foreach (var mb in Running()) if (mb.onState && mb.started) Send(mb, "LateUpdate");
            // Tweens advance once per frame after LateUpdate, while DOTween's default tweens
            // update during Update.
            DG.Tweening.DOTween.Tick(Time.deltaTime);

            foreach (var co in coroutines.ToList())
                if (!co.done && co.wait is WaitForEndOfFrame) Step(co);
            coroutines.RemoveAll(c => c.done);
            EndOfFrame();
        }

        static bool Unstarted(MonoBehaviour mb) => !mb.started && mb.onState && !destroyQueue.Contains(mb) && !destroyQueue.Contains(mb.go);

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        static void EndOfFrame()
        {
            foreach (var d in timedDestroys.Where(d => d.at <= time + 1e-6).ToList())
            {
                timedDestroys.Remove(d);
                destroyQueue.Add(d.obj);
            }
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var obj in batch) DestroyNow(obj);
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            if (delay > 0) timedDestroys.Add((obj, time + delay));
            else destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component c && !(c is Transform))
            {
                EndComponent(c);
                c.go.components.RemoveAll(x => ReferenceEquals(x, c));
                return;
            }
            var root = obj is Transform tr ? tr.go : obj as GameObject;
            if (root == null) { obj.destroyed = true; return; }
            var tree = Tree(root).ToList();
            foreach (var go in tree)
                foreach (var comp in go.components.ToList()) EndComponent(comp);
            foreach (var go in tree) go.destroyed = true;
            live.RemoveAll(g => g.destroyed);
            root.transform.parentT?.children.RemoveAll(t => ReferenceEquals(t, root.transform));
        }

        static void EndComponent(Component c)
        {
            if (c is MonoBehaviour mb && !mb.destroyed)
            {
                if (mb.onState) { mb.onState = false; Send(mb, "OnDisable"); }
                if (mb.awoken) Send(mb, "OnDestroy");
                coroutines.RemoveAll(x => x.owner == mb && (x.done = true));
                invokes.RemoveAll(x => x.owner == mb);
            }
            c.destroyed = true;
        }

        // ---- scenes ----

        internal static void RequestScene(string name) => pendingScene = name;

        // Ends the current scene (all but the kept objects) and builds the named one through SceneBuilder.
        public static void LoadSceneNow(string name)
        {
            foreach (var go in live.ToList())
                if (!go.destroyed && go.transform.parentT == null && !IsKept(go)) DestroyNow(go);
            activeScene = name;
            int index = -1;
            using (DeferScope()) if (SceneBuilder != null) index = SceneBuilder(name);
            SendToAll("OnLevelWasLoaded", index);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + owner.go.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.owner == owner) { co.done = true; coroutines.Remove(co); }
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner && (c.root == routine || c.stack.Contains(routine))).ToList())
                StopCoroutine(owner, co);
        }

        static bool Ready(Coroutine co)
        {
            if (co.frame >= frameCount) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return time >= co.resumeAt - 1e-6;
                case Coroutine other: return other.done;
                case WWW www: www.Wait(); return true;
                default: return true;
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Fail(e, co.owner.GetType().Name + " coroutine"); co.done = true; return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.frame = frameCount;
                if (y is WaitForSeconds w) co.resumeAt = time + w.seconds;
                return;
            }
        }

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
            => invokes.Add(new Invocation { owner = owner, method = method, at = time + delay, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner) => invokes.RemoveAll(i => i.owner == owner);
    }
}
