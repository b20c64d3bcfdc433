using UnityEngine;

/// <summary>
/// Keeps the main camera at the height over the player that it had at the start of the run.
/// </summary>
public class FollowPlayer : MonoBehaviour
{
    private Transform m_Tr;
    private Transform m_PlayerTr;
    private Vector3 m_InitPosition;
    private float m_OffsetY;

    void Awake()
    {
        m_Tr = transform;
        m_InitPosition = m_Tr.localPosition;
    }

    public void StartInGame()
    {
        InGamePanel.DataInitialization += GameInitialization;
        InGamePanel.InitPosition += InitPosition;

        m_PlayerTr = Singleton<InGamePanel>.instance.m_Player.transform;
    }

    public void QuitInGame()
    {
        InGamePanel.DataInitialization -= GameInitialization;
        InGamePanel.InitPosition -= InitPosition;

        m_PlayerTr = null;
    }

    /// <summary>
    /// Runs after the player's own reset, so the offset is taken from its start position.
    /// </summary>
    private void GameInitialization()
    {
        m_Tr.localPosition = m_InitPosition;
        m_OffsetY = m_Tr.position.y - m_PlayerTr.position.y;
    }

    /// <summary>
    /// The world has been shifted down; the camera follows at once, before the tap's screen checks.
    /// </summary>
    private void InitPosition(float initPosY)
    {
        Follow();
    }

    void LateUpdate()
    {
        if (m_PlayerTr != null)
            Follow();
    }

    private void Follow()
    {
        m_Tr.position = new Vector3(m_Tr.position.x, m_PlayerTr.position.y + m_OffsetY, m_Tr.position.z);
    }
}
