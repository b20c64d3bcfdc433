/*
 * Map scroller. It restores its start position on data reset, shifts down with the panel's
 * position reset, and on each tap moves itself up by 1800 units once it falls more than a screen
 * height below the screen. It also starts and stops its child ChangeBackground components along
 * with the game.
 */
using UnityEngine;

public class MapController : MoveToPosition
{
    private ChangeBackground[] m_ChangeBackgrouns;

    protected override void Awake()
    {
        base.Awake();
        m_ChangeBackgrouns = GetComponentsInChildren<ChangeBackground>();
    }

    public void StartInGame()
    {
        InGamePanel.DataInitialization += GameInitialization;
        InGamePanel.Tap += UpdatePosition;
        InGamePanel.InitPosition += InitPosition;

        for (int index = 0; index < m_ChangeBackgrouns.Length; index++)
            m_ChangeBackgrouns[index].StartInGame();
    }
    public void QuitInGame()
    {
        InGamePanel.DataInitialization -= GameInitialization;
        InGamePanel.Tap -= UpdatePosition;
        InGamePanel.InitPosition -= InitPosition;

        for (int index = 0; index < m_ChangeBackgrouns.Length; index++)
            m_ChangeBackgrouns[index].QuitInGame();
    }

    protected override void GameInitialization()
    {
        base.GameInitialization();
    }
    private void InitPosition(float initPosY)
    {
        m_Tr.localPosition = new Vector2(0f, m_Tr.localPosition.y - initPosY);
        // The tween target's y is kept in step with the shifted position so that a later move does
        // not pull the map back.
        m_GetPosition = new Vector2(m_GetPosition.x, m_Tr.localPosition.y);
    }

    private void UpdatePosition()
    {
        Vector2 screenPoint = Camera.main.WorldToScreenPoint(m_Tr.position);
        if (screenPoint.y < -Camera.main.pixelHeight)
        {
            m_Tr.localPosition = new Vector2(m_Tr.localPosition.x, m_Tr.localPosition.y + 1800f);
        }
    }
}
