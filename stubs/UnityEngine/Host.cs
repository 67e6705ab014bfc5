// Stand-in for UnityEngine (the Unity engine): the engine's player loop, scenes, lifecycle, coroutines, Instantiate and Destroy.
// Host API of this stand-in (for the example and the tests): RegisterScene, LoadScene, RegisterAsset, Prefab, Build,
// Frame, Run, Reset; the finger, keys, screen and button clicks are in the input/UI part of the stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly List<AsyncOperation> sceneOps = new List<AsyncOperation>();
        internal static string pendingScene;
        static int building;
        public static string ActiveScene { get; private set; }

        static partial void BeforeUpdate();
        static partial void PhysicsStep(float dt);
        static partial void AfterFrame();
        static partial void ResetPeriphery();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Destroys every object but the DontDestroyOnLoad ones and builds the scene registered under that name.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject g in objects.Where(g => g.tf.parentTf == null && !g.keep && !g.asset).ToList()) DestroyNow(g);
            ActiveScene = name;
            Build(scenes[name]);
        }

        /// <summary>Runs a builder with Awake held back; then every new active object in the scene gets Awake and OnEnable, all before any Start.</summary>
        public static void Build(Action build)
        {
            var before = new HashSet<GameObject>(objects, ReferenceEqualityComparer.Instance);
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0)
                foreach (Behaviour b in objects.Where(g => !before.Contains(g)).SelectMany(g => g.components.OfType<Behaviour>()).ToList()) Activate(b);
        }

        /// <summary>Marks a GameObject (and its children) as an asset: not in the scene, nothing of it runs until instantiated.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
            if (g != null) g.asset = true;
            return obj;
        }

        public static void RegisterAsset(string path, Object asset) => Assets[path] = Prefab(asset);

        /// <summary>One frame of 1/60 s.</summary>
        public static void Frame()
        {
            // Unlike Unity, which measures each frame's real length, every frame here is exactly
            // 1/60 s of unscaled time, with deltaTime scaled by timeScale, whatever
            // targetFrameRate holds.
            const float dt = 1f / 60;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            Time.frameCount++;
            BeforeUpdate();
            while (pendingStart.Count > 0)
            {
                var starting = pendingStart.ToList();
                pendingStart.Clear();
                foreach (Behaviour b in starting.Where(b => !b.started && b.isEnabled && Alive(b.go) && b.go.activeInHierarchy && !Doomed(b)))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // Physics advances once per frame by the whole deltaTime, unlike Unity, which runs
            // fixed steps of fixedDeltaTime, none or several per frame, before Update.
            PhysicsStep(Time.deltaTime);
            Each("Update");
            RunCoroutines(false);
            Each("LateUpdate");
            RunCoroutines(true);
            foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
            // Each async scene load whose activation is allowed completes within this frame,
            // rather than over frames as in Unity; if several are, the last one in the list
            // decides which scene is loaded.
            foreach (AsyncOperation op in sceneOps.Where(op => op.allowSceneActivation).ToList())
            {
                sceneOps.Remove(op);
                op.loaded = true;
                pendingScene = op.scene;
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
            AfterFrame();
        }

        /// <summary>Runs the given seconds of frames at 60 a second.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++) Frame();
        }

        /// <summary>Starts afresh: every object, scene, asset and PlayerPrefs value gone, time back to zero.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); coroutines.Clear(); destroyQueue.Clear(); pendingStart.Clear();
            scenes.Clear(); Assets.Clear(); sceneOps.Clear();
            pendingScene = ActiveScene = null;
            Time.timeScale = 1;
            Time.time = Time.unscaledTime = 0;
            Time.frameCount = 0;
            ResetPeriphery();
        }

        internal static void Register(GameObject g) => objects.Add(g);
        static bool Alive(GameObject g) => !g.destroyed && !g.tf.root.gameObject.asset;
        internal static IEnumerable<GameObject> SceneObjects => objects.Where(Alive);

        static void Each(string message)
        {
            foreach (Behaviour b in SceneObjects.SelectMany(g => g.components.OfType<Behaviour>()).ToList())
                if (b.started && b.isEnabled && !b.destroyed && b.go.activeInHierarchy) Call(b, message);
        }

        /// <summary>A behaviour that was added or enabled, or whose object became active: Awake once, OnEnable, Start before its first Update.</summary>
        internal static void Activate(Behaviour b)
        {
            if (building > 0 || b.destroyed || !Alive(b.go) || !b.go.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                // Starts go in creation order: before those of objects its Awake makes.
                if (b.isEnabled) pendingStart.Add(b);
                Call(b, "Awake");
            }
            if (b.isEnabled && !b.destroyed && b.go.activeInHierarchy)
            {
                Call(b, "OnEnable");
                if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
            }
        }

        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.tf.children.ToList().SelectMany(c => Tree(c.gameObject)));

        internal static void Activated(GameObject g)
        {
            foreach (Behaviour b in Tree(g).SelectMany(x => x.components.OfType<Behaviour>()).ToList()) Activate(b);
        }

        /// <summary>Before an object goes inactive: OnDisable for its running behaviours, whose coroutines end.</summary>
        internal static void Deactivating(GameObject g)
        {
            if (!g.activeInHierarchy || !Alive(g)) return;
            foreach (Behaviour b in Tree(g).Where(x => x.activeInHierarchy).SelectMany(x => x.components.OfType<Behaviour>()).ToList())
            {
                if (b.awoken && b.isEnabled) Call(b, "OnDisable");
                if (b is MonoBehaviour m) StopCoroutines(m);
            }
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[(type, name, args)] = found;
        }

        static void Invoke(Component target, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(target, args);
                // Any message method that returns an IEnumerator, Awake and Update included, is
                // run as a coroutine on a MonoBehaviour here, whereas Unity does this only for
                // some messages, such as Start.
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Call(Component target, string message)
        {
            MethodInfo m = Find(target.GetType(), message, 0);
            if (m != null) Invoke(target, m, null);
        }

        /// <summary>Calls the method on every MonoBehaviour of an active object that has it; tells whether one did.</summary>
        internal static bool Send(GameObject g, string message, object arg)
        {
            bool any = false;
            if (!g.activeInHierarchy) return false;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = arg != null ? Find(b.GetType(), message, 1) : null;
                if (m != null) Invoke(b, m, new[] { arg });
                else if ((m = Find(b.GetType(), message, 0)) != null) Invoke(b, m, null);
                any |= m != null;
            }
            return any;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner)) c.done = true;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; break; }
                IEnumerator it = c.stack.Peek();
                bool more;
                try { more = it.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); c.done = true; break; }
                if (!more)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                if (it.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = it.Current;
                c.resumeAt = c.wait is WaitForSeconds w ? Time.time + w.seconds : 0;
                c.frame = Time.frameCount;
                break;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) { coroutines.Remove(c); continue; }
                bool ready = c.wait is WaitForEndOfFrame ? endOfFrame
                    : !endOfFrame && c.frame < Time.frameCount && c.wait switch
                    {
                        WaitForSeconds _ => Time.time >= c.resumeAt,
                        CustomYieldInstruction y => !y.keepWaiting,
                        AsyncOperation op => op.isDone,
                        Coroutine other => other.done,
                        _ => true
                    };
                if (ready) Step(c);
            }
        }

        /// <summary>Queued for destroying this frame, itself or its object (Destroy in Awake): it gets no Start.</summary>
        static bool Doomed(Behaviour b) => destroyQueue.Any(d => d.Value <= Time.time && (d.Key == (object)b || d.Key == (object)b.go));

        internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (GameObject x in Tree(g).Reverse().ToList())
                {
                    foreach (Behaviour b in x.components.OfType<Behaviour>().Where(b => b.awoken))
                    {
                        if (b.isEnabled && x.activeInHierarchy) Call(b, "OnDisable");
                        Call(b, "OnDestroy");
                    }
                    x.components.ForEach(c => c.destroyed = true);
                    x.destroyed = true;
                    objects.Remove(x);
                }
                g.tf.parentTf?.children.Remove(g.tf);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.isEnabled && c.go.activeInHierarchy) Call(b, "OnDisable");
                    Call(b, "OnDestroy");
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            building++;
            try
            {
                copy = CloneTree(src, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                copy.name = src.name + "(Clone)";
                if (parent != null) copy.tf.SetParent(parent, false);
            }
            finally { building--; }
            if (building == 0) Activated(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.name) { tag = g.tag, layer = g.layer };
            if (g.tf is RectTransform rt) ((RectTransform)c.AddComponent(typeof(RectTransform))).sizeDelta = rt.sizeDelta;
            c.self = g.self;
            c.tf.localPosition = g.tf.localPosition;
            c.tf.localEulerAngles = g.tf.localEulerAngles;
            c.tf.localScale = g.tf.localScale;
            map[g] = c;
            map[g.tf] = c.tf;
            foreach (Component comp in g.components.Where(x => !(x is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(comp.GetType(), true);
                cc.go = c;
                if (cc is Behaviour b) b.isEnabled = ((Behaviour)comp).isEnabled;
                c.components.Add(cc);
                map[comp] = cc;
            }
            foreach (Transform child in g.tf.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.tf.parentTf = c.tf;
                c.tf.children.Add(cc.tf);
            }
            return c;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            // Unlike Unity's Instantiate, which carries over only serialized fields, every
            // instance field of the component's own classes is copied here, private and
            // [NonSerialized] ones included; fields declared on MonoBehaviour, Behaviour and
            // Component stay as the fresh instance has them.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Copy(f.GetValue(from), map));
        }

        /// <summary>Objects inside the copy are re-pointed to the copy; arrays, lists and serializable classes are copied.</summary>
        static object Copy(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
                // A delegate is shared by the original and the copy and still points at the
                // original's targets, where Unity's Instantiate does not carry delegates over.
                case Delegate _: return v;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
            }
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(Copy(e, map));
                return copy;
            }
            // A reference to a class without [Serializable] ends up shared by the original and the
            // copy, where Unity's Instantiate would not carry it over.
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return v;
            object clone = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(clone, Copy(f.GetValue(v), map));
            return clone;
        }
    }
}
