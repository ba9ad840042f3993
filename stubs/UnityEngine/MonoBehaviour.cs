// Stand-in for Unity's MonoBehaviour: script lifecycle by reflection, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started, m_startQueued;
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        internal readonly List<Host.Invocation> m_invokes = new List<Host.Invocation>();
        public bool useGUILayout { get; set; } = true;

        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo FindMethod(Type type, string name, int maxArgs = 0)
        {
            lock (s_methods)
            {
                var key = (type, name, maxArgs);
                if (s_methods.TryGetValue(key, out var m)) return m;
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var mi in t.GetMethods(Flags))
                        if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= maxArgs && (m == null || mi.GetParameters().Length > 0))
                            m = mi;
                return s_methods[key] = m;
            }
        }

        internal bool Has(string message, int maxArgs = 0) => FindMethod(GetType(), message, maxArgs) != null;

        internal object Call(string message, params object[] args)
        {
            var m = FindMethod(GetType(), message, args.Length);
            if (m == null) return null;
            var a = new object[m.GetParameters().Length];
            Array.Copy(args, a, Math.Min(args.Length, a.Length));
            try { return m.Invoke(this, a); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, this); }
            catch (ArgumentException e) { Debug.LogException(e, this); }
            return null;
        }

        internal void CallMessage(string message)
        {
            var r = Call(message);
            if (r is IEnumerator e) StartCoroutine(e);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (gameObject != null && !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, null);
            m_coroutines.Add(c);
            c.Step(Host.Phase.Immediate);
            return c;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = FindMethod(GetType(), methodName, 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try { routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, this); return null; }
            var c = StartCoroutine(routine);
            if (c != null) c.methodName = methodName;
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in m_coroutines.ToArray()) if (c.root == routine) c.Stop();
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(string methodName)
        {
            foreach (var c in m_coroutines.ToArray()) if (c.methodName == methodName) c.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (var c in m_coroutines.ToArray()) c.Stop();
        }

        public void Invoke(string methodName, float time) => m_invokes.Add(new Host.Invocation(methodName, Time.time + time, -1f));
        /// <summary>
        /// A repeat rate of zero or less is accepted here, whereas Unity throws for it.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => m_invokes.Add(new Host.Invocation(methodName, Time.time + time, repeatRate));
        public void CancelInvoke() => m_invokes.Clear();
        public void CancelInvoke(string methodName) => m_invokes.RemoveAll(i => i.method == methodName);
        public bool IsInvoking() => m_invokes.Count > 0;
        public bool IsInvoking(string methodName) => m_invokes.Exists(i => i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
