/*
 * Logs each frame whether the Button on this GameObject is active and enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableTest : MonoBehaviour
{
    private Button m_Button;

    private void Awake()
    {
        // Cached once so Update avoids a per-frame component lookup.
        m_Button = GetComponent<Button>();
    }

    private void Update()
    {
        Debug.Log("$#@!$#@!$#$#@!$#@!$@#! : " + m_Button.isActiveAndEnabled);
    }
}
