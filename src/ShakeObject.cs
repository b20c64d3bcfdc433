using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Shakes a transform around its place; the enumerators run on the caller's StartCoroutine.
/// </summary>
public class ShakeObject
{
    public float m_intensity;

    /// <summary>
    /// Shakes by m_intensity, which may change meanwhile, until the coroutine is stopped.
    /// </summary>
    public IEnumerator CoShake(RectTransform rect)
    {
        Vector3 origin = rect.localPosition;
        while (true)
        {
            rect.localPosition = origin + RandomOffset(m_intensity);
            yield return null;
        }
    }

    public IEnumerator CoShake(Transform tr, float intensity, float dec, float time)
    {
        return CoShake(tr, tr.localPosition, intensity, dec, time, null);
    }

    /// <summary>
    /// Shakes for time seconds while the strength falls from intensity to nothing over dec seconds,
    /// then puts tr back at origin and calls back.
    /// </summary>
    public IEnumerator CoShake(Transform tr, Vector3 origin, float intensity, float dec, float time, Action<bool> onComplete)
    {
        for (float elapsed = 0f; elapsed < time; elapsed += Time.deltaTime)
        {
            tr.localPosition = origin + RandomOffset(intensity * Mathf.Clamp01(1f - elapsed / dec));
            yield return null;
        }
        tr.localPosition = origin;

        if (onComplete != null)
            onComplete(true);
    }

    private Vector3 RandomOffset(float power)
    {
        return new Vector3(Random.Range(-power, power), Random.Range(-power, power), 0f);
    }
}
