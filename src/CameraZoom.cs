using UnityEngine;

/// <summary>
/// Keeps the main camera's starting zoom so that a retry puts it back.
/// </summary>
public class CameraZoom : MonoBehaviour
{
    private Camera m_Camera;
    private float m_InitSize;

    void Awake()
    {
        m_Camera = GetComponent<Camera>();
        m_InitSize = m_Camera.orthographicSize;
    }

    public void InitializationZoom()
    {
        m_Camera.orthographicSize = m_InitSize;
    }
}
