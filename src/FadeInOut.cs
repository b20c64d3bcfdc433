using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A black cover over the in-game UI that fades in or out a step each frame, run as a coroutine on
/// the MonoBehaviour of the Transform it is made with. It starts covering the screen.
/// </summary>
public class FadeInOut
{
    private const int m_FadeFrames = 20;

    private MonoBehaviour m_Runner;
    private GameObject m_FadeObj;
    private Image m_FadeImage;

    public FadeInOut(Transform parent)
    {
        m_Runner = parent.GetComponent<MonoBehaviour>();
        m_FadeObj = new GameObject("FadeInOut");
        m_FadeImage = m_FadeObj.AddComponent<Image>();
        m_FadeImage.color = new Color(0f, 0f, 0f, 1f);

        RectTransform rect = m_FadeImage.rectTransform;
        rect.SetParent(parent);
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.localPosition = Vector3.zero;
        rect.sizeDelta = Vector2.zero;
    }

    /// <summary>
    /// Covers the screen, then calls back.
    /// </summary>
    public void FadeIn(Action onComplete)
    {
        m_Runner.StartCoroutine(CoFade(0f, 1f, onComplete));
    }

    /// <summary>
    /// Clears the screen, then calls back.
    /// </summary>
    public void FadeOut(Action onComplete)
    {
        m_Runner.StartCoroutine(CoFade(1f, 0f, onComplete));
    }

    public void InActive()
    {
        Utility.Activate(m_FadeObj, false);
    }

    private IEnumerator CoFade(float from, float to, Action onComplete)
    {
        Utility.Activate(m_FadeObj, true);
        m_FadeObj.transform.SetAsLastSibling();

        for (int i = 1; i <= m_FadeFrames; i++)
        {
            m_FadeImage.color = new Color(0f, 0f, 0f, from + (to - from) * i / m_FadeFrames);
            yield return null;
        }

        if (onComplete != null)
            onComplete();
    }
}
