/*
 * Base class for objects moved with iTween. Awake records the starting local position that
 * GameInitialization restores, and sets the default values 60 and 720 along with a 0.2-second
 * tween time for subclasses.
 */
using UnityEngine;

public class MoveToPosition : iTweenMoveTo
{
    public Transform m_Tr;
    protected Vector3 m_GetPosition;

	protected float m_PosY;
    protected float m_MaxY;
    protected float m_Time;

    protected Vector3 m_PrevPos;
    protected Vector3 m_InitPosition;

	protected virtual void Awake()
	{
        m_Tr = GetComponent<Transform>();
        m_PosY = 60f;
        m_MaxY = 720f;
        m_Time = 0.2f;
        // Because this is captured in Awake, the position placed in the scene is the reset point.
        m_InitPosition = m_Tr.localPosition;
    }
    protected virtual void GameInitialization()
    {
        m_Tr.localPosition = m_InitPosition;
    }
    protected virtual void TapMoveObject()
    {
        m_PrevPos = m_Tr.localPosition;
        MoveTo(gameObject, m_GetPosition, m_Time);
    }
    protected Vector3 PositionAdjustment(Vector3 myPos, Vector3 getPos)
    {
        // A mismatch stops any running tween and snaps to the target value.
        if (myPos != getPos)
        {
            Stop(gameObject);
            myPos = getPos;
        }
        return myPos;
    }
    protected Vector3 PositionAdjustment(float myPosY, float getPosY)
    {
        if (myPosY != getPosY)
        {
            Stop(gameObject);
            myPosY = getPosY;
        }
        // Only y is kept; x and z come back as 0.
        return new Vector3(0f, myPosY, 0f);
    }
    /// <summary>
    /// Goes back to the position saved in TapMoveObject, then calls onComplete.
    /// </summary>
    protected virtual void MoveBackward(System.Action onComplete)
    {
        m_GetPosition = m_PrevPos;
        MoveToComplete(gameObject, m_GetPosition, m_Time, onComplete);
    }
}
