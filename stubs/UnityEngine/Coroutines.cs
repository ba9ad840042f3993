// Stand-in for Unity's coroutine types: yield instructions, Coroutine, CustomYieldInstruction, WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always finished, with progress 1, in this stub, while Unity reports the operation's real
        /// state.
        /// </summary>
        public bool isDone => true;
        public float progress => 1f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal string methodName;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int yieldFrame;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            root = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.m_coroutines.Remove(this);
        }

        bool Ready(Host.Phase phase)
        {
            if (phase == Host.Phase.Immediate) return true;
            if (wait is WaitForEndOfFrame) return phase == Host.Phase.EndOfFrame;
            if (wait is WaitForFixedUpdate) return phase == Host.Phase.Fixed;
            if (phase != Host.Phase.Update || Time.frameCount <= yieldFrame) return false;
            if (wait is WaitForSeconds) return Time.time >= resumeAt;
            if (wait is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (wait is Coroutine co) return co.done;
            return true;
        }

        internal void Step(Host.Phase phase)
        {
            if (done || !Ready(phase)) return;
            while (true)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, owner);
                    Stop();
                    return;
                }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested && !(cur is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                wait = cur;
                yieldFrame = Time.frameCount;
                if (cur is WaitForSeconds ws) resumeAt = Time.time + ws.m_Seconds;
                return;
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        byte[] m_bytes;
        public string url { get; }
        public string error { get; }
        public bool isDone => true;
        public float progress => 1f;
        public override bool keepWaiting => false;

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
            try { m_bytes = File.ReadAllBytes(path); }
            catch (Exception e)
            {
                m_bytes = new byte[0];
                error = "Couldn't open file " + path + " (" + e.Message + ")";
            }
        }

        public byte[] bytes => m_bytes;
        public string text => Encoding.UTF8.GetString(m_bytes);
        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(m_bytes);
                return tex;
            }
        }
        public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(m_bytes);
        public void Dispose() { }
    }
}
