// The example host: plays Unity's part for the game. It builds each scene from the tables that the
// files in Scenes/ fill (one file a scene), fills every other reference with a blank placeholder named
// after its field, answers Resources.Load with the registered prefabs, and runs the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ExampleHost
{
    // One scene's table: its objects and their classes, field wiring, hidden placeholders, set-up code.
    public class SceneDef
    {
        public readonly string Name;
        internal readonly List<(string name, bool active, Type[] components)> objects = new List<(string, bool, Type[])>();
        internal readonly Dictionary<string, string> wires = new Dictionary<string, string>();
        internal readonly HashSet<string> hidden = new HashSet<string>();
        internal readonly HashSet<string> labels = new HashSet<string>();
        internal readonly List<Action> setups = new List<Action>();

        internal SceneDef(string name) { Name = name; }

        // An object standing on the scene with the given classes. "Parent/Child" puts it under Parent.
        public SceneDef Object(string name, params Type[] components) { objects.Add((name, true, components)); return this; }
        public SceneDef InactiveObject(string name, params Type[] components) { objects.Add((name, false, components)); return this; }
        // "Class.field" (or "Class.field[i]") points to the named object (or its component of the field's type).
        public SceneDef Wire(string classField, string objectName) { wires[classField] = objectName; return this; }
        // The placeholder of "Class.field" starts hidden.
        public SceneDef Hidden(string classField) { hidden.Add(classField); return this; }
        // The placeholder of "Class.field" is a label the scene shows: it carries a Text holding the field's name.
        public SceneDef Label(string classField) { labels.Add(classField); return this; }
        // Code run after the scene is wired and before its objects wake (e.g. a skeleton's starting animation).
        public SceneDef Setup(Action action) { setups.Add(action); return this; }
    }

    public static class Host
    {
        // The game's scenes in build order (the index passed to OnLevelWasLoaded).
        public static readonly List<string> BuildOrder = new List<string> { "LoadingFirst", "Loading", "Main", "Map", "GamePlay" };
        public static readonly Dictionary<string, SceneDef> Scenes = new Dictionary<string, SceneDef>();
        // Objects kept across scenes: built with KeptScene (they call DontDestroyOnLoad themselves).
        public static readonly List<(string Name, Type Component)> Kept = new List<(string, Type)>();
        public static string KeptScene = "LoadingFirst";
        // Array (and List) lengths by "Class.field"; arrays of Unity objects not named here get DefaultSize.
        public static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>();
        public static int DefaultSize = 5;
        // Prefabs: by Resources path, and by "Class.field" (or "Class.field[i]"), with the classes they carry.
        public static readonly Dictionary<string, Type[]> PrefabsByPath = new Dictionary<string, Type[]>();
        public static readonly Dictionary<string, Type[]> PrefabsByField = new Dictionary<string, Type[]>();
        // Code run on a prefab (by path or "Class.field") once it is made: its tag, its inspector numbers.
        public static readonly Dictionary<string, Action<GameObject>> PrefabSetups = new Dictionary<string, Action<GameObject>>();
        // "Class.field" (or an array's "Class.field") -> the classes its placeholder carries: a part of the
        // owner (a hit box, a button), wired like the owner.
        public static readonly Dictionary<string, Type[]> Parts = new Dictionary<string, Type[]>();
        // Prints scene changes and each new scene's screen (the interactive host sets it).
        public static bool Echo;

        static List<Component> built = new List<Component>();
        static int frames, showAfter = -1;
        static bool inFrame;
        static int popupsShown;

        public static SceneDef Scene(string name) => Scenes.TryGetValue(name, out var s) ? s : Scenes[name] = new SceneDef(name);
        public static void Prefab(string path, params Type[] components) => PrefabsByPath[path] = components;
        public static void PrefabField(string classField, params Type[] components) => PrefabsByField[classField] = components;

        // Starts the game afresh (prefs from the folder, or the PREFS_FOLDER setting) on the first scene
        // (none when null).
        public static void Start(string prefsFolder = null, string firstScene = "LoadingFirst")
        {
            Engine.Reset(prefsFolder);
            Engine.SceneBuilder = Build;
            Engine.PrefabProvider = path => PrefabsByPath.TryGetValue(path, out var types) ? MakePrefab(Path.GetFileName(path), types, path) : null;
            popupsShown = 0;
            frames = 0;
            showAfter = -1;
            if (firstScene != null) Load(firstScene);
        }

        public static void Load(string scene) => Engine.LoadSceneNow(scene);

        // Runs frames for the given seconds of game time; a new scene's screen is echoed after its first frame.
        public static void Wait(float seconds)
        {
            int count = Math.Max(1, (int)Math.Ceiling(seconds / Engine.FrameStep - 1e-4));
            for (int i = 0; i < count; i++)
            {
                inFrame = true;
                Engine.Frame();
                inFrame = false;
                if (++frames == showAfter && Echo) Console.Write(Screen());
            }
        }

        static int Build(string name)
        {
            showAfter = frames + (inFrame ? 2 : 1);
            if (Echo) Console.WriteLine("== scene " + name + " ==");
            if (!Scenes.TryGetValue(name, out var def))
            {
                Debug.Log("Scene " + name + " has no entry in the host: it loads empty.");
                return BuildOrder.IndexOf(name);
            }
            built = new List<Component>();
            var objects = new Dictionary<string, GameObject>();
            var decl = def.objects.ToList();
            if (name == KeptScene) decl.InsertRange(0, Kept.Select(k => (k.Name, true, new[] { k.Component })));
            foreach (var (path, active, types) in decl)
            {
                int slash = path.LastIndexOf('/');
                var go = Engine.NewObject(path.Substring(slash + 1), slash < 0 ? null : objects[path.Substring(0, slash)], active);
                objects[path] = go;
                objects[go.name] = go;
                foreach (var t in types) built.Add(Engine.AddComponent(go, t));
            }
            foreach (var c in built.ToList()) Fill(c, def, objects);
            foreach (var setup in def.setups) setup();
            return BuildOrder.IndexOf(name);
        }

        // A prefab: an asset object with the classes, its references filled inside it.
        static GameObject MakePrefab(string name, Type[] types, string key, string alt = null)
        {
            var scene = built;
            using (Engine.AssetScope())
            {
                var go = Engine.NewObject(name);
                built = types.Select(t => Engine.AddComponent(go, t)).ToList();
                foreach (var c in built.ToList()) Fill(c, null, new Dictionary<string, GameObject>());
                built = scene;
                if (PrefabSetups.TryGetValue(key, out var setup) || (alt != null && PrefabSetups.TryGetValue(alt, out setup))) setup(go);
                return go;
            }
        }

        // ---- placeholders and wiring ----

        static bool IsGameComponent(Type t) => typeof(Component).IsAssignableFrom(t) && t.Assembly != typeof(GameObject).Assembly;

        static void Fill(Component owner, SceneDef def, Dictionary<string, GameObject> objects)
        {
            FillFields(owner, owner.GetType(), owner.gameObject, def, objects, 0);
        }

        static void FillFields(object target, Type type, GameObject owner, SceneDef def, Dictionary<string, GameObject> objects, int depth)
        {
            for (var t = type; t != null && t.Assembly != typeof(GameObject).Assembly && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsDefined(typeof(HideInInspector))
                        || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    var key = (depth == 0 ? type.Name : t.Name) + "." + f.Name;
                    var alt = t.Name + "." + f.Name;
                    var value = Value(f.FieldType, f.GetValue(target), key, alt, f.Name, owner, def, objects, depth);
                    f.SetValue(target, value);
                }
        }

        static string Find(Dictionary<string, string> table, string key, string alt) =>
            table.TryGetValue(key, out var v) ? v : table.TryGetValue(alt, out v) ? v : null;
        static bool Has(HashSet<string> set, string key, string alt) => set.Contains(key) || set.Contains(alt);
        static Type[] Find(Dictionary<string, Type[]> table, string key, string alt) =>
            table.TryGetValue(key, out var v) ? v : table.TryGetValue(alt, out v) ? v : null;

        static object Value(Type type, object current, string key, string alt, string name, GameObject owner,
            SceneDef def, Dictionary<string, GameObject> objects, int depth)
        {
            var wire = def == null ? null : Find(def.wires, key, alt);
            if (wire != null && typeof(Object).IsAssignableFrom(type))
            {
                var go = objects.TryGetValue(wire, out var o) ? o : Engine.Objects.FirstOrDefault(g => g.name == wire);
                if (go == null) throw new InvalidOperationException("Wire " + key + ": no object " + wire);
                return type == typeof(GameObject) ? go : (object)(ComponentOf(go, type) ?? Engine.AddComponent(go, type));
            }
            var prefab = Find(PrefabsByField, key, alt);
            if (prefab != null && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                var asset = MakePrefab(name, prefab, key, alt);
                return type == typeof(GameObject) ? asset : (object)ComponentOf(asset, type);
            }
            if (current != null && !(current is string) && !(current is IList)) { if (IsSerializableClass(type)) FillFields(current, type, owner, def, objects, depth + 1); return current; }
            if (type == typeof(string)) return current ?? "";
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (IsGameComponent(type))
                    return built.FirstOrDefault(c => type.IsInstanceOfType(c)) ?? (def == null ? null
                        : (object)Engine.Objects.SelectMany(g => Engine.Components(g)).FirstOrDefault(c => type.IsInstanceOfType(c)));
                var placeholder = Placeholder(type, name, owner, def != null && Has(def.hidden, key, alt), def != null && Has(def.labels, key, alt));
                var go = placeholder as GameObject ?? (placeholder as Component)?.gameObject;
                foreach (var part in go == null ? Type.EmptyTypes : Find(Parts, key, alt) ?? Find(Parts, key.Split('[')[0], alt.Split('[')[0]) ?? Type.EmptyTypes)
                {
                    var c = ComponentOf(go, part) ?? Engine.AddComponent(go, part);
                    built.Add(c);
                    Fill(c, def, objects);
                }
                return placeholder;
            }
            var element = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                if (current is IList existing && existing.Count > 0) return current;
                int size = Sizes.TryGetValue(key, out var n) || Sizes.TryGetValue(alt, out n) ? n
                    : type.IsArray && typeof(Object).IsAssignableFrom(element) ? DefaultSize : 0;
                var items = new ArrayList();
                for (int i = 0; i < size; i++)
                    items.Add(Value(element, null, key + "[" + i + "]", alt + "[" + i + "]", name + "[" + i + "]", owner, def, objects, depth + 1));
                if (type.IsArray) return items.ToArray(element);
                var list = (IList)Activator.CreateInstance(type);
                foreach (var i in items) list.Add(i);
                return list;
            }
            if (IsSerializableClass(type) && depth < 7)
            {
                var obj = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
                FillFields(obj, type, owner, def, objects, depth + 1);
                return obj;
            }
            return current;
        }

        static bool IsSerializableClass(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;

        static Object Placeholder(Type type, string name, GameObject owner, bool hidden, bool label)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = Engine.NewObject(name, owner, !hidden);
                if (label) ((UnityEngine.UI.Text)Engine.AddComponent(go, typeof(UnityEngine.UI.Text))).text = name;
                if (type == typeof(GameObject)) return go;
                if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
                return Engine.AddComponent(go, type);
            }
            return (Object)Activator.CreateInstance(type);
        }

        static Component ComponentOf(GameObject go, Type type) => Engine.Components(go).FirstOrDefault(c => type.IsInstanceOfType(c) && c != null);

        // ---- what the player does and sees ----

        // The like objects on the screen, in order, as `list` numbers them: the active components of the
        // class (by its name or a class it derives from) as a Button's onClick reaches them (not through a
        // disabled Button on its object); else the active objects of that name (an array's "name[i]" too).
        public static List<Object> Like(string name)
        {
            var active = Engine.Objects.Where(Engine.IsActive).ToList();
            var components = active.Where(g => !(g.GetComponent<UnityEngine.UI.Button>() is UnityEngine.UI.Button b) || b.enabled)
                .SelectMany(g => Engine.Components(g))
                .Where(c => c != null && IsA(c.GetType(), name) && (!(c is Behaviour b) || b.enabled)).Cast<Object>().ToList();
            return components.Count > 0 ? components
                : active.Where(g => g.name == name || g.name.StartsWith(name + "[")).Cast<Object>().ToList();
        }

        static bool IsA(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType) if (t.Name == name) return true;
            return false;
        }

        // "Name" or "Name#N" names the first or the N-th of Like(Name); each ".field" after it steps to the
        // object that field holds (e.g. EnemyControl#2.redBox, PlayerControl.beHitBox).
        public static Object Resolve(string target)
        {
            var steps = target.Split('.');
            var head = steps[0].Split('#');
            var like = Like(head[0]);
            int n = head.Length > 1 ? int.Parse(head[1]) : 1;
            if (n < 1 || n > like.Count) throw new InvalidOperationException("No active " + steps[0] + " on the screen (" + like.Count + " " + head[0] + ")");
            var current = like[n - 1];
            foreach (var field in steps.Skip(1))
            {
                var (holder, info) = Candidates(current).Select(c => (c, FieldOf(c.GetType(), field))).FirstOrDefault(x => x.Item2 != null);
                if (info == null) throw new InvalidOperationException("No field " + field + " on " + ObjectOf(current).name);
                current = info.GetValue(holder) as Object ?? throw new InvalidOperationException(field + " holds no object");
            }
            return current;
        }

        static FieldInfo FieldOf(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
                if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f) return f;
            return null;
        }

        // The component named, then the other components of its object (or an object's components).
        static IEnumerable<Component> Candidates(Object target) =>
            (target is Component c ? new[] { c } : Enumerable.Empty<Component>()).Concat(Engine.Components(ObjectOf(target)).Where(x => x != null));

        static GameObject ObjectOf(Object target) => target as GameObject ?? ((Component)target).gameObject;

        public static T Get<T>() where T : Component => Engine.Objects.SelectMany(g => Engine.Components(g)).OfType<T>().FirstOrDefault(c => c != null);

        public static GameObject Named(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);

        // The numbered list of Like(name): each one's object, class and parent.
        public static string List(string name) => string.Concat(Like(name).Select((o, i) => "#" + (i + 1) + " " + ObjectOf(o).name
            + (o is Component c ? " " + c.GetType().Name : "") + (ObjectOf(o).transform.parent is Transform p ? " (in " + p.gameObject.name + ")" : "") + Environment.NewLine));

        // Calls a public method on the named component (or on its object's), with an optional argument (a
        // Vector2 as "x,y", e.g. a joystick's direction).
        public static void Click(string targetMethod, string arg = null)
        {
            int dot = targetMethod.LastIndexOf('.');
            var name = targetMethod.Substring(dot + 1);
            var (target, method) = Candidates(Resolve(targetMethod.Substring(0, dot)))
                .Select(c => (c, c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (arg == null ? 0 : 1))))
                .FirstOrDefault(x => x.Item2 != null);
            if (method == null) throw new InvalidOperationException("No public " + targetMethod + (arg == null ? "()" : "(arg)"));
            var type = method.GetParameters().FirstOrDefault()?.ParameterType;
            var xy = type == typeof(Vector2) ? arg.Split(',').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray() : null;
            var args = arg == null ? null : new[] { xy != null ? new Vector2(xy[0], xy[1]) : Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture) };
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        // A skeleton's animation event (as its timeline raises it), on the named object's skeleton.
        public static void Event(string target, string name, int intValue = 0, string stringValue = null)
        {
            var go = ObjectOf(Resolve(target));
            var state = go.GetComponent<Spine.Unity.SkeletonAnimation>()?.state ?? go.GetComponent<Spine.Unity.SkeletonGraphic>()?.AnimationState
                ?? throw new InvalidOperationException("No skeleton on " + go.name);
            SpineClock.RaiseEvent(state, name, intValue, stringValue);
        }

        // A trigger contact: each script on the first object gets OnTriggerEnter2D with the second one's collider.
        public static void Trigger(string target, string other)
        {
            var go = ObjectOf(Resolve(target));
            var with = ObjectOf(Resolve(other));
            var collider = with.GetComponent<Collider2D>() ?? throw new InvalidOperationException("No collider on " + with.name);
            foreach (var mb in Engine.Components(go).OfType<MonoBehaviour>().ToList()) Engine.Send(mb, "OnTriggerEnter2D", collider);
        }

        // A touch going down on a UI object (EasyTouch's On_TouchDown).
        public static void TouchDown(string target) => Touch.Down(ObjectOf(Resolve(target)));

        // Each active object that shows a Text (or TextMesh) that is not empty, with its text; then the popups shown since last time.
        public static string Screen()
        {
            var lines = new List<string>();
            foreach (var go in Engine.Objects.Where(Engine.IsActive))
                foreach (var c in Engine.Components(go))
                {
                    if (c is UnityEngine.UI.Text t && t.enabled && t.text != "") lines.Add(go.name + ": " + t.text);
                    else if (c is TextMesh m) lines.Add(go.name + ": " + m.text);
                }
            foreach (var (title, message) in Popups.Shown.Skip(popupsShown)) lines.Add("Popup: " + title + ": " + message);
            popupsShown = Popups.Shown.Count;
            return string.Concat(lines.Select(l => l + Environment.NewLine));
        }
    }
}
