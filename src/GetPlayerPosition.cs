/*
 * Tracks which of three lanes the player is in. Each left or right input becomes a target x, a
 * named transition string and a y rotation, which other code reads through the getters after a
 * Direction call. A move past an edge lane keeps the lane and reports "Up" instead of a sideways
 * transition.
 */
using UnityEngine;

public class GetPlayerPosition : MonoBehaviour
{
    private float m_PosX;
    private float m_PosY;
    private float m_RotY;
    private string m_Direction;
    public enum currentPosition
    {
        Left,
        Mid,
        Right
    }; //현재 위치
    [HideInInspector]
    public currentPosition m_CurrentPosition;  
    [HideInInspector]
    public currentPosition m_PrevPosition;     //이전위치

    public void GameInitialization()
    {
        m_CurrentPosition = currentPosition.Mid;
    }

    public void DirectionLeft()
    {
        // Saved before the switch changes m_CurrentPosition, so after a move m_PrevPosition holds
        // the lane the move started from.
        m_PrevPosition = m_CurrentPosition;

        switch (m_CurrentPosition)
        {
            case currentPosition.Left:
                // Already at the left edge, so x stays at the left lane's -60 and the lane does
                // not change.
                m_PosX = -60f;
                m_Direction = "Up";
                m_CurrentPosition = currentPosition.Left;
                break;
            case currentPosition.Mid:
                m_PosX = -60f;
                m_Direction = "MidLeft";
                m_CurrentPosition = currentPosition.Left;
                break;
            case currentPosition.Right:
                m_PosX = 0;
                m_Direction = "RightMid";
                m_CurrentPosition = currentPosition.Mid;
                break;
        }

        // Set on every left move, including the edge case; DirectionRight uses 0 instead.
        m_RotY = 180;
    }

    public void DirectionRight()
    {
        m_PrevPosition = m_CurrentPosition;

        switch (m_CurrentPosition)
        {
            case currentPosition.Left:
                m_PosX = 0f;
                m_Direction = "LeftMid";
                m_CurrentPosition = currentPosition.Mid;
                break;
            case currentPosition.Mid:
                m_PosX = 60f;
                m_Direction = "MidRight";
                m_CurrentPosition = currentPosition.Right;
                break;
            case currentPosition.Right:
                m_PosX = 60f;
                m_Direction = "Up";
                m_CurrentPosition = currentPosition.Right;
                break;
        }

        m_RotY = 0;
    }

    public float GetPositionX()
    {
        return m_PosX;
    }

    public string GetDirection()
    {
        return m_Direction;
    }

    public float GetPositionY()
    {
        // Low positions are shifted up by 60: a local y of -20 reads as 40, while -10 is returned
        // unchanged.
        if (transform.localPosition.y < -15f)
        {
            return transform.localPosition.y + 60f;
        }
        else
        {
            return transform.localPosition.y;
        }
    }

    public float GetRotationY()
    {
        return m_RotY;
    }
}
