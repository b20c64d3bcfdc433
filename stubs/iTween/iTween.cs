// Stand-in for the iTween tweening library: MoveTo over a time or at a speed, Stop, and the by-name onupdate/oncomplete messages.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
    // Key/value pairs, in turn.
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    // Replaces the move the object runs, if any.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Mover mover = target.GetComponent<Mover>();
        if (mover == null)
            mover = target.AddComponent<Mover>();
        mover.Begin(args);
    }

    // Ends the object's move without its oncomplete message.
    public static void Stop(GameObject target)
    {
        Mover mover = target.GetComponent<Mover>();
        if (mover != null)
            mover.End();
    }

    // Runs one linear move on the object it is added to, a step each frame.
    private class Mover : MonoBehaviour
    {
        private Hashtable m_Args;
        private bool m_IsLocal;
        private Vector3 m_From;
        private Vector3 m_To;
        private float m_Duration;
        private float m_Elapsed;

        public void Begin(Hashtable args)
        {
            m_Args = args;
            m_IsLocal = args["islocal"] is bool isLocal && isLocal;
            m_From = m_IsLocal ? transform.localPosition : transform.position;
            m_To = args.ContainsKey("position") ? (Vector3)args["position"] : m_From;
            if (args.ContainsKey("y"))
                m_To.y = Convert.ToSingle(args["y"]);
            if (args.ContainsKey("speed"))
                m_Duration = Vector3.Distance(m_From, m_To) / Convert.ToSingle(args["speed"]);
            else
                m_Duration = Convert.ToSingle(args["time"]);
            m_Elapsed = 0f;
        }

        public void End()
        {
            m_Args = null;
        }

        private void Update()
        {
            Hashtable args = m_Args;
            if (args == null)
                return;

            m_Elapsed += Time.deltaTime;
            bool done = m_Elapsed >= m_Duration;
            Vector3 position = done ? m_To : Vector3.Lerp(m_From, m_To, m_Elapsed / m_Duration);
            if (m_IsLocal)
                transform.localPosition = position;
            else
                transform.position = position;

            Send(args, "onupdate", "onupdatetarget", "onupdateparams");
            // An onupdate handler may have stopped or replaced this move.
            if (done && m_Args == args)
            {
                m_Args = null;
                Send(args, "oncomplete", "oncompletetarget", "oncompleteparams");
            }
        }

        private void Send(Hashtable args, string methodKey, string targetKey, string paramsKey)
        {
            string method = args[methodKey] as string;
            if (method == null)
                return;
            GameObject target = args[targetKey] as GameObject;
            if (target != null)
                target.SendMessageToComponents(method, args[paramsKey]);
        }
    }
}
