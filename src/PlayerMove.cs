/*
 * Moves the player one step per tap through a tween from the MoveToPosition base class. On each
 * tap it picks the next target from GetPlayerPosition and asks the map which block, coin, egg,
 * diamond or random box sits at that target. The tween's per-frame callback then sets off a block
 * collision or item pickups once the elevator is close enough. The PlayerInfo stats are updated at
 * tap time. A backward move, started through a PlayerCollision event, tweens back to the position
 * saved at the last tap and undoes the height, tap count and combo.
 */
using UnityEngine;

public class PlayerMove : MoveToPosition
{
    private InGameUIManager m_InGameUIManager;
    private InGamePanel m_InGamePanel;
    private GetPlayerPosition m_GetPlayerPosition;
    private PlayerCollision m_PlayerCollision;
    private PlayerInfo m_PlayerInfo;

    /// <summary>
    /// Duration of the tween that moves the player back after a collision.
    /// </summary>
    public float m_BackwardTime;

    public Transform m_ElevatorTr;
    public Transform m_CharacterTr;
    private Animator m_ElevatorAnim;
    private Animator m_CharacterAnim;

    [HideInInspector]
    public bool m_IsFirst;
    [HideInInspector]
    public Animator m_MoveAnim;
    /// <summary>
    /// Direction of the last tap; MoveBackward uses it to build its "Back_" trigger.
    /// </summary>
    private string m_Direction;

    public GameObject m_IsCrash;
    public float m_Test;

    protected override void Awake()
    {
        base.Awake();
        m_InGameUIManager = Singleton<InGameUIManager>.instance;
        m_InGamePanel = Singleton<InGamePanel>.instance;
        m_GetPlayerPosition = GetComponent<GetPlayerPosition>();
        m_MoveAnim = GetComponent<Animator>();
    }
    void Start()
    {
        m_PlayerInfo = Singleton<PlayerInfo>.instance;
        m_ElevatorAnim = GetComponentInChildren<ElevatorSkill>().GetComponent<Animator>();
        m_CharacterAnim = GetComponentInChildren<PlayerCharMove>().GetComponent<Animator>();
        m_PlayerCollision = FindObjectOfType<PlayerCollision>();
    }
    private void OnEnable()
    {
        // Re-enabling the object makes the next tap count as the first one again.
        m_IsFirst = true;
    }

    public void StartInGame()
    {
        // These are static events, so QuitInGame must remove every handler added here.
        InGamePanel.DataInitialization += GameInitialization;
        InGamePanel.Tap += TapMoveObject;
        InGamePanel.InitPosition += InitPosition;
        PlayerCollision.Backward += MoveBackward;

    }
    public void QuitInGame()
    {
        InGamePanel.DataInitialization -= GameInitialization;
        InGamePanel.Tap -= TapMoveObject;
        InGamePanel.InitPosition -= InitPosition;
        PlayerCollision.Backward -= MoveBackward;
    }

    protected override void GameInitialization()
    {
        base.GameInitialization();
        // Uses the start position as the current target, so the first tap computes its target from
        // here.
        m_GetPosition = m_Tr.localPosition;
        m_CharacterTr.localPosition = Vector2.zero;
        m_CharacterTr.eulerAngles = new Vector3(0, 0, 0);
        m_IsFirst = true;
        m_IsCrash = null;

        m_MoveAnim.SetTrigger("Init");
        Utility.Activate(m_MoveAnim, true);
    }

    /// <summary>
    /// Player의 위치 초기화
    /// </summary>
    private void InitPosition(float initPosY)
    {
        Stop(this.gameObject);
        // Applies PositionAdjustment first, then moves the player down by initPosY. The target's y
        // is copied so the next tap does not jump.
        m_Tr.localPosition = PositionAdjustment(m_Tr.localPosition.y, m_GetPosition.y);
        m_Tr.localPosition = new Vector2(0, m_Tr.localPosition.y - initPosY);
        m_GetPosition = new Vector2(m_GetPosition.x, m_Tr.localPosition.y);
    }

