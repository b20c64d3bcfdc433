/*
 * Base class for map pickups. Awake caches the player, its collision and skill components, the UI
 * manager and the object creator, so a Player and a CreateMapObject must exist in the scene.
 * Subclasses use the shared helpers to deactivate themselves, to check whether they have left the
 * bottom of the view, to tween to a UI target with callbacks, or to be pulled toward the player
 * during the absorption skill.
 */
using UnityEngine;
using System.Collections;

public class MapObjects : MonoBehaviour
{
    public Transform m_Tr;
    protected Player m_Player;
    protected Transform m_PlayerTr;

    protected InGameUIManager m_InGameUIManager;
    protected Transform m_InGameUITr;

    protected PlayerCollision m_PlayerCollision;
    protected CreateMapObject m_CreateMapObject;

    protected Transform m_ElevatorTr;

    protected PlayerSkill m_PlayerSkill;

    protected Vector2 m_ViewPoint;
    protected Vector2 m_BarPos;

    [HideInInspector]
    public bool m_IsAbsorption;
    protected int m_MyIndex;

    protected virtual void Awake()
    {
        m_Tr = transform;
        m_Player = FindObjectOfType<Player>();
        m_PlayerTr = m_Player.transform;

        m_InGameUIManager = Singleton<InGameUIManager>.instance;
        m_InGameUITr = m_InGameUIManager.transform;

        m_PlayerCollision = m_Player.m_PlayerCharacter.GetComponent<PlayerCollision>();
        m_CreateMapObject = FindObjectOfType<CreateMapObject>();

        m_PlayerSkill = m_Player.GetComponent<PlayerSkill>();

        m_BarPos = Vector2.zero;
    }

    protected virtual void GameInitialization()
    {
        Utility.Activate(gameObject, false);
        // The elevator transform is cached here, on each data reset, rather than in Awake.
        m_ElevatorTr = m_Player.m_ElevatorTr;
    }
    public virtual void ObjectCollision()
    {
        m_IsAbsorption = false;
    }
    protected virtual void ObjectInActive()
    {
        StopAllCoroutines();
        m_Tr.localRotation = Quaternion.identity;
        Utility.Activate(gameObject, false);
    }
    protected bool InActiveCheck()
    {
        m_ViewPoint = Camera.main.WorldToViewportPoint(m_Tr.position);
        // A viewport y below 0 means the object is beneath the bottom edge of the main camera's
        // view.
        if (m_ViewPoint.y < 0f)
        {
            ObjectInActive();
            return true;
        }
        return false;
    }
    protected void GetItem(GameObject obj, Vector3 targetPos, System.Action onComplete = null, System.Action onUpdate = null)
    {
        // iTween calls MoveComplete and MoveUpdate on this object by name, passing the given
        // actions as their argument.
        iTween.MoveTo(obj, iTween.Hash("position", targetPos, "time", 0.5f, "islocal", false,
                                   "oncomplete", "MoveComplete", "oncompletetarget", gameObject, "oncompleteparams", onComplete,
                                   "onupdate", "MoveUpdate", "onupdatetarget", gameObject, "onupdateparams", onUpdate));
    }

    protected IEnumerator CoAbsorptionSkill(System.Action onComplete = null)
    {
        m_IsAbsorption = true;
        while (true)
        {
            yield return null;
            Vector3 targetPos = new Vector3(m_Player.m_ElevatorTr.localPosition.x, m_PlayerTr.localPosition.y);
            Vector2 relativePos = targetPos - m_Tr.localPosition;
            // Each frame covers twice the remaining gap per second, so the object slows as it
            // nears; at 60 fps, a gap of 300 units gives a 10-unit first step.
            m_Tr.Translate(relativePos * 2f * Time.deltaTime);

            float dis = Vector2.Distance(targetPos, m_Tr.localPosition);
            // The pull ends once the object is within 20 units, and then onComplete runs.
            if (dis < 20f)
            {
                onComplete();
                break;
            }
        }
    }

    protected void MoveComplete(System.Action onComplete)
    {
        onComplete();
    }
    protected void MoveUpdate(System.Action onUpdate)
    {
        onUpdate();
    }
}
