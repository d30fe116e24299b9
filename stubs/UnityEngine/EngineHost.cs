// Stand-in for the Unity engine's player loop (UnityEngine): runs frames, sends the scripts their
// messages, clones objects and loads the scenes that the host registers. Host-side calls are marked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Repeat> invokes = new List<Repeat>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static List<string> sceneNames = new List<string>();
        internal static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static List<string> loaded = new List<string> { "Untitled" };
        internal static string activeScene = "Untitled";
        internal static string buildingScene;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static bool suspended;

        internal class Repeat
        {
            public MonoBehaviour owner;
            public string method;
            public float next;
            public float rate;
        }

        internal static string TargetScene
        {
            get { return buildingScene ?? activeScene; }
        }

        /// <summary>Host side: registers the next build scene and the code that creates its objects.</summary>
        public static void AddScene(string name, Action build)
        {
            sceneNames.Add(name);
            sceneBuilders[name] = build;
        }

        /// <summary>
        /// Host side: creates objects in the active scene and, as a scene load does, sends Awake and
        /// OnEnable only once they are all made and their fields set.
        /// </summary>
        public static void Build(Action build)
        {
            BuildInto(activeScene, build);
        }

        /// <summary>Host side: an asset in no scene, to instantiate; it never gets messages.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            var go = new GameObject(name);
            go.scene = null;
            foreach (Type type in components) go.AddComponent(type);
            return go;
        }

        /// <summary>Host side: the key counts as pressed during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pendingKeys.Add(key);
        }

        /// <summary>Host side: sends a message, such as OnApplicationFocus, to every running script.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Running(false)) Send(b, message, args);
        }

        /// <summary>Host side: clears every object, scene and setting, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            operations.Clear();
            sceneNames.Clear();
            sceneBuilders.Clear();
            loaded = new List<string> { "Untitled" };
            activeScene = "Untitled";
            keysDown.Clear();
            pendingKeys.Clear();
            Time.timeScale = 1;
            Time.time = 0;
            AudioListener.pause = false;
            QualitySettings.SetQualityLevel(0);
        }

        public static void Frames(int count, float deltaTime = 0.02f)
        {
            for (int i = 0; i < count; i++) Frame(deltaTime);
        }

        /// <summary>Host side: runs one frame of deltaTime unscaled seconds.</summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            // Unity caps Time.deltaTime at Time.maximumDeltaTime, a third of a second by default.
            // This stub does not, so Frame(1) with timeScale 1 moves Time.time on by a full
            // second.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            keysDown = pendingKeys;
            pendingKeys = new HashSet<KeyCode>();
            StepOperations();

            foreach (MonoBehaviour b in Running(false))
            {
                if (b.started || !b.enabledSent) continue;
                b.started = true;
                Send(b, "Start");
            }
            // Unity runs FixedUpdate on its own fixed timestep, which can mean zero or several
            // calls in one frame. Here it runs exactly once per frame, whatever deltaTime is.
            foreach (MonoBehaviour b in Running(true)) Send(b, "FixedUpdate");
            foreach (MonoBehaviour b in Running(true)) Send(b, "Update");
            foreach (Repeat r in invokes.ToArray())
            {
                while (!r.owner.destroyed && Time.time >= r.next)
                {
                    r.next += r.rate;
                    Send(r.owner, r.method);
                }
            }
            invokes.RemoveAll(r => r.owner.destroyed);
            Resume(false);
            foreach (MonoBehaviour b in Running(true)) Send(b, "LateUpdate");
            FlushDestroyed();
            foreach (MonoBehaviour b in Running(false))
            {
                if (b is UI.HorizontalLayoutGroup layout) layout.Layout();
            }
            Resume(true);
            FlushDestroyed();
        }

        static List<MonoBehaviour> Running(bool startedOnly)
        {
            return behaviours.Where(b => b.enabledSent && !b.destroyed && (b.started || !startedOnly)).ToList();
        }

        static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        static void StepOperations()
        {
            foreach (AsyncOperation op in operations.ToArray())
            {
                if (op.progress < 0.9f)
                {
                    // A load rises over a few frames, then waits at 0.9 until activation is allowed.
                    op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
                }
                else if (op.allowSceneActivation)
                {
                    operations.Remove(op);
                    op.complete();
                    op.progress = 1;
                    op.isDone = true;
                }
            }
        }

        internal static AsyncOperation Queue(Action complete, float progress)
        {
            var op = new AsyncOperation { complete = complete, progress = progress };
            operations.Add(op);
            return op;
        }

        internal static void LoadNow(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.transform.parent == null && go.scene != null && go.scene != DontDestroyScene) DestroyNow(go);
                }
                loaded.Clear();
                activeScene = name;
            }
            loaded.Add(name);
            BuildInto(name, sceneBuilders[name]);
        }

        internal static void UnloadNow(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && go.scene == name) DestroyNow(go);
            }
            loaded.Remove(name);
        }

        static void BuildInto(string scene, Action build)
        {
            string previousScene = buildingScene;
            bool previous = suspended;
            buildingScene = scene;
            suspended = true;
            try
            {
                build();
            }
            finally
            {
                buildingScene = previousScene;
                suspended = previous;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && go.scene == scene) Sync(go);
            }
        }

        /// <summary>
        /// Brings the scripts of an object and its children in line with their state: Awake once
        /// the object is active in a scene, then OnEnable or OnDisable as they turn on or off.
        /// </summary>
        internal static void Sync(GameObject go)
        {
            if (suspended) return;
            bool live = go.InScene && go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                if (live && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                bool on = live && b.enabled && b.awoken && !b.destroyed;
                if (on && !b.enabledSent)
                {
                    b.enabledSent = true;
                    Send(b, "OnEnable");
                }
                else if (!on && b.enabledSent)
                {
                    b.enabledSent = false;
                    Send(b, "OnDisable");
                }
                if (!live) b.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is MonoBehaviour b)
            {
                if (b.enabledSent)
                {
                    b.enabledSent = false;
                    Send(b, "OnDisable");
                }
                if (b.awoken) Send(b, "OnDestroy");
                b.StopAllCoroutines();
                behaviours.Remove(b);
            }
            if (obj is Component component && !(obj is Transform)) component.gameObject.components.Remove(component);
            obj.destroyed = true;
        }

        /// <summary>Calls a script's message by name, whatever its access; an exception is logged.</summary>
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                try
                {
                    m.Invoke(b, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
                return;
            }
        }

        internal static void Step(Coroutine c)
        {
            try
            {
                if (c.routine.MoveNext())
                {
                    c.wait = c.routine.Current;
                    c.frame = Time.frameCount;
                    if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                }
                else c.done = true;
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogError(e);
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                bool ready;
                if (endOfFrame || c.wait is WaitForEndOfFrame) ready = endOfFrame && c.wait is WaitForEndOfFrame;
                else if (c.frame == Time.frameCount) ready = false;
                else if (c.wait is WaitForSeconds) ready = Time.time >= c.resumeAt;
                else ready = !(c.wait is AsyncOperation op) || op.isDone;
                if (ready) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool previous = suspended;
            suspended = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                foreach (KeyValuePair<object, object> pair in map)
                {
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
                }
                if (parent != null) copy.transform.SetParent(parent, false);
            }
            finally
            {
                suspended = previous;
            }
            Sync(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            // Each copy keeps the source's name, the root included. Unity's Instantiate adds
            // "(Clone)" to the root copy's name.
            var go = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        // Unity serialises public and [SerializeField] fields of serialisable types; only those are copied.
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)) yield return f;
                }
            }
        }

        static bool Serializable(Type t)
        {
            // Unity serialises no nested containers, such as jagged arrays or lists of lists. This
            // check recurses into element types, so such fields count as serialisable here and
            // Clone copies them.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Any value type passes this check, including structs without [Serializable] and
            // nullable types. Unity's serialiser leaves those fields out, so Unity's Instantiate
            // would not copy them, while Clone here does.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t));
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType())) f.SetValue(target, Copy(f.GetValue(source), map, depth));
        }

        static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out object clone) ? clone : o;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, depth), i);
                return copy;
            }
            object result = Activator.CreateInstance(value.GetType(), true);
            if (value is IList list)
            {
                foreach (object item in list) ((IList)result).Add(Copy(item, map, depth));
            }
            else if (depth < 10) CopyFields(value, result, map, depth + 1);
            return result;
        }

        /// <summary>As Unity's serialiser does, gives empty serialised fields a string, array, list or object.</summary>
        internal static void Fill(object o, int depth)
        {
            foreach (FieldInfo f in SerializedFields(o.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (depth < 7)
                {
                    object value = Activator.CreateInstance(t, true);
                    Fill(value, depth + 1);
                    f.SetValue(o, value);
                }
            }
        }
    }
}
