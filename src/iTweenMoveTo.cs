/*
 * Wrappers over iTween.MoveTo for subclasses. The overloads take either a full position or only a
 * y value, and either a fixed time or a pace. Some also route iTween's complete and update
 * messages back to this object's MoveComplete and MoveUpdate, which run the callback passed as the
 * message parameter. All of them default to local space.
 */
using UnityEngine;
using System;

public class iTweenMoveTo : MonoBehaviour
{
    private Action m_MoveCompletedCallback;
    private Action m_MoveUpdateCallback;

    protected void MoveTo(GameObject obj, Vector3 pos, float time, bool isLocal = true)
    {
        iTween.MoveTo(obj, iTween.Hash("position", pos, "time", time, "islocal", isLocal));
    }
    protected void MoveTo(GameObject obj, float pos, float time, bool isLocal = true)
    {
        // Only y is tweened; x and z stay as they are.
        iTween.MoveTo(obj, iTween.Hash("y", pos, "time", time, "islocal", isLocal));
    }
    /// <summary>
    /// Moves at a pace rather than over a set time, so a move restarted nearer its target keeps its
    /// pace. With isCompareCamPos, _speed is in screen heights per second, the distance taken on
    /// screen through the main camera; otherwise it is in units per second.
    /// </summary>
    protected void MoveTo(GameObject obj, Vector3 pos, float _speed, bool isCompareCamPos, bool isLocal = true)
    {
        if (isCompareCamPos)
        {
            Transform tr = obj.transform;
            // Local targets are converted into world space so that both ends are projected by the
            // same camera.
            Vector3 target = (isLocal && tr.parent != null) ? tr.parent.TransformPoint(pos) : pos;
            float distance = Vector3.Distance(Camera.main.WorldToScreenPoint(tr.position), Camera.main.WorldToScreenPoint(target));
            // For example, points 540 pixels apart at _speed 0.5 on a 1080-pixel screen give 540 /
            // 540 = 1 second.
            iTween.MoveTo(obj, iTween.Hash("position", pos, "time", distance / (_speed * Camera.main.pixelHeight), "islocal", isLocal));
        }
        else
        {
            // iTween's speed parameter sets units per second instead of a duration.
            iTween.MoveTo(obj, iTween.Hash("position", pos, "speed", _speed, "islocal", isLocal));
        }
    }
    protected void MoveToComplete(GameObject obj, Vector3 pos, float time, Action onComplete = null, bool isLocal = true)
    {
        // oncompletetarget is this object, so the callback runs here even when obj is a different
        // object.
        iTween.MoveTo(obj, iTween.Hash("position", pos, "time", time, "islocal", isLocal, "oncomplete", "MoveComplete", "oncompletetarget", gameObject, "oncompleteparams", onComplete));
    }
    protected void MoveToComplete(GameObject obj, float pos, float time, Action onComplete = null, bool isLocal = true)
    {
        iTween.MoveTo(obj, iTween.Hash("y", pos, "time", time, "islocal", isLocal, "oncomplete", "MoveComplete", "oncompletetarget", gameObject, "oncompleteparams", onComplete));
    }
    /// <summary>
    /// This uses the same update routing; onUpdate runs on each iTween update of the move.
    /// </summary>
    protected void MoveToUpdate(GameObject obj, Vector3 pos, float time, Action onUpdate = null, bool isLocal = true)
    {
        iTween.MoveTo(obj, iTween.Hash("position", pos, "time", time, "islocal", isLocal, "onupdate", "MoveUpdate", "onupdatetarget", gameObject, "onupdateparams", onUpdate));
    }
    protected void MoveToUpdate(GameObject obj, float pos, float time, Action onUpdate = null, bool isLocal = true)
    {
        iTween.MoveTo(obj, iTween.Hash("y", pos, "time", time, "islocal", isLocal, "onupdate", "MoveUpdate", "onupdatetarget", gameObject, "onupdateparams", onUpdate));
    }
    protected void MoveToCompleteAndUpdate(GameObject obj, Vector3 pos, float time, Action onComplete = null, Action onUpdate = null, bool isLocal = true)
    {
        iTween.MoveTo(obj, iTween.Hash("position", pos, "time", time, "islocal", isLocal, "oncomplete", "MoveComplete", "oncompletetarget", gameObject, "oncompleteparams", onComplete, "onupdate", "MoveUpdate", "onupdatetarget", gameObject, "onupdateparams", onUpdate));
    }
    protected void MoveToCompleteAndUpdate(GameObject obj, float pos, float time, Action onComplete = null, Action onUpdate = null, bool isLocal = true)
    {
        iTween.MoveTo(obj, iTween.Hash("y", pos, "time", time, "islocal", isLocal, "oncomplete", "MoveComplete", "oncompletetarget", gameObject, "oncompleteparams", onComplete, "onupdate", "MoveUpdate", "onupdatetarget", gameObject, "onupdateparams", onUpdate));
    }

    protected void MoveComplete(Action onComplete)
    {
        // A null argument reuses a stored callback, and the callback is cleared after it runs, so
        // it runs once per call.
        if (onComplete != null)
            m_MoveCompletedCallback = onComplete;

        if (m_MoveCompletedCallback != null)
        {
            m_MoveCompletedCallback();
            m_MoveCompletedCallback = null;
        }
    }
    protected void MoveUpdate(Action onUpdate)
    {
        // The update callback arrives again with each update message, so clearing it after the
        // call still lets it run every frame.
        if (onUpdate != null)
            m_MoveUpdateCallback = onUpdate;

        if (m_MoveUpdateCallback != null)
        {
            m_MoveUpdateCallback();
            m_MoveUpdateCallback = null;
        }
    }

    protected void Stop(GameObject obj)
    {
        // This stops every iTween running on obj.
        iTween.Stop(obj);
    }
}
