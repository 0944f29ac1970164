// Plain stand-in for the Unity engine's player loop. The host (the start program or a test)
// builds scenes through Engine.sceneBuilder and calls Engine.Step once a frame; the engine
// calls Awake, OnEnable, Start, the trigger messages, Update, LateUpdate, OnDisable and OnDestroy,
// runs coroutines and Invoke, and carries out Destroy and scene loads at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal string methodName;
        internal bool done;
        internal object waitFor;
        internal float resumeAt;
        internal int resumeFrame;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        bool allow = true;
        public bool isDone { get; internal set; }
        /// <summary>
        /// The load reads 0.9 until it is done and 1 after. Unity reports progress rising from 0
        /// while loading and holds it at 0.9 while activation is not allowed.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0.9f; } }
        public bool allowSceneActivation
        {
            get { return allow; }
            set
            {
                allow = value;
                if (value && !isDone) Engine.pendingLoad = this;
                else if (!value && Engine.pendingLoad == this) Engine.pendingLoad = null;
            }
        }
    }

    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float at;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static AsyncOperation pendingLoad;
        static readonly List<string> additive = new List<string>();
        // The pairs of trigger boxes that overlapped in the last frame.
        static List<BoxCollider[]> touching = new List<BoxCollider[]>();

        /// <summary>Builds the named scene's objects; set by the host.</summary>
        public static Action<string> sceneBuilder;
        /// <summary>The scene last loaded.</summary>
        public static string loadedScene;

        /// <summary>Destroys every object and forgets all pending work: a fresh player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear();
            invokes.Clear();
            routines.Clear();
            doomed.Clear();
            additive.Clear();
            pendingLoad = null;
            loadedScene = null;
            touching.Clear();
            Time.Reset();
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Time.inFrame = true;
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour mb in live)
            {
                if (mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                object r = Send(mb, "Start");
                if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, null);
            }
            Triggers();
            foreach (MonoBehaviour mb in live) if (mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
            RunRoutines(false);
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (!i.target) continue;
                Call(i.target, FindMethod(i.target.GetType(), i.method), null);
            }
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
            RunRoutines(true);
            foreach (KeyValuePair<Object, float> d in doomed.ToArray())
            {
                if (d.Value > Time.time) continue;
                doomed.Remove(d);
                DestroyNow(d.Key);
            }
            Time.inFrame = false;
            if (pendingLoad != null) LoadNow();
            foreach (string name in additive.ToArray())
            {
                additive.Remove(name);
                if (sceneBuilder != null) sceneBuilder(name);
            }
        }

        /// <summary>
        /// Unity's trigger messages in their plainest form: two enabled box colliders of active
        /// objects on different bodies (a rigid body, or else the root object) get OnTriggerEnter
        /// when they start to overlap and OnTriggerExit when they part. No other physics.
        /// </summary>
        static void Triggers()
        {
            // Unlike Unity, neither box needs isTrigger set and no Rigidbody is required, and
            // OnTriggerStay is never sent.
            List<BoxCollider> boxes = new List<BoxCollider>();
            List<Object> bodies = new List<Object>();
            foreach (GameObject root in roots.ToArray())
                foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>())
                    if (box.enabled)
                    {
                        boxes.Add(box);
                        bodies.Add(Body(box));
                    }
            List<BoxCollider[]> now = new List<BoxCollider[]>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if (bodies[i] != bodies[j] && Overlap(boxes[i], boxes[j])) now.Add(new[] { boxes[i], boxes[j] });
            foreach (BoxCollider[] pair in now)
                if (Find(touching, pair) == null) Trigger(pair, "OnTriggerEnter");
            foreach (BoxCollider[] pair in touching)
                if (Find(now, pair) == null) Trigger(pair, "OnTriggerExit");
            touching = now;
        }

        static BoxCollider[] Find(List<BoxCollider[]> pairs, BoxCollider[] pair)
        {
            return pairs.Find(p => ReferenceEquals(p[0], pair[0]) && ReferenceEquals(p[1], pair[1]) || ReferenceEquals(p[0], pair[1]) && ReferenceEquals(p[1], pair[0]));
        }

        static void Trigger(BoxCollider[] pair, string message)
        {
            for (int k = 0; k < 2; k++)
                if (pair[0] && pair[1] && pair[0].enabled && pair[1].enabled && pair[0].gameObject.activeInHierarchy && pair[1].gameObject.activeInHierarchy)
                    pair[k].SendMessage(message, pair[1 - k]);
        }

        static Object Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Rigidbody body = t.GetComponent<Rigidbody>();
                if (body != null) return body;
            }
            return c.transform.root;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            // Only the positions and sizes are used. Unity's box bounds also take the collider's
            // center, scale and rotation.
            Vector3 d = a.transform.position - b.transform.position, r = (a.size + b.size) * 0.5f;
            return Mathf.Abs(d.x) < r.x && Mathf.Abs(d.y) < r.y && Mathf.Abs(d.z) < r.z;
        }

        internal static AsyncOperation LoadLevel(string name, bool allowActivation)
        {
            AsyncOperation op = new AsyncOperation { scene = name };
            op.allowSceneActivation = allowActivation;
            return op;
        }

        internal static void LoadAdditive(string name) { additive.Add(name); }

        static void LoadNow()
        {
            AsyncOperation op = pendingLoad;
            pendingLoad = null;
            foreach (GameObject go in roots.ToArray()) if (!go.keepOnLoad) DestroyNow(go);
            loadedScene = op.scene;
            if (sceneBuilder != null) sceneBuilder(op.scene);
            op.isDone = true;
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray()) Walk(root.transform, list);
            return list;
        }

        /// <summary>
        /// Inactive child objects and the components of inactive objects are returned too. Unity's
        /// FindObjectsOfType leaves out objects that are not active.
        /// </summary>
        internal static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject root in roots.ToArray())
            {
                if (root is T && root.activeInHierarchy) list.Add((T)(Object)root);
                foreach (Transform t in root.GetComponentsInChildren<Transform>())
                {
                    if (t.gameObject != root && t.gameObject is T) list.Add((T)(Object)t.gameObject);
                    foreach (Component c in t.gameObject.components) if (c is T) list.Add((T)(Object)c);
                }
            }
            return list.ToArray();
        }

        static void Walk(Transform t, List<MonoBehaviour> list)
        {
            if (!t.gameObject.activeSelf) return;
            foreach (Component c in t.gameObject.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            foreach (Transform child in t.children.ToArray()) Walk(child, list);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name) { m = candidate; break; }
            methods[key] = m;
            return m;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static object Send(MonoBehaviour mb, string message) { return Call(mb, FindMethod(mb.GetType(), message), null); }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(mb);
            else if (mb.awoken) Send(mb, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            Activate(go.transform, now);
        }

        static void Activate(Transform t, bool on)
        {
            if (!t.gameObject.activeSelf) return;
            foreach (Component c in t.gameObject.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                if (on) Wake(mb);
                else
                {
                    StopCoroutines(mb, null);
                    if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
                }
            }
            foreach (Transform child in t.children.ToArray()) Activate(child, on);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = obj as Component;
                if (c != null) DestroyComponent(c);
                obj.destroyed = true;
                return;
            }
            bool was = go.activeInHierarchy;
            if (was) Activate(go.transform, false);
            Transform parent = go.transform.parent;
            if (parent != null) parent.children.Remove(go.transform);
            else roots.Remove(go);
            Bury(go.transform);
        }

        static void Bury(Transform t)
        {
            foreach (Component c in t.gameObject.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    StopCoroutines(mb, null);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.destroyed = true;
            }
            foreach (Transform child in t.children.ToArray()) Bury(child);
            t.go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb, null);
                if (mb.awoken && mb.isActiveAndEnabled) Send(mb, "OnDisable");
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            c.gameObject.components.Remove(c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                // Unity logs this as an error, while this stub writes a plain log.
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, methodName = name };
            co.stack.Push(routine);
            routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in routines)
                if (co.owner == owner && (name == null || co.methodName == name)) co.done = true;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner) { co.done = true; continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
            routines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitFor;
            if (w is WaitForEndOfFrame) return endOfFrame && Time.frameCount >= co.resumeFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return Time.frameCount >= co.resumeFrame;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object w = top.Current;
                if (w is IEnumerator)
                {
                    co.stack.Push((IEnumerator)w);
                    continue;
                }
                co.waitFor = w;
                co.resumeFrame = Time.frameCount + (w is WaitForEndOfFrame && Time.inFrame ? 0 : 1);
                if (w is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)w).seconds;
                break;
            }
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(source.transform, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            roots.Add(clone);
            clone.isAsset = false;
            if (clone.activeInHierarchy) Activate(clone.transform, true);
            return original is GameObject ? (Object)clone : map[original];
        }

        static GameObject CopyTree(Transform source, Dictionary<Object, Object> map)
        {
            GameObject src = source.gameObject;
            GameObject go = new GameObject(src.name, true);
            go.tag = src.tag;
            go.layer = src.layer;
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[source] = go.transform;
            go.transform.localPosition = source.localPosition;
            go.transform.localEulerAngles = source.localEulerAngles;
            go.transform.localScale = source.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.children)
            {
                GameObject childCopy = CopyTree(child, map);
                childCopy.transform.parent = go.transform;
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localEulerAngles = child.localEulerAngles;
            }
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            ((Component)to).destroyed = false;
            if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
            // Every writable instance field is copied, private or not. Unity's Instantiate copies
            // only serialized fields.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (o != null) return map.TryGetValue(o, out mapped) ? mapped : o;
            Array array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
