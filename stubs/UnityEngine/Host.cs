// Stand-in for the Unity engine: the player loop. The host (the start example, the tests) plays
// the part of the editor and the scene files: it registers scene builders and prefabs, presses
// keys and runs frames with Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        public static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        public static readonly List<Exception> errors = new List<Exception>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOperation;
        // LoadSceneAsync requests in the order made, with the frame each was made in.
        static readonly List<Tuple<string, AsyncOperation, int>> asyncLoads = new List<Tuple<string, AsyncOperation, int>>();
        static float fixedAccumulator;
        static bool building;

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        public static GameObject[] SceneObjects()
        {
            objects.RemoveAll(go => go.destroyed);
            return objects.FindAll(go => !go.transform.IsAsset()).ToArray();
        }

        // Marks a hierarchy as an asset (a prefab): outside the scene, no messages.
        public static GameObject MakePrefab(GameObject go)
        {
            go.asset = true;
            Host.RefreshActivation(go);
            return go;
        }

        // Ends every object, the loaded scene and the input state: a fresh start for a test.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parentTransform == null)
                    DestroyNow(go);
            objects.Clear();
            destroys.Clear();
            errors.Clear();
            sceneBuilders.Clear();
            resources.Clear();
            pendingScene = null;
            asyncLoads.Clear();
            fixedAccumulator = 0f;
            Time.Reset();
            Input.Reset();
            SceneManager.activeName = "";
        }

        // Builds a scene as a scene file loads: every object and field is set up first, then the
        // active objects wake (Awake, OnEnable) in the order they were made.
        public static void Build(Action build)
        {
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in SceneObjects())
                if (go.transform.parentTransform == null)
                    RefreshActivation(go);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Frame();
        }

        static void Frame()
        {
            Time.Advance(FrameTime);
            Input.BeginFrame();
            StartNew();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Time.fixedTime += Time.fixedDeltaTime;
                Send("FixedUpdate");
                Physics2D.Step();
                RunCoroutines(Phase.Fixed);
                Time.inFixedStep = false;
            }
            Send("Update");
            foreach (MonoBehaviour b in Live(false))
            {
                foreach (KeyValuePair<string, float> invoke in b.invokes.ToArray())
                {
                    if (invoke.Value <= Time.time && IsLive(b))
                    {
                        b.invokes.Remove(invoke);
                        Message(b, invoke.Key, null);
                    }
                }
            }
            RunCoroutines(Phase.Update);
            // As in Unity, what was made during Update starts before LateUpdate and the render.
            StartNew();
            Send("LateUpdate");
            Renderer.UpdateVisibility();
            Event.current = Input.FrameEvent();
            // OnGUI runs once a frame with one event here, unlike Unity, which calls it several
            // times a frame, for layout, for repaint and once for each input event.
            Send("OnGUI");
            RunCoroutines(Phase.EndOfFrame);
            // Delayed destroys fall due only here, after LateUpdate, OnGUI and end-of-frame
            // coroutines, whereas Unity does them after the current Update loop and before
            // rendering.
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value <= Time.time)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            if (pendingScene == null && asyncLoads.Count > 0 && asyncLoads[0].Item3 < Time.frameCount)
            {
                pendingScene = asyncLoads[0].Item1;
                pendingOperation = asyncLoads[0].Item2;
                asyncLoads.RemoveAt(0);
            }
            if (pendingScene != null)
                LoadPendingScene();
        }

        static void StartNew()
        {
            foreach (MonoBehaviour b in Live(false))
            {
                if (!b.started && IsLive(b))
                {
                    b.started = true;
                    Message(b, "Start", null);
                }
            }
        }

        static List<MonoBehaviour> Live(bool startedOnly)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour b && b.enabled && (b.started || !startedOnly))
                            list.Add(b);
            return list;
        }

        static bool IsLive(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Live(true))
                if (IsLive(b))
                    Message(b, message, null);
        }

        static void RunCoroutines(Phase phase)
        {
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour b)
                            foreach (Coroutine routine in b.routines.ToArray())
                                if (routine.Ready(phase) && go.activeInHierarchy)
                                    routine.Advance();
        }

        internal static void RefreshActivation(GameObject go)
        {
            List<Component> all = new List<Component>();
            foreach (Transform t in go.transform.SelfAndDescendants())
                all.AddRange(t.gameObject.components);
            foreach (Component c in all)
                Activate(c);
        }

        internal static void Activate(Component c)
        {
            if (building)
                return;
            bool live = !c.destroyed && c.gameObject.activeInHierarchy;
            if (live && !c.awoken)
            {
                c.awoken = true;
                Message(c, "Awake", null);
                live = !c.destroyed && c.gameObject.activeInHierarchy;
            }
            if (!(c is Behaviour b))
                return;
            bool enable = live && b.enabled;
            if (enable && !c.enabledCalled)
            {
                c.enabledCalled = true;
                Message(c, "OnEnable", null);
            }
            else if (!enable && c.enabledCalled)
            {
                c.enabledCalled = false;
                Message(c, "OnDisable", null);
            }
            if (!live && c is MonoBehaviour m)
                m.StopAllCoroutines();
        }

        // Calls a message (a method by name, public or not) and runs it as a coroutine when it
        // returns one.
        internal static object Message(Component c, string name, object arg)
        {
            object result = Call(c, name, arg);
            if (result is IEnumerator routine && c is MonoBehaviour m)
                return m.StartCoroutine(routine);
            return result;
        }

        internal static object Call(Component c, string name, object arg)
        {
            MethodInfo method = Method(c.GetType(), name, arg != null);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo Method(Type type, string name, bool withArg)
        {
            string key = type.FullName + ":" + name + ":" + withArg;
            if (methods.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo withParam = null, without = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethod)
                        continue;
                    int count = m.GetParameters().Length;
                    if (count == 0)
                        without = m;
                    else if (count == 1)
                        withParam = m;
                }
                found = withArg ? withParam ?? without : without ?? withParam;
            }
            methods[key] = found;
            return found;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            // Destroying a Transform here destroys its whole GameObject, unlike Unity, which
            // refuses to destroy a Transform component and logs an error instead.
            if (obj is Transform t)
                obj = t.gameObject;
            if (obj is GameObject go)
            {
                List<Component> all = new List<Component>();
                List<Transform> tree = new List<Transform>(go.transform.SelfAndDescendants());
                foreach (Transform child in tree)
                    all.AddRange(child.gameObject.components);
                foreach (Component c in all)
                    EndComponent(c);
                foreach (Transform child in tree)
                {
                    child.gameObject.destroyed = true;
                    foreach (Component c in child.gameObject.components)
                        c.destroyed = true;
                }
                go.transform.SetParent(null, true);
            }
            else if (obj is Component c)
            {
                EndComponent(c);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
                obj.destroyed = true;
        }

        static void EndComponent(Component c)
        {
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                Message(c, "OnDisable", null);
            }
            if (c is MonoBehaviour m)
                m.StopAllCoroutines();
            if (c.awoken)
                Message(c, "OnDestroy", null);
            c.awoken = false;
        }

        internal static AsyncOperation RequestScene(string name)
        {
            pendingScene = name;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        // As in Unity, an asynchronous load is never done in the frame that asked for it, and each
        // call is a load of its own: they are done one a frame, in order, from the next frame on.
        internal static AsyncOperation RequestSceneAsync(string name)
        {
            AsyncOperation operation = new AsyncOperation();
            asyncLoads.Add(Tuple.Create(name, operation, Time.frameCount));
            return operation;
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            AsyncOperation operation = pendingOperation;
            pendingScene = null;
            foreach (GameObject go in SceneObjects())
                if (go.transform.parentTransform == null && !go.keptOnLoad)
                    DestroyNow(go);
            destroys.Clear();
            SceneManager.activeName = name;
            Time.timeSinceLevelLoad = 0f;
            Debug.Log("Scene loaded: " + name);
            if (sceneBuilders.TryGetValue(name, out Action build))
                Build(build);
            operation.isDone = true;
        }
    }
}