    protected override void TapMoveObject()
    {
        // Only the first tap starts the chase coroutine and hides the tap guide.
        if(m_IsFirst)
        {
            StartCoroutine(m_InGamePanel.m_QueenFlowerMove.CoStartPlayerChase());
            m_InGameUIManager.GetBottonBarPanel().HideTapGuide();
        }
        m_IsFirst = false;
        m_Tr.localPosition = PositionAdjustment(m_Tr.localPosition.y, m_GetPosition.y);
        // The target takes x from GetPlayerPosition and y as the current y plus m_PosY, rounded to
        // a whole number. For example, y = 3.4 with m_PosY = 1 gives a target y of 4.
        m_GetPosition = new Vector3(m_GetPlayerPosition.GetPositionX(), Mathf.Round(m_Tr.localPosition.y + m_PosY), 0);

        // Every map lookup happens once, at tap time, for the target position.
        m_IsCrash = m_InGamePanel.m_CreateMapObject.GetMatchBlockPosition(m_GetPosition);
        Coin isGetCoin = m_InGamePanel.m_CreateMapObject.GetMatchCoinPosition(m_GetPosition);
        Egg isGetEgg = m_InGamePanel.m_CreateMapObject.GetMatchEggPosition(m_GetPosition);
        Dia isGetDia = m_InGamePanel.m_CreateMapObject.GetMatchDiaPosition(m_GetPosition);
        RandomBox isGetRandomBox = m_InGamePanel.m_CreateMapObject.GetMatchRandomBoxPosition(m_GetPosition);
        // Saved as the place MoveBackward returns to.
        m_PrevPos = new Vector2(0, m_Tr.localPosition.y);

        SoundManager.Instance.PlayEffect("Sound/Effect/InGame/Move");

        // 이동 시작
        if (m_ElevatorAnim != null) {
            m_ElevatorAnim.SetTrigger("Move");
        }
        m_CharacterAnim.SetTrigger("Move");
        m_Direction = m_GetPlayerPosition.GetDirection();
        // An "Up" or null direction fires no direction trigger.
        if (m_Direction != null && m_Direction.CompareTo("Up") != 0)
        {
            m_MoveAnim.SetTrigger(m_Direction);
        }

        if (m_IsCrash != null)
        {
            // During the tween, once the elevator is within 60 units of the target, the move stops
            // and the block collision fires. m_IsCrash is then cleared so the collision fires only
            // once.
            MoveToCompleteAndUpdate(this.gameObject, m_GetPosition.y, m_Time, () => {
                m_CharacterTr.localPosition = Vector2.zero;
                m_CharacterTr.eulerAngles = new Vector3(0, m_CharacterTr.eulerAngles.y, 0);
            },
            () => {
                // The distance pairs the elevator's x with the player's y.
                float isCrashDistance = Vector3.Distance(new Vector2(m_ElevatorTr.localPosition.x, m_Tr.localPosition.y), m_GetPosition);
                if (isCrashDistance < 60)
                {
                    Stop(this.gameObject);
                    m_PlayerCollision.BlockCollision(m_IsCrash);
                    m_IsCrash = null;
                }
            }, true);
        }
        else
        {
            MoveToCompleteAndUpdate(this.gameObject, m_GetPosition.y, m_Time, () => {
                m_CharacterTr.localPosition = Vector2.zero;
                m_CharacterTr.eulerAngles = new Vector3(0, m_CharacterTr.eulerAngles.y, 0);
            },
            () => 
            {
                // Each item within 80 units is collected, and its local is set to null so later
                // frames of the same move cannot collect it again.
                if (isGetCoin != null)
                {
                    float isGetDistance = Vector3.Distance(new Vector2(m_ElevatorTr.localPosition.x, m_Tr.localPosition.y), isGetCoin.transform.localPosition);
                    if (isGetDistance < 80)
                    {
                        m_PlayerCollision.GetCoin(isGetCoin);
                        isGetCoin = null;
                    }
                }
                if(isGetEgg != null)
                {
                    float isGetDistance = Vector3.Distance(new Vector2(m_ElevatorTr.localPosition.x, m_Tr.localPosition.y), isGetEgg.transform.localPosition);
                    if (isGetDistance < 80)
                    {
                        m_PlayerCollision.GetEgg(isGetEgg);
                        isGetEgg = null;
                    }
                }
                if(isGetDia != null)
                {
                    float isGetDistance = Vector3.Distance(new Vector2(m_ElevatorTr.localPosition.x, m_Tr.localPosition.y), isGetDia.transform.localPosition);
                    if (isGetDistance < 80)
                    {
                        m_PlayerCollision.GetDia(isGetDia);
                        isGetDia = null;
                    }
                }
                if(isGetRandomBox != null)
                {
                    float isGetDistance = Vector3.Distance(new Vector2(m_ElevatorTr.localPosition.x, m_Tr.localPosition.y), isGetRandomBox.transform.localPosition);
                    if(isGetDistance < 80)
                    {
                        m_PlayerCollision.GetRandomBox(isGetRandomBox);
                        isGetRandomBox = null;
                    }
                }
            }, true);
        }
        // The character's facing is set right after the tween starts.
        m_CharacterTr.eulerAngles = new Vector3(0, m_GetPlayerPosition.GetRotationY(), 0);
        // The stats change at the tap, not at the end of the move. AddCombo must come before
        // AddScore so the score uses the new combo.
        m_PlayerInfo.AddCombo();
        m_PlayerInfo.AddScore();
        m_PlayerInfo.AddHeight();
        m_PlayerInfo.AddTapCount();
    }

    protected override void MoveBackward(System.Action onComplete)
    {
        Stop(this.gameObject);
        // Returns to the position saved at the last tap.
        m_GetPosition = m_PrevPos;
        MoveToComplete(this.gameObject, m_GetPosition.y, m_BackwardTime, onComplete, true);
        if(m_Direction.CompareTo("Up") != 0)
            m_MoveAnim.SetTrigger("Back_" + m_Direction);
        // Reverts the lane tracked by GetPlayerPosition as well.
        m_GetPlayerPosition.m_CurrentPosition = m_GetPlayerPosition.m_PrevPosition;
        m_PlayerInfo.SubHeight();
        m_PlayerInfo.SubTapCount();
        // Sets the combo to 0.
        m_PlayerInfo.IndomitableWill();
    }
}
