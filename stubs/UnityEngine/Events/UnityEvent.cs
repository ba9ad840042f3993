// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent (the scene's persistent calls, then
// runtime listeners, called in order).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> ecouteurs = new List<Delegate>();
        // les appels enregistres dans la scene (l'inspecteur) : RemoveAllListeners ne les retire pas
        protected readonly List<Delegate> persistants = new List<Delegate>();

        protected void Ajouter(Delegate d) { if (d != null) ecouteurs.Add(d); }
        /// <summary>
        /// Removes only the first equal delegate in this stub, while Unity removes every runtime
        /// listener with the same target and method.
        /// </summary>
        protected void Retirer(Delegate d) { ecouteurs.Remove(d); }
        public void RemoveAllListeners() { ecouteurs.Clear(); }
        public int GetPersistentEventCount() { return persistants.Count; }
        // Copie : un écouteur peut en ajouter ou en retirer pendant l'appel.
        protected Delegate[] Instantane() { List<Delegate> l = new List<Delegate>(persistants); l.AddRange(ecouteurs); return l.ToArray(); }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Ajouter(call); }
        // pour l'hote qui construit la scene
        public void AjouterPersistant(UnityAction call) { persistants.Add(call); }
        public void RemoveListener(UnityAction call) { Retirer(call); }
        public void Invoke() { foreach (var d in Instantane()) ((UnityAction)d)(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Ajouter(call); }
        public void RemoveListener(UnityAction<T0> call) { Retirer(call); }
        public void Invoke(T0 arg0) { foreach (var d in Instantane()) ((UnityAction<T0>)d)(arg0); }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Ajouter(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Retirer(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (var d in Instantane()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }

    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { Ajouter(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { Retirer(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (var d in Instantane()) ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2); }
    }
}
