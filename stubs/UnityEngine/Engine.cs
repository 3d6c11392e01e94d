// Part of the stand-in for the Unity engine: the host side (no Unity counterpart). Engine.Frame runs one frame the way
// Unity's player loop would; Engine.Reset clears the scene and all static state; Engine.Prefab keeps a hierarchy out of
// the scene as a prefab asset. What the engine did (scene loaded, quit, screenshots, script exceptions) is readable here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool inFrame;
        internal static long frameCount;
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
        internal static object pendingScene;
        internal static uint lastNetId;
        static readonly Dictionary<NetworkBehaviour, Dictionary<FieldInfo, object>> syncVars = new Dictionary<NetworkBehaviour, Dictionary<FieldInfo, object>>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The scene last loaded: its name, or its build index.</summary>
        public static object LoadedScene { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static List<string> Screenshots { get; } = new List<string>();
        /// <summary>Exceptions thrown by scripts' messages (each is also printed, and the frame goes on).</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();
        /// <summary>Where print and Debug.Log go; null silences them.</summary>
        public static Action<string> Log = Console.WriteLine;

        public static void Reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            destroyQueue.Clear(); coroutines.Clear(); asyncLoads.Clear(); syncVars.Clear(); touching.Clear();
            Screenshots.Clear(); Errors.Clear();
            pendingScene = null; LoadedScene = null; QuitRequested = false; lastNetId = 0; frameCount = 0; inFrame = false;
            Input.Reset();
            Time.deltaTime = 0;
            Event.current = null;
            Cursor.lockState = CursorLockMode.None;
            // The fixed seed makes every run after Reset draw the same numbers, whereas Unity does
            // not start Random from a fixed seed.
            Random.source = new System.Random(0);
            Log = Console.WriteLine;
        }

        /// <summary>Keeps the hierarchy out of the scene as a prefab asset: not updated, not found, no Awake or Start.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (GameObject g in root.SelfAndDescendants(true)) g.isPrefab = true;
            return root;
        }

        internal static void Register(GameObject g) => objects.Add(g);

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.isPrefab);

        internal static IEnumerable<Collider> LiveColliders() => SceneObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);

        public static void Frame(float deltaTime)
        {
            inFrame = true;
            frameCount++;
            Time.deltaTime = deltaTime;
            Input.BeginFrame();
            // Progress jumps straight to 0.9 on the frame after a load starts, where Unity's
            // progress climbs as loading goes on. Once allowSceneActivation is true, the load
            // finishes later in that same frame.
            foreach (AsyncOperation op in asyncLoads) if (op.createdFrame < frameCount) op.progress = 0.9f;

            foreach (GameObject g in Active()) AwakeHierarchy(g);
            foreach (MonoBehaviour mb in Scripts(false))
                if (!mb.started && mb.awoken) { mb.started = true; Send(mb, "Start"); }

            // FixedUpdate runs exactly once per Frame, with the frame's deltaTime. Unity runs it
            // zero or more times per frame on a fixed timestep.
            foreach (MonoBehaviour mb in Scripts(true)) Send(mb, "FixedUpdate");
            StepPhysics(deltaTime);

            foreach (Animator a in Active().SelectMany(g => g.GetComponents<Animator>())) if (a.enabled && a.state != null) a.stateTime += deltaTime;
            foreach (MonoBehaviour mb in Scripts(true)) Send(mb, "Update");

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.startFrame == frameCount) continue;
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                try { if (!c.routine.MoveNext()) coroutines.Remove(c); }
                catch (Exception e) { coroutines.Remove(c); Report(e); }
            }

            foreach (MonoBehaviour mb in Scripts(true)) Send(mb, "LateUpdate");

            // OnGUI is called once for each key or mouse press or release, then once more with an
            // empty event. Unity instead sends its own layout and repaint events as well.
            foreach (KeyCode k in Input.pressed.Concat(Input.released).ToArray())
                SendGui(new Event { isKey = k < KeyCode.Mouse0, isMouse = k >= KeyCode.Mouse0, keyCode = k >= KeyCode.Mouse0 ? KeyCode.None : k });
            SendGui(new Event());
            Event.current = null;

            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            objects.RemoveAll(g => g.destroyed);

            AsyncOperation ready = asyncLoads.FirstOrDefault(op => op.allowSceneActivation && op.progress >= 0.9f);
            if (ready != null) { ready.isDone = true; asyncLoads.Remove(ready); pendingScene = ready.sceneName; }
            if (pendingScene != null) LoadNow();

            UpdateSyncVars();
            Input.inputString = "";
            inFrame = false;
        }

        static IEnumerable<GameObject> Active() => SceneObjects().Where(g => g.activeInHierarchy).ToArray();

        static IEnumerable<MonoBehaviour> Scripts(bool startedOnly)
        {
            foreach (GameObject g in Active())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                    if (!mb.destroyed && mb.enabled && g.activeInHierarchy && !g.destroyed && (!startedOnly || mb.started)) yield return mb;
        }

        static void SendGui(Event e)
        {
            Event.current = e;
            foreach (MonoBehaviour mb in Scripts(true)) Send(mb, "OnGUI");
        }

        internal static void AwakeHierarchy(GameObject root)
        {
            if (root.isPrefab) return;
            foreach (GameObject g in root.SelfAndDescendants(false))
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) Awake(mb);
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Log?.Invoke(e.ToString());
        }

        /// <summary>Calls a script's message by name, with its one argument or none; an exception is printed and kept.</summary>
        internal static void Send(Component target, string message, object argument = null)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == message && m.GetParameters().Length <= 1)
                        .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try { method.Invoke(target, method.GetParameters().Length == 1 ? new[] { argument } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void SendToBoth(Collider c, string message, object argument)
        {
            foreach (MonoBehaviour mb in c.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(mb, message, argument);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject)
                foreach (MonoBehaviour mb in rb.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(mb, message, argument);
        }

        static void StepPhysics(float dt)
        {
            // Each body moves from where it was before the step, parents first, so a body under a moving body moves by its own velocity only.
            Rigidbody[] bodies = Active().SelectMany(g => g.GetComponents<Rigidbody>()).OrderBy(rb => rb.GetComponentsInParent<Transform>().Length).ToArray();
            var from = bodies.Select(rb => (rb.transform.position, rb.transform.rotation)).ToArray();
            for (int i = 0; i < bodies.Length; i++) bodies[i].Step(dt, from[i].position, from[i].rotation);

            Collider[] colliders = LiveColliders().ToArray();
            var bounds = colliders.Select(c => c.WorldBounds()).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Rigidbody a = colliders[i].attachedRigidbody, b = colliders[j].attachedRigidbody;
                    if (a == null && b == null || a == b) continue;
                    var (minA, maxA) = bounds[i];
                    var (minB, maxB) = bounds[j];
                    // Contacts come from axis-aligned bounds overlapping, not from the colliders'
                    // shapes as in Unity. Nothing here pushes overlapping bodies apart.
                    if (minA.x <= maxB.x && maxA.x >= minB.x && minA.y <= maxB.y && maxA.y >= minB.y && minA.z <= maxB.z && maxA.z >= minB.z)
                        now.Add((colliders[i], colliders[j]));
                }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToArray())
            {
                if (a.destroyed || b.destroyed) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    SendToBoth(a, "OnTriggerEnter", b);
                    SendToBoth(b, "OnTriggerEnter", a);
                }
                else
                {
                    SendToBoth(a, "OnCollisionEnter", CollisionWith(b));
                    SendToBoth(b, "OnCollisionEnter", CollisionWith(a));
                }
            }
            // Only pairs with a trigger get an exit message here. Unity also sends OnCollisionExit
            // and the Stay messages, none of which this stub sends.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToArray())
                if ((a.isTrigger || b.isTrigger) && !a.destroyed && !b.destroyed)
                {
                    SendToBoth(a, "OnTriggerExit", b);
                    SendToBoth(b, "OnTriggerExit", a);
                }
            touching = now;
        }

        static Collision CollisionWith(Collider other)
        {
            Rigidbody rb = other.attachedRigidbody;
            return new Collision { collider = other, rigidbody = rb, gameObject = rb != null ? rb.gameObject : other.gameObject };
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            if (!(o is GameObject g)) { o.destroyed = true; return; }
            g.transform.parentTransform?.children.Remove(g.transform);
            g.transform.parentTransform = null;
            foreach (GameObject d in g.SelfAndDescendants(true).ToArray())
            {
                d.destroyed = true;
                foreach (Component k in d.components) k.destroyed = true;
            }
        }

        static void LoadNow()
        {
            LoadedScene = pendingScene;
            pendingScene = null;
            foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null && !g.kept).ToArray()) DestroyNow(g);
            objects.RemoveAll(g => g.destroyed);
        }

        internal static void TrackSyncVars(NetworkBehaviour b) => syncVars[b] = SyncFields(b).ToDictionary(f => f, f => f.GetValue(b));

        static IEnumerable<FieldInfo> SyncFields(NetworkBehaviour b) =>
            b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.IsDefined(typeof(SyncVarAttribute)));

        static void UpdateSyncVars()
        {
            foreach (var (behaviour, seen) in syncVars.Select(p => (p.Key, p.Value)).ToArray())
            {
                if (behaviour.destroyed) { syncVars.Remove(behaviour); continue; }
                foreach (FieldInfo f in seen.Keys.ToArray())
                {
                    object value = f.GetValue(behaviour);
                    if (Equals(value, seen[f])) continue;
                    seen[f] = value;
                    string hook = f.GetCustomAttribute<SyncVarAttribute>().hook;
                    if (hook != null) Send(behaviour, hook, value);
                }
            }
        }

        // ---- Instantiate and the serializer's rules ----

        static bool Serialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute))
            && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
            && !(f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() != typeof(List<>))
            && !f.FieldType.IsInterface && !typeof(Delegate).IsAssignableFrom(f.FieldType);

        static bool OwnType(Type t) => t.Assembly == typeof(Engine).Assembly;

        static IEnumerable<FieldInfo> AllFields(Type t, Type stop)
        {
            for (; t != null && t != stop; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>A new script's serialized lists start empty and its strings "", as Unity's serializer leaves them.</summary>
        internal static void InitSerialized(Component c)
        {
            if (OwnType(c.GetType())) return;
            foreach (FieldInfo f in AllFields(c.GetType(), typeof(MonoBehaviour)).Where(Serialized))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsGenericType) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        internal static void MakeRect(GameObject g)
        {
            Transform old = g.transform;
            RectTransform rect = new RectTransform { owner = g, localPos = old.localPos, localRot = old.localRot, localScl = old.localScl };
            rect.parentTransform = old.parentTransform;
            if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rect;
            foreach (Transform child in old.children) { child.parentTransform = rect; rect.children.Add(child); }
            g.components[0] = rect;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list:
                    IList copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in list) copy.Add(CopyValue(e, map));
                    return copy;
                case IDictionary d:
                    return Activator.CreateInstance(v.GetType(), d);
            }
            Type t = v.GetType();
            if (t.IsValueType && !t.IsPrimitive && !t.IsEnum && !OwnType(t))
            {
                object boxed = v;
                foreach (FieldInfo f in AllFields(t, null)) f.SetValue(boxed, CopyValue(f.GetValue(boxed), map));
                return boxed;
            }
            return v;
        }

        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();

            GameObject Copy(GameObject src, Transform newParent)
            {
                GameObject dst = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
                if (src.transform is RectTransform) MakeRect(dst);
                map[src] = dst;
                map[src.transform] = dst.transform;
                pairs.Add((src.transform, dst.transform));
                dst.transform.SetParent(newParent, false);
                dst.transform.localPos = src.transform.localPos;
                dst.transform.localRot = src.transform.localRot;
                dst.transform.localScl = src.transform.localScl;
                foreach (Component c in src.components.Skip(1).Where(c => !c.destroyed))
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType());
                    dst.Attach(n);
                    map[c] = n;
                    pairs.Add((c, n));
                }
                foreach (Transform child in src.transform.children.ToArray()) Copy(child.gameObject, dst.transform);
                return dst;
            }

            GameObject root = Copy(original, parent);
            root.name = original.name + "(Clone)";
            foreach (var (src, dst) in pairs)
            {
                if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
                IEnumerable<FieldInfo> fields = OwnType(src.GetType())
                    ? AllFields(src.GetType(), typeof(Transform)).Where(f => f.DeclaringType != typeof(Component) && f.DeclaringType != typeof(Object)
                        && f.DeclaringType != typeof(Behaviour) && f.DeclaringType != typeof(MonoBehaviour))
                    : AllFields(src.GetType(), typeof(MonoBehaviour)).Where(f => !OwnType(f.DeclaringType) && Serialized(f));
                foreach (FieldInfo f in fields)
                {
                    object value = f.GetValue(src);
                    f.SetValue(dst, value is Material mat && src is Renderer
                        ? new Material { name = mat.name, color = mat.color }
                        : CopyValue(value, map));
                }
            }
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            AwakeHierarchy(root);
            return root;
        }
    }
}
