// Stand-in for the Unity player itself: scenes, the MonoBehaviour life cycle, frames and time, coroutines,
// invokes, end-of-frame destroys and scene loads, and the host's input (clicks, pointer, keys, contacts, pause).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 60f;
        const double FrameSeconds = 1.0 / 60;   // the same in double: the clocks add it up without drift
        public static string[] layerNames = DefaultLayers();
        // The layer-collision matrix: bit j of layerCollisionMasks[i] is set when layers i and j meet. All meet by default.
        public static int[] layerCollisionMasks = Enumerable.Repeat(~0, 32).ToArray();
        // Every Debug line as written to the console (with its prefix), and its type.
        public static event Action<string, LogType> onLog;

        class InvokeCall { public MonoBehaviour owner; public string name; public double time; }

        internal static readonly List<Object> objects = new List<Object>();   // every live object and asset, in creation order
        internal static int suspend, buildingAssets;   // >0: life cycle held back (scene building) / objects made are assets
        internal static int activeScene = -1;
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();   // build index -> builder
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        static int pendingScene = -1;
        static double fixedAccumulator;
        static bool endPhase;   // the end-of-frame coroutines are running
        static bool? _net;

        public static bool networkReachable
        {
            get { return _net ??= NetworkInterface.GetIsNetworkAvailable(); }
            set { _net = value; }
        }

        static string[] DefaultLayers()
        {
            var names = new string[32];
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            return names;
        }

        internal static void RaiseLog(string line, LogType type) { onLog?.Invoke(line, type); }

        public static void Reset()
        {
            foreach (Object o in objects) o.destroyed = true;
            objects.Clear(); behaviours.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); scenes.Clear();
            Resources.Reset(); Time.Reset(); Input.Reset(); Application.Reset(); PlayerPrefs.Reset();
            Screen.SetResolution(1280, 720, true);
            layerNames = DefaultLayers();
            layerCollisionMasks = Enumerable.Repeat(~0, 32).ToArray();
            pendingScene = activeScene = -1;
            suspend = buildingAssets = 0;
            fixedAccumulator = 0;
            _net = null;
            Social.Active = null;
        }

        // Scenes are loaded by build index only; the name just labels the call.
        public static void RegisterScene(int buildIndex, string name, Action build) { scenes[buildIndex] = build; }

        public static void BuildAssets(Action build)
        {
            buildingAssets++; suspend++;
            try { build(); }
            finally { buildingAssets--; suspend--; }
        }

        public static void Boot(int scene = 0) { LoadSceneNow(scene); }

        internal static void RequestScene(int index) { pendingScene = index; }

        static void LoadSceneNow(int index)
        {
            if (!scenes.TryGetValue(index, out Action build))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.OfType<GameObject>().Where(g => !g.destroyed && !g.isAsset && !g.kept && g.transform.parent == null).ToArray())
                DestroyNow(go);
            activeScene = index;
            int first = objects.Count;
            suspend++;
            try { build(); }
            finally { suspend--; }
            // As when Unity loads a scene: every object exists with its fields set before the first Awake.
            foreach (Object o in objects.GetRange(first, objects.Count - first).ToArray())
                if (o is GameObject go) Refresh(go, false);
        }

        // ---- life cycle ----

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb && !c.IsAsset) behaviours.Add(mb);
        }

        internal static void Refresh(GameObject go, bool deep)
        {
            if (suspend > 0 || go.isAsset || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Refresh(mb);
            if (deep)
                foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject, true);
        }

        // Awake when the object is first active in the hierarchy; OnEnable/OnDisable as (active && enabled) changes.
        internal static void Refresh(MonoBehaviour mb)
        {
            if (suspend > 0 || mb.destroyed || mb.gameObject.isAsset) return;
            if (mb.gameObject.activeInHierarchy && !mb.awoken) { mb.awoken = true; CallScript(mb, "Awake"); }
            bool on = mb.awoken && mb.enabledRaw && mb.gameObject.activeInHierarchy;
            if (on && !mb.enabledCalled) { mb.enabledCalled = true; CallScript(mb, "OnEnable"); }
            else if (!on && mb.enabledCalled) { mb.enabledCalled = false; CallScript(mb, "OnDisable"); }
            if (!mb.gameObject.activeInHierarchy) StopCoroutines(mb);
        }

        // Methods are found by name on the most derived type first, private ones included.
        internal static MethodInfo FindMethod(Type type, string name, Type argType)
        {
            if (methods.TryGetValue((type, name, argType), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && (argType == null ? m.GetParameters().Length == 0
                        : m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(argType)));
            if (found == null && argType != null) found = FindMethod(type, name, null);
            return methods[(type, name, argType)] = found;
        }

        // A script's exception is logged and the loop goes on, as in Unity.
        internal static object Call(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        internal static object CallScript(MonoBehaviour target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, null);
            return m == null ? null : Call(target, m, null);
        }

        static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            Component[] parts = o is GameObject go ? go.GetComponentsInChildren<Component>(true) : o is Component c ? new[] { c } : new Component[0];
            foreach (MonoBehaviour mb in parts.OfType<MonoBehaviour>())
                if (mb.enabledCalled) { mb.enabledCalled = false; CallScript(mb, "OnDisable"); }
            foreach (MonoBehaviour mb in parts.OfType<MonoBehaviour>())
            {
                StopCoroutines(mb);
                if (mb.awoken && !mb.destroyed) CallScript(mb, "OnDestroy");
            }
            if (o is GameObject g) g.transform.Detach();
            else if (o is Component comp) comp.gameObject.components.Remove(comp);
            foreach (Component part in parts) { part.destroyed = true; part.gameObject.destroyed |= o is GameObject; }
            o.destroyed = true;
        }

        // ---- invokes and coroutines ----

        internal static void AddInvoke(MonoBehaviour mb, string name, float time)
        {
            invokes.Add(new InvokeCall { owner = mb, name = name, time = Time.scaledTime + time });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            invokes.RemoveAll(c => c.owner == (object)mb && (name == null || c.name == name));
        }

        // Invokes fire in scaled time even while their object is inactive, never after it is destroyed.
        static void RunInvokes()
        {
            foreach (InvokeCall c in invokes.OrderBy(c => c.time).ToArray())
            {
                if (c.owner.destroyed || c.time > Time.scaledTime || !invokes.Remove(c)) continue;
                MethodInfo m = FindMethod(c.owner.GetType(), c.name, null);
                if (m == null) Debug.LogError("Trying to Invoke method: " + c.owner.GetType().Name + "." + c.name + " couldn't be called.");
                else Call(c.owner, m, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines) if (co.owner == (object)mb) co.done = true;
        }

        // Runs the routine to its next wait; nested IEnumerators (and CustomYieldInstructions such as WWW) run inside it.
        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.done = true; return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.waitFrame = Time.frameCount;
                co.waitSetAtEnd = endPhase;
                return;
            }
            co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                bool atEnd = co.wait is WaitForEndOfFrame;
                if (atEnd != endPhase) continue;
                if (co.waitFrame == Time.frameCount && (!atEnd || co.waitSetAtEnd)) continue;
                Step(co);
            }
        }

        // ---- frames ----

        // To every started script enabled when the pass begins, unless an earlier call disabled or destroyed it.
        static void Dispatch(string name)
        {
            foreach (MonoBehaviour mb in behaviours.Where(b => b.started && b.enabledCalled).ToArray())
                if (!mb.destroyed && mb.enabledCalled) CallScript(mb, name);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.enabledCalled || mb.started) continue;
                mb.started = true;
                if (CallScript(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            // Each frame advances the clocks by exactly 1/60 s whatever the host's real time,
            // whereas Unity measures the time that actually elapsed, so all timing here depends
            // only on the count of frames.
            Time.frameTime = FrameTime;
            Time.unscaled += FrameSeconds;
            Time.scaledTime += FrameSeconds * Time.timeScale;
            Input.BeginFrame();
            RunStarts();

            // Fixed steps of fixedDeltaTime in scaled time (at most 1/3 s of them per frame, as Unity's maximumDeltaTime).
            fixedAccumulator += Math.Min(FrameSeconds * Time.timeScale, 1.0 / 3);
            Time.inFixedStep = true;
            while (fixedAccumulator >= Time.fixedDeltaTime)
            {
                float step = Time.fixedDeltaTime;
                fixedAccumulator -= step;
                Time.fixedTime += step;
                // Physics steps before FixedUpdate here, whereas Unity calls FixedUpdate first and
                // then runs its physics update, so FixedUpdate here already sees the current
                // step's results.
                Safe(() => Physics2D.Simulate(step));
                Dispatch("FixedUpdate");
            }
            Time.inFixedStep = false;

            RunStarts();   // for scripts enabled during the fixed steps
            Dispatch("Update");
            RunInvokes();
            RunCoroutines();
            Dispatch("LateUpdate");
            endPhase = true;
            RunCoroutines();
            endPhase = false;

            // End of frame: destroys, then a requested scene load.
            while (destroyQueue.Count > 0)
            {
                Object[] queued = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queued) DestroyNow(o);
            }
            if (pendingScene >= 0)
            {
                int s = pendingScene;
                pendingScene = -1;
                LoadSceneNow(s);
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(c => c.owner.destroyed);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }

        // ---- host input ----

        // The root of that name (in the scene or kept), then the path below it; inactive objects too.
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (Object o in objects)
            {
                if (!(o is GameObject go) || go.destroyed || go.isAsset || go.transform.parent != null || go.name != parts[0]) continue;
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static bool Click(string path)
        {
            GameObject go = Find(path);
            Button button = go != null ? go.GetComponent<Button>() : null;
            if (button == null || !button.isActiveAndEnabled || !button.interactable) return false;
            // Unity reaches a button through the EventSystem and a raycast; here onClick is
            // invoked directly, so a button covered by other UI still clicks.
            Safe(() => button.onClick.Invoke());
            return true;
        }

        public static bool PointerDown(string path) { return Pointer<IPointerDownHandler>(path, (h, e) => h.OnPointerDown(e)); }
        public static bool PointerUp(string path) { return Pointer<IPointerUpHandler>(path, (h, e) => h.OnPointerUp(e)); }

        static bool Pointer<T>(string path, Action<T, PointerEventData> send)
        {
            GameObject go = Find(path);
            if (go == null || !go.activeInHierarchy) return false;
            bool any = false;
            // Handlers are looked for only on the object found by the path, whereas Unity's
            // pointer events bubble up to the nearest parent that has a handler.
            foreach (T h in go.GetComponents<T>())
            {
                if (h is Behaviour b && !b.isActiveAndEnabled) continue;
                any = true;
                // Unlike the event data Unity's input module fills in, this one carries no
                // position, button or event system.
                Safe(() => send(h, new PointerEventData(null)));
            }
            return any;
        }

        public static void Key(KeyCode key) { Input.nextDown.Add(key); }

        // A touch at a screen position in that phase during the next frame only.
        public static void Touch(Vector2 position, TouchPhase phase) { Input.nextTouches.Add(new Touch { position = position, phase = phase }); }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.awoken) continue;
                MethodInfo m = FindMethod(mb.GetType(), "OnApplicationPause", typeof(bool));
                if (m != null) Call(mb, m, m.GetParameters().Length == 1 ? new object[] { paused } : null);
            }
        }

        public static void Contact(Collider2D a, Collider2D b, Vector2 relativeVelocity, Vector2 point, Vector2 normal)
        {
            Physics2D.ReportContact(a, b, relativeVelocity, point, normal);
        }
    }
}
