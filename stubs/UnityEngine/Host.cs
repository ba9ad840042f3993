// The stand-in's own host: scene registries and the frame loop (Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, destroys).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        internal enum Phase { Immediate, Fixed, Update, EndOfFrame }

        internal sealed class Invocation
        {
            public readonly string method;
            public float due;
            public readonly float rate;
            public Invocation(string method, float due, float rate) { this.method = method; this.due = due; this.rate = rate; }
        }

        static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Transform> s_roots = new List<Transform>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static GameObject s_prefabs;

        public static float DeltaTime { get; set; } = 1f / 60f;

        internal static IEnumerable<GameObject> Objects() => s_objects;

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
            if (go.transform.parent == null) s_roots.Add(go.transform);
        }

        internal static void Register(MonoBehaviour mb) => s_behaviours.Add(mb);

        public static Transform prefabs
        {
            get
            {
                if (!s_prefabs)
                {
                    s_prefabs = new GameObject("Prefabs") { hideFlags = HideFlags.HideAndDontSave };
                    s_prefabs.SetActive(false);
                }
                return s_prefabs.transform;
            }
        }

        public static GameObject NewPrefab(string name, params Type[] components)
        {
            var go = new GameObject(name, components, true);
            go.transform.SetParentRaw(prefabs);
            foreach (var t in components)
                if (t != typeof(Transform) && t != typeof(RectTransform)) go.AddComponent(t);
            return go;
        }

        internal static void Refresh(GameObject go, bool recursive = true)
        {
            bool active = go.activeInHierarchy;
            foreach (var c in go.m_components.ToArray())
            {
                if (!(c is Behaviour b) || b.m_destroyed) continue;
                var mb = b as MonoBehaviour;
                if (mb != null && active && !mb.m_awoken)
                {
                    mb.m_awoken = true;
                    mb.CallMessage("Awake");
                    if (mb.m_destroyed || go.activeInHierarchy != active) continue;
                }
                bool should = active && b.m_enabled;
                if (should && !b.m_enabledCalled)
                {
                    b.m_enabledCalled = true;
                    if (mb == null) continue;
                    if (!mb.m_started && !mb.m_startQueued)
                    {
                        mb.m_startQueued = true;
                        s_pendingStart.Add(mb);
                    }
                    mb.CallMessage("OnEnable");
                }
                else if (!should && b.m_enabledCalled)
                {
                    b.m_enabledCalled = false;
                    if (mb != null) mb.Call("OnDisable");
                }
                if (!active && mb != null) mb.StopAllCoroutines();
            }
            if (recursive)
                foreach (var child in go.transform.m_children.ToArray())
                    if (!child.m_destroyed) Refresh(child.gameObject);
        }

        internal static void QueueDestroy(Object obj, float due) => s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, due));

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform t && t.gameObject != null)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.m_enabledCalled)
            {
                b.m_enabledCalled = false;
                (b as MonoBehaviour)?.Call("OnDisable");
            }
            if (c is MonoBehaviour mb)
            {
                if (mb.m_awoken) mb.Call("OnDestroy");
                mb.StopAllCoroutines();
                mb.m_invokes.Clear();
                s_behaviours.Remove(mb);
            }
            c.gameObject?.m_components.Remove(c);
            c.m_destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
                if (!(c is Transform)) DestroyComponent(c);
            foreach (var child in go.transform.m_children.ToArray()) DestroyGameObject(child.gameObject);
            go.m_destroyed = true;
            go.transform.m_destroyed = true;
            go.transform.SetParentRaw(null);
            s_objects.Remove(go);
        }

        static void RunStarts()
        {
            for (int guard = 0; s_pendingStart.Count > 0 && guard < 100; guard++)
            {
                var list = s_pendingStart.ToArray();
                s_pendingStart.Clear();
                foreach (var mb in list)
                {
                    mb.m_startQueued = false;
                    if (mb.m_destroyed || mb.m_started || !mb.isActiveAndEnabled) continue;
                    mb.m_started = true;
                    mb.CallMessage("Start");
                }
            }
        }

        static void Call(string message)
        {
            foreach (var mb in s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_started && mb.isActiveAndEnabled && mb.Has(message)) mb.Call(message);
        }

        static void StepCoroutines(Phase phase)
        {
            foreach (var mb in s_behaviours.ToArray())
            {
                if (mb.m_coroutines.Count == 0) continue;
                foreach (var c in mb.m_coroutines.ToArray())
                    if (!mb.m_destroyed) c.Step(phase);
            }
        }

        static void RunInvokes()
        {
            foreach (var mb in s_behaviours.ToArray())
            {
                if (mb.m_invokes.Count == 0) continue;
                foreach (var inv in mb.m_invokes.ToArray())
                {
                    if (mb.m_destroyed || inv.due > Time.time || !mb.m_invokes.Contains(inv)) continue;
                    if (inv.rate > 0f) inv.due += inv.rate;
                    else mb.m_invokes.Remove(inv);
                    mb.Call(inv.method);
                }
            }
        }

        public static GameObject mouseOver { get; set; }
        static GameObject s_lastOver, s_mouseDownOn;
        static RenderTexture s_screen;

        static void MouseEvents()
        {
            // The object under the pointer is whatever mouseOver was last set to, while Unity
            // finds it by raycasting against colliders from the camera.
            GameObject over = mouseOver && mouseOver.activeInHierarchy ? mouseOver : null;
            if (s_lastOver != over)
            {
                if (s_lastOver) SendMouse(s_lastOver, "OnMouseExit");
                if (over) SendMouse(over, "OnMouseEnter");
                s_lastOver = over;
            }
            if (over) SendMouse(over, "OnMouseOver");
            if (over && Input.GetMouseButtonDown(0))
            {
                s_mouseDownOn = over;
                SendMouse(over, "OnMouseDown");
            }
            if (s_mouseDownOn && Input.GetMouseButton(0)) SendMouse(s_mouseDownOn, "OnMouseDrag");
            if (s_mouseDownOn && Input.GetMouseButtonUp(0))
            {
                var down = s_mouseDownOn;
                s_mouseDownOn = null;
                SendMouse(down, "OnMouseUp");
                if (down == over) SendMouse(down, "OnMouseUpAsButton");
            }
        }

        static void SendMouse(GameObject go, string message) => go.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);

        static void RenderCameras()
        {
            foreach (Camera cam in Object.FindObjectsOfType(typeof(Camera)))
            {
                if (!cam.enabled) continue;
                foreach (var mb in cam.gameObject.m_components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!mb.isActiveAndEnabled || !mb.Has("OnRenderImage", 2)) continue;
                    if (s_screen == null || s_screen.width != Screen.width || s_screen.height != Screen.height)
                        s_screen = new RenderTexture(Screen.width, Screen.height, 24);
                    // The source texture handed to OnRenderImage holds nothing rendered, while
                    // Unity passes the image the camera has just drawn.
                    mb.Call("OnRenderImage", s_screen, cam.targetTexture);
                }
            }
        }

        public static void Frame()
        {
            // Each frame advances time by the fixed DeltaTime, whatever wall time has passed,
            // while Unity measures the real frame time.
            Time.BeginFrame(DeltaTime);
            Input.BeginFrame();
            RunStarts();
            while (Time.s_fixedTime <= Time.time)
            {
                Time.s_inFixed = true;
                Call("FixedUpdate");
                StepCoroutines(Phase.Fixed);
                Time.s_inFixed = false;
                Time.s_fixedTime += Time.fixedDeltaTime;
            }
            MouseEvents();
            RunStarts();
            Call("Update");
            RunInvokes();
            StepCoroutines(Phase.Update);
            RunStarts();
            Call("LateUpdate");
            RenderCameras();
            Call("OnGUI");
            StepCoroutines(Phase.EndOfFrame);
            // Queued destroys run here after cameras, OnGUI and end-of-frame coroutines, while
            // Unity destroys objects after the Update loop and before rendering.
            foreach (var d in s_destroyQueue.ToArray())
            {
                if (d.Value > Time.time) continue;
                s_destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Run()
        {
            var sw = new Stopwatch();
            while (!Application.quitRequested)
            {
                sw.Restart();
                Frame();
                // A targetFrameRate of zero or below caps the loop at 60 frames a second here,
                // while Unity on desktop then runs as fast as it can.
                int target = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
                int wait = 1000 / target - (int)sw.ElapsedMilliseconds;
                if (wait > 0) Thread.Sleep(wait);
            }
            foreach (var mb in s_behaviours.ToArray())
                if (!mb.m_destroyed) mb.Call("OnApplicationQuit");
        }

        public static void Reset()
        {
            foreach (var t in s_roots.ToArray())
                if (!t.m_destroyed) DestroyGameObject(t.gameObject);
            s_objects.Clear();
            s_roots.Clear();
            s_behaviours.Clear();
            s_pendingStart.Clear();
            s_destroyQueue.Clear();
            s_prefabs = null;
            mouseOver = s_lastOver = s_mouseDownOn = null;
            Resources.Clear();
            Input.Reset();
            Time.Reset();
            Application.quitRequested = false;
        }
    }
}
