// Stand-in for the Unity engine: MonoBehaviour, coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Resumes at the next frame in which game time runs (not while Time.timeScale is 0).
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal object m_Wait;
        internal bool m_Done;
        internal int m_LastFrame;

        internal bool Ready()
        {
            if (m_Done || m_LastFrame >= World.FrameCount)
            {
                return false;
            }
            if (m_Wait is WaitForFixedUpdate)
            {
                return Time.timeScale != 0f;
            }
            // Any other yielded value, including a Coroutine returned by StartCoroutine, resumes
            // the routine on the next frame; Unity instead waits for a yielded Coroutine to finish
            // before resuming.
            return true;
        }

        internal void Step()
        {
            m_LastFrame = World.FrameCount;
            bool more;
            try
            {
                more = m_Routine.MoveNext();
            }
            catch (System.Exception e)
            {
                World.Report(e);
                more = false;
            }
            if (!more || m_Owner.m_Destroyed)
            {
                m_Done = true;
                return;
            }
            m_Wait = m_Routine.Current;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Running;
        internal bool m_Started;

        internal override void OnCloned()
        {
            m_Awoken = false;
            m_Running = false;
            m_Started = false;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = this, m_Routine = routine };
            World.Coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in World.Coroutines)
            {
                if (ReferenceEquals(c.m_Owner, this) && c.m_Routine == routine)
                {
                    c.m_Done = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in World.Coroutines)
            {
                if (ReferenceEquals(c.m_Owner, this))
                {
                    c.m_Done = true;
                }
            }
        }

        // Calls the method of that name (any visibility) after the given game time.
        public void Invoke(string methodName, float time)
        {
            World.Invokes.Add(new World.PendingInvoke { owner = this, method = methodName, due = Time.time + time });
        }

        public void CancelInvoke()
        {
            World.Invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
        }
    }
}
