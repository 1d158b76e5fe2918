// Stand-in for the Unity engine's player, which can't be had here: what it does around the
// scripts (scenes and templates registered by name, messages, frames, coroutines, trigger
// overlaps, delayed destruction and scene loading), for the example to drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const int Seed = 1234;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Object> toDestroy = new List<Object>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        internal static string pendingScene;
        static bool building;

        public static int FrameCount { get; private set; }
        public static int LoadCount { get; private set; }
        /// <summary>What the player would see or hear: log lines, sounds played and pages opened.</summary>
        public static readonly List<string> Log = new List<string>(), Sounds = new List<string>(), Urls = new List<string>();

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Takes an object out of the scene, as a template (prefab) for Instantiate.</summary>
        public static GameObject MakeTemplate(GameObject go)
        {
            roots.Remove(go);
            go.template = true;
            return go;
        }

        /// <summary>A template that Resources.Load finds by name.</summary>
        public static void RegisterTemplate(string name, GameObject go) { templates[name] = MakeTemplate(go); }

        /// <summary>The scene's objects, each before its children; with activeOnly, those active in the hierarchy.</summary>
        public static IEnumerable<GameObject> Objects(bool activeOnly)
        {
            var stack = new Stack<GameObject>(roots.Where(go => !go.destroyed).Reverse());
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (activeOnly && !go.active) continue;
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
            }
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Input.held.Add(key);
            else Input.held.Remove(key);
        }

        /// <summary>Unloads every object not kept, builds the named scene and wakes it.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            LoadCount++;
            foreach (GameObject go in roots.ToList())
                if (!go.kept) Remove(go);
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (GameObject go in roots.ToList()) Activated(go);
            DestroyPending();
        }

        /// <summary>One frame: triggers, Start and Update, coroutines, then destruction and scene loads.</summary>
        public static void Step()
        {
            FrameCount++;
            Time.now += Time.deltaTime;
            Input.down.Clear();
            foreach (KeyCode key in Input.held)
                if (!heldLastFrame.Contains(key)) Input.down.Add(key);
            // Triggers are checked once per frame, before Start and Update, rather than on Unity's
            // separate fixed physics step.
            Triggers();
            List<MonoBehaviour> behaviours = Objects(true).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && Runs(b)) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in behaviours)
                if (b.started && Runs(b)) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (FrameCount > c.yieldFrame && Time.now >= c.wakeAt - 1e-6) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            DestroyPending();
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(Input.held);
            if (pendingScene != null) LoadScene(pendingScene);
        }

        /// <summary>Forgets every object, coroutine and setting, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) Remove(go);
            coroutines.Clear();
            toDestroy.Clear();
            touching.Clear();
            PlayerPrefs.ints.Clear();
            Input.held.Clear();
            heldLastFrame.Clear();
            Log.Clear(); Sounds.Clear(); Urls.Clear();
            Time.timeScale = 1f;
            Time.now = 0;
            FrameCount = 0;
            pendingScene = null;
            Random.generator = new System.Random(Seed);
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.components.Contains(b);

        /// <summary>Calls a message such as Awake or Update; what it throws is logged and the frame goes on.</summary>
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != args.Length) return;
            try { method.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        /// <summary>Awake, once, for every behaviour under an object that is now active in a scene.</summary>
        internal static void Activated(GameObject go)
        {
            if (building || !go.activeInHierarchy || go.destroyed) return;
            Transform root = go.transform;
            while (root.parent != null) root = root.parent;
            if (!roots.Contains(root.gameObject)) return;
            // Only Awake is sent here, unlike Unity, which also sends OnEnable right after Awake.
            foreach (GameObject each in Objects(true).Where(o => o == go || IsUnder(o.transform, go.transform)).ToList())
                foreach (MonoBehaviour b in each.components.OfType<MonoBehaviour>().ToList())
                    if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
        }

        static bool IsUnder(Transform t, Transform ancestor)
        {
            for (Transform p = t.parent; p != null; p = p.parent)
                if (p == ancestor) return true;
            return false;
        }

        internal static Coroutine Start(MonoBehaviour owner, string name, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, name = name, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { Debug.LogError(e); c.done = true; return; }
            c.yieldFrame = FrameCount;
            // Only WaitForSeconds delays the routine. Any other yielded value, including another
            // coroutine, resumes it on the next frame, unlike Unity, which waits for a yielded
            // coroutine to finish.
            c.wakeAt = Time.now + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
        }

        /// <summary>A clone of the template with fresh components, its fields copied and its inner references remapped; awake at once.</summary>
        internal static GameObject Instantiate(GameObject original, Vector3 position)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = Clone(original, null, map);
            clone.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component source) CopyFields(source, (Component)pair.Value, map);
            clone.transform.localPosition = position;
            Activated(clone);
            return clone;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = clone;
            map[original.transform] = clone.transform;
            if (parent != null) clone.transform.Attach(parent);
            foreach (Component c in original.components)
                if (!(c is Transform)) map[c] = clone.AddComponent(c.GetType());
            foreach (Transform child in original.transform.children) Clone(child.gameObject, clone.transform, map);
            return clone;
        }

        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.IsPublic ? !field.IsNotSerialized : field.IsDefined(typeof(SerializeField));
                    if (!serialized || field.IsInitOnly) continue;
                    object value = field.GetValue(source);
                    // Lists, arrays and other class values are left at their defaults in the
                    // clone, unlike Unity, which also copies serialized lists and arrays.
                    if (value is Object reference && map.TryGetValue(reference, out Object mapped)) field.SetValue(target, mapped);
                    else if (value is Object || field.FieldType.IsValueType || field.FieldType == typeof(string)) field.SetValue(target, value);
                }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            foreach (Object obj in toDestroy.ToList())
            {
                if (obj is GameObject go) Remove(go);
                else if (obj is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; }
            }
            toDestroy.Clear();
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        static void Remove(GameObject go)
        {
            go.transform.Attach(null);
            roots.Remove(go);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>OnTriggerEnter2D and OnTriggerExit2D, to both objects, when two colliders, one a trigger, begin or end touching.</summary>
        static void Triggers()
        {
            List<BoxCollider2D> boxes = Physics2D.Boxes(~0).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    // Pairs are tested with no Rigidbody2D at all, unlike Unity, which sends
                    // trigger messages only when at least one of the two has one.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || IsUnder(a.transform, b.transform) || IsUnder(b.transform, a.transform)) continue;
                    a.Bounds(out Vector2 aMin, out Vector2 aMax);
                    b.Bounds(out Vector2 bMin, out Vector2 bMax);
                    const float contact = 0.01f;
                    if (aMin.x <= bMax.x + contact && bMin.x <= aMax.x + contact && aMin.y <= bMax.y + contact && bMin.y <= aMax.y + contact)
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            foreach ((BoxCollider2D a, BoxCollider2D b) in now)
                if (!touching.Contains((a, b))) Touch("OnTriggerEnter2D", a, b);
            foreach ((BoxCollider2D a, BoxCollider2D b) in touching)
                if (!now.Contains((a, b)) && a && b) Touch("OnTriggerExit2D", a, b);
            touching = now;
        }

        static void Touch(string message, BoxCollider2D a, BoxCollider2D b)
        {
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, message, b);
            foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, message, a);
        }
    }
}
