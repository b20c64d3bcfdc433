using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rolls a text that is longer than its window through that window, like a ticker, until stopped.
/// </summary>
public class TextRolling
{
    const string m_Gap = "   ";

    // Every start and stop raises this, so only the latest roll keeps running.
    int m_RollCount;

    /// <summary>
    /// rolling.x: characters per second; rolling.y: seconds the start is held before each pass;
    /// rolling.z and rolling.w: the window in characters for Korean and for the other languages.
    /// </summary>
    public IEnumerator CoTextRolling(Text uiText, string text, Quaternion rolling)
    {
        int rollCount = ++m_RollCount;
        int window = (int)(Singleton<GameManager>.instance.Language == 0 ? rolling.z : rolling.w);

        uiText.text = text;
        if (text.Length <= window)
        {
            yield break;
        }

        string loopText = text + m_Gap + text;
        float position = 0f;
        float holdTime = rolling.y;

        while (rollCount == m_RollCount)
        {
            uiText.text = loopText.Substring((int)position, window);
            yield return null;

            if (holdTime > 0f)
            {
                holdTime -= Time.deltaTime;
                continue;
            }

            position += rolling.x * Time.deltaTime;
            if (position >= text.Length + m_Gap.Length)
            {
                position = 0f;
                holdTime = rolling.y;
            }
        }
    }

    public void StopRolling()
    {
        m_RollCount++;
    }
}
