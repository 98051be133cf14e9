// Stand-in for the Unity player loop, which the engine itself runs: script messages found by
// reflection (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnDestroy, OnApplication*),
// coroutines, Invoke, deferred Destroy, Instantiate and the deferred scene load. The host calls Frame;
// Hit and Trigger stand in for the physics engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>The root objects of the world, inactive ones too, for the host's paths.</summary>
        public static IReadOnlyList<GameObject> Roots { get { return roots; } }
        internal static int frame;
        internal static bool building;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrame = -1;
        static float fixedTime;
        internal static bool inFixed;
        internal static string pendingScene;

        /// <summary>True once Application.Quit has run; the host stops its loop.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>Empties the world and the clock, as a fresh start of the player.</summary>
        public static void Reset()
        {
            roots.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            nextFrame.Clear();
            frame = 0;
            lastFrame = -1;
            fixedTime = 0;
            pendingScene = null;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            Resources.Clear();
            SceneManager.Reset();
            Social.Active = null;
            GooglePlayGames.PlayGamesPlatform.Reset();
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
        }

        /// <summary>Marks a root object as an asset (a prefab): outside the world, never awake,
        /// only a source for Instantiate.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            roots.Remove(go);
            go.asset = true;
            return go;
        }

        internal static void RunNextFrame(Action action) { nextFrame.Add(action); }

        // ---------------------------------------------------------------- the frame

        /// <summary>Runs one frame: Start, FixedUpdate steps, Update, coroutines, end of frame.</summary>
        public static void Frame()
        {
            double now = clock.Elapsed.TotalSeconds;
            float dt = lastFrame < 0 ? 0.02f : (float)Math.Min(now - lastFrame, 1.0 / 3.0);
            lastFrame = now;
            frame++;
            Time.Advance(dt);
            Input.BeginFrame();

            List<Action> actions = nextFrame.ToList();
            nextFrame.Clear();
            foreach (Action a in actions) Guard(a);

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started || !mb.awoken || !Running(mb)) continue;
                mb.started = true;
                Call(mb, "Start");
                // Every script gets OnApplicationFocus(true) right after its own Start, including
                // scripts created later; Unity sends this message at launch and when the app's
                // focus changes, not once per new script.
                Call(mb, "OnApplicationFocus", true);
            }

            fixedTime += Time.deltaTime;
            inFixed = true;
            for (int steps = 0; fixedTime >= Time.fixedDeltaTime && steps < 20; steps++)
            {
                fixedTime -= Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Running(mb)) Call(mb, "FixedUpdate");
            }
            inFixed = false;

            foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Running(mb)) Call(mb, "Update");

            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner) Call(inv.owner, inv.method);
            }

            ResumeCoroutines(false);

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!Live(mb) || mb.GetComponent<Camera>() == null) continue;
                MethodInfo render = FindMethod(mb.GetType(), "OnRenderImage");
                if (render != null) Call(mb, render, new object[] { RenderTexture.screen, null });
            }

            ResumeCoroutines(true);

            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }

            if (pendingScene != null) LoadPendingScene();
        }

        static bool Live(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

        static bool Running(MonoBehaviour mb) { return mb.enabled && Live(mb); }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray()) Collect(root.transform, list);
            return list;
        }

        static void Collect(Transform t, List<MonoBehaviour> list)
        {
            if (!t.gameObject.active || t.destroyed) return;
            foreach (Component c in t.gameObject.components)
                if (c is MonoBehaviour mb) list.Add(mb);
            foreach (Transform child in t.children.ToArray()) Collect(child, list);
        }

        internal static GameObject Search(Func<GameObject, bool> match)
        {
            Queue<Transform> queue = new Queue<Transform>(roots.Select(r => r.transform));
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (!t.gameObject.active || t.destroyed) continue;
                if (match(t.gameObject)) return t.gameObject;
                foreach (Transform c in t.children) queue.Enqueue(c);
            }
            return null;
        }

        // ---------------------------------------------------------------- messages

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static void Call(Component target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m != null) Call(target, m, m.GetParameters().Length == 0 ? null : args);
        }

        internal static object Call(Component target, MethodInfo m, object[] args)
        {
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

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---------------------------------------------------------------- lifecycle

        /// <summary>Awake and OnEnable for the scripts of every active object under go that needs them.</summary>
        internal static void Wake(GameObject go)
        {
            if (building || !go.activeInHierarchy || !go.InWorld) return;
            WakeTree(go.transform);
        }

        static void WakeTree(Transform t)
        {
            if (!t.gameObject.active || t.destroyed) return;
            foreach (Component c in t.gameObject.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed || !t.gameObject.activeInHierarchy) continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (!mb.enabledCalled && mb.enabled && t.gameObject.activeInHierarchy)
                {
                    mb.enabledCalled = true;
                    Call(mb, "OnEnable");
                }
            }
            foreach (Transform child in t.children.ToArray()) WakeTree(child);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled) Wake(mb.gameObject);
            else if (mb.enabledCalled)
            {
                mb.enabledCalled = false;
                Call(mb, "OnDisable");
            }
        }

        /// <summary>OnDisable for the scripts under go that were enabled; their coroutines stop.</summary>
        internal static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb.enabledCalled) continue;
                mb.enabledCalled = false;
                StopCoroutines(mb, co => true);
                Call(mb, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Sleep(child.gameObject);
        }

        /// <summary>Gives a GameObject a RectTransform in place of its Transform, as UI components need.</summary>
        internal static void MakeRect(GameObject go)
        {
            if (go.transform is RectTransform) return;
            Transform old = go.transform;
            RectTransform rect = new RectTransform { owner = go };
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            go.components[0] = rect;
            Transform parent = old.parent;
            if (parent != null)
            {
                parent.children[parent.children.IndexOf(old)] = rect;
                typeof(Transform).GetField("parentTransform", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(rect, parent);
            }
            foreach (Transform child in old.children.ToArray())
            {
                rect.children.Add(child);
                typeof(Transform).GetField("parentTransform", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(child, rect);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            destroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Sleep(go);
                DestroyTree(go.transform);
                Transform parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                else roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.enabledCalled)
                {
                    mb.enabledCalled = false;
                    Call(mb, "OnDisable");
                }
                if (c is MonoBehaviour awake && awake.awoken) Call(awake, "OnDestroy");
                StopCoroutines(c as MonoBehaviour, co => true);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(Transform t)
        {
            foreach (Component c in t.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken) Call(mb, "OnDestroy");
                    StopCoroutines(mb, co => true);
                }
                c.destroyed = true;
            }
            invokes.RemoveAll(i => i.owner == null);
            foreach (Transform child in t.children.ToArray()) DestroyTree(child);
            t.gameObject.destroyed = true;
        }

        // ---------------------------------------------------------------- Instantiate

        internal static T Instantiate<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only a GameObject or a component can be cloned here, and anything else, such as a
            // material or a ScriptableObject, throws; Unity's Instantiate copies those too.
            if (source == null) throw new NotSupportedException("Instantiate of " + original.GetType().Name);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            clone.name = source.name + "(Clone)";
            roots.Add(clone);
            if (parent != null) clone.transform.SetParent(parent, false);
            if (place)
            {
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            Wake(clone);
            return original is GameObject ? (T)(Object)clone : (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false, source.transform is RectTransform);
            go.tag = source.tag;
            go.active = source.active;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform sr) ((RectTransform)go.transform).sizeDelta = sr.sizeDelta;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                typeof(Transform).GetField("parentTransform", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cc.transform, go.transform);
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        /// <summary>Copies what Unity would serialize: every field of the engine's own components, the
        /// public fields of scripts; references into the cloned tree point at the copies.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Script fields are copied only when public, so a private [SerializeField]
                    // field keeps its default in the clone, unlike Unity. A public field Unity
                    // would not serialize, such as a Dictionary or a [NonSerialized] one, is still
                    // carried over here.
                    if (!engineType && !f.IsPublic) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other class instance, such as a [Serializable] class held in a script field or
            // inside a list, is shared by the original and the clone here, whereas Unity gives the
            // clone its own copy.
            return value;
        }

        // ---------------------------------------------------------------- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            if (owner == null) return;
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && match(c)).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = current;
                co.waitFrame = frame;
                co.resumeAt = current is WaitForSeconds w ? Time.time + w.seconds : 0f;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                bool ready;
                // Any yielded value other than WaitForEndOfFrame and WaitForSeconds, including a
                // Coroutine returned by StartCoroutine, resumes on the next frame, while Unity
                // waits for that coroutine to finish. Yielding the IEnumerator itself is waited on
                // through the stack.
                if (co.wait is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (co.wait is WaitForSeconds) ready = Time.time >= co.resumeAt && co.waitFrame < frame;
                else ready = co.waitFrame < frame;
                if (ready) Step(co);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add((owner, method, Time.time + time));
        }

        // ---------------------------------------------------------------- scenes

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject root in roots.ToArray())
                if (!root.keepOnLoad) DestroyNow(root);
            SceneManager.Activate(name);
            building = true;
            try { SceneManager.RaiseLoaded(); }
            finally { building = false; }
            foreach (GameObject root in roots.ToArray()) Wake(root);
        }

        // ---------------------------------------------------------------- application and physics

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnApplicationQuit");
            QuitRequested = true;
        }

        /// <summary>A collision between a and b: OnCollisionEnter on both, each told of the other; where
        /// either one's colliders are all triggers, OnTriggerEnter instead, as in Unity.</summary>
        public static void Hit(GameObject a, GameObject b)
        {
            // Neither object needs a Rigidbody here, unlike Unity, which sends these messages only
            // when at least one of the two has one.
            if (IsTrigger(a) || IsTrigger(b))
            {
                Trigger("OnTriggerEnter", a, b);
                return;
            }
            Send(a, "OnCollisionEnter", new Collision(b));
            Send(b, "OnCollisionEnter", new Collision(a));
        }

        /// <summary>OnTriggerEnter, OnTriggerStay or OnTriggerExit on both, each with the other's collider.</summary>
        public static void Trigger(string message, GameObject a, GameObject b)
        {
            // An object with no collider of its own or on an active child is given a new
            // BoxCollider by ColliderOf, so one can always be passed; in Unity these messages only
            // come from existing colliders.
            Send(a, message, ColliderOf(b));
            Send(b, message, ColliderOf(a));
        }

        static List<Collider> Colliders(GameObject go)
        {
            List<Collider> list = new List<Collider>();
            foreach (Component c in go.components)
                if (c is Collider col && !col.destroyed) list.Add(col);
            foreach (Transform child in go.transform.children)
                if (child.gameObject.active) list.AddRange(Colliders(child.gameObject));
            return list;
        }

        static bool IsTrigger(GameObject go)
        {
            List<Collider> list = Colliders(go);
            return list.Count > 0 && list.TrueForAll(c => c.isTrigger);
        }

        /// <summary>The object's collider, or that of its first child that has one (a compound body).</summary>
        static Collider ColliderOf(GameObject go) { return Colliders(go).FirstOrDefault() ?? go.AddComponent<BoxCollider>(); }

        static void Send(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && Live(mb)) Call(mb, message, arg);
        }
    }
}
