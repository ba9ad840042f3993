// Stand-in for Unity's AnimationCurve and Keyframe: keys with tangents, evaluated as Hermite splines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set { m_Keys = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToList(); }
        }
        public int length => m_Keys.Count;
        public Keyframe this[int index] => m_Keys[index];

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            if (m_Keys.Any(k => k.time == key.time)) return -1;
            int i = m_Keys.FindIndex(k => k.time > key.time);
            if (i < 0) i = m_Keys.Count;
            m_Keys.Insert(i, key);
            return i;
        }
        public void RemoveKey(int index) { m_Keys.RemoveAt(index); }
        /// <summary>
        /// If another key already has key.time, AddKey gives -1 and the removed key is lost;
        /// Unity's MoveKey instead keeps the old key's time and still returns an index.
        /// </summary>
        public int MoveKey(int index, Keyframe key) { m_Keys.RemoveAt(index); return AddKey(key); }

        public float Evaluate(float time)
        {
            if (m_Keys.Count == 0) return 0f;
            Keyframe premier = m_Keys[0], dernier = m_Keys[m_Keys.Count - 1];
            float duree = dernier.time - premier.time;
            if (duree > 0f)
            {
                if (time > dernier.time && postWrapMode == WrapMode.Loop) time = premier.time + Mathf.Repeat(time - premier.time, duree);
                else if (time > dernier.time && postWrapMode == WrapMode.PingPong) time = premier.time + Mathf.PingPong(time - premier.time, duree);
                else if (time < premier.time && preWrapMode == WrapMode.Loop) time = premier.time + Mathf.Repeat(time - premier.time, duree);
                else if (time < premier.time && preWrapMode == WrapMode.PingPong) time = premier.time + Mathf.PingPong(time - premier.time, duree);
            }
            if (time <= premier.time) return premier.value;
            if (time >= dernier.time) return dernier.value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe a = m_Keys[i - 1], b = m_Keys[i];
            float dt = b.time - a.time, t = (time - a.time) / dt;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
        }

        /// <summary>
        /// Equal start and end times get no special case here or in EaseInOut, so two keys share
        /// one time; Unity returns a single key at the start instead.
        /// </summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float pente = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, pente), new Keyframe(timeEnd, valueEnd, pente, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
            => new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
    }
}
