/*
 * Shakes the camera by moving its local x a random amount each frame, with the strength falling
 * linearly to nothing over the shake's time, then restores x. A new shake stops the running one,
 * puts x back and reports false before starting. Each callback is taken out before it runs, so it
 * fires at most once.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Shakes the main camera sideways for a moment (FollowPlayer moves it up and down), then reports
/// true; a shake cut short by a new one reports false.
/// </summary>
public class CameraShake : MonoBehaviour
{
    private Transform m_Tr;
    private IEnumerator m_CoShake;
    private Action<bool> m_OnComplete;
    private float m_OriginX;

    void Awake()
    {
        m_Tr = transform;
    }

    public void ContinueGameShake(Action<bool> onComplete)
    {
        Shake(20f, 1f, onComplete);
    }

    public void BlockCollisionShake(Action<bool> onComplete)
    {
        Shake(15f, 0.5f, onComplete);
    }

    public void DestroyerShake()
    {
        Shake(10f, 0.2f, null);
    }

    private void Shake(float intensity, float time, Action<bool> onComplete)
    {
        if (m_CoShake != null)
        {
            StopCoroutine(m_CoShake);
            SetX(m_OriginX);
            Report(false);
        }

        m_OnComplete = onComplete;
        m_OriginX = m_Tr.localPosition.x;
        m_CoShake = CoShake(intensity, time);
        StartCoroutine(m_CoShake);
    }

    private IEnumerator CoShake(float intensity, float time)
    {
        for (float elapsed = 0f; elapsed < time; elapsed += Time.deltaTime)
        {
            // Intensity 20 and time 1 at elapsed 0.5 give power 10, so x lands within ±10 of its
            // origin.
            float power = intensity * (1f - elapsed / time);
            SetX(m_OriginX + Random.Range(-power, power));
            yield return null;
        }
        SetX(m_OriginX);
        // Cleared first, so a callback that starts another shake stops nothing and reports no
        // false.
        m_CoShake = null;
        Report(true);
    }

    private void SetX(float x)
    {
        m_Tr.localPosition = new Vector3(x, m_Tr.localPosition.y, m_Tr.localPosition.z);
    }

    private void Report(bool complete)
    {
        // Copied and cleared before calling, so a new callback set by a shake started inside
        // onComplete is kept.
        Action<bool> onComplete = m_OnComplete;
        m_OnComplete = null;
        if (onComplete != null)
            onComplete(complete);
    }
}
