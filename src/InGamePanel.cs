/*
 * Runs one game session as a singleton. Awake caches the player's components and loads five
 * background tracks. StartGameSettings starts the player, both map controllers, the flower, the
 * object spawner and the camera follow. InitializationInGame then resets the skills and the map
 * index, raises the static map and data events, and spawns the first objects. Each valid tap
 * afterwards sets a direction, spawns the object for the next step, may place a height marker and
 * raise a map change, and raises Tap for the listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

public class InGamePanel : Singleton<InGamePanel>
{
    public delegate void InitializationHandler();

    public delegate void TapHandler();

    public delegate void InitPositionHandler(float posY);

    public delegate void SetMapHandler(int idx);

    /// <summary>
    /// Holds the last direction chosen so IndomitableWill can repeat it.
    /// </summary>
    private delegate void PrevDirection();

    private GameManager m_GameManager;
    private PlayerInfo m_PlayerInfo;

    public Player m_Player;
    public MapController m_MapMove1, m_MapMove2;
    public QueenFlowerMove m_QueenFlowerMove;
    public CreateMapObject m_CreateMapObject;

    private FollowPlayer m_FollowPlayer;
    private PlayerCollision m_PlayerCollision;
    private PlayerMove m_PlayerMove;
    private PlayerSkill m_PlayerSkill;
    private ElevatorSkill m_ElevatorSkill;
    private GetPlayerPosition m_GetPlayerPosition;

    private Touch m_DelayTouch;

    /// <summary>
    /// Vertical spacing per tap, used in every spawn and marker position.
    /// </summary>
    private const float m_MoveUnit = 60;
    private const float m_FirstShowHeight = 105f;
    private const float m_InitPositionY = 9600f;
    /// <summary>
    /// Number of objects spawned up front; it is also the lead added to the height index of each
    /// later spawn.
    /// </summary>
    private int m_CreateFirstObjectsCount = 7;
    /// <summary>
    /// Base y for later spawns, set by FirstCreateObjects to -15 + 7 * 60 = 405.
    /// </summary>
    private float m_CreateObjctsHeight;
    /// <summary>
    /// Height at which the map last advanced, so one height never advances it twice.
    /// </summary>
    private int m_PrevHeight;

    private int m_CurMapResIdx = 1;

    public int CurMapResIdx
    {
        get { return m_CurMapResIdx; }
        // Every set also switches the background track, even when the value is unchanged. An index
        // above 6 wraps to 1.
        set
        {
            if (value > 6)
                value = 1;

            // The track pool is refilled without the current track once it is empty, so each track
            // plays once per cycle and none plays twice in a row.
            if (m_BGMIndexList.Count <= 0)
            {
                m_BGMIndexList = new List<int>(m_BGMIndex);
                m_BGMIndexList.Remove(m_CurrentBGMIndex);
            }

            for (int i = 0; i < m_BGMIndexList.Count; i++)
            {

            }

            int randNum = Random.Range(0, m_BGMIndexList.Count);
            // The track, the remembered clip and the pool only change when the sound manager
            // invokes this callback; the chosen track is removed from the pool there.
            DontDestroySingleton<SoundManager>.Instance.PauseBGM(() =>
            {
                DontDestroySingleton<SoundManager>.Instance.SetBGMSource(m_BGMList[m_BGMIndexList[randNum]]);
                DontDestroySingleton<SoundManager>.Instance.ResumeBGM();
                m_LastBGM = m_BGMList[m_BGMIndexList[randNum]];
                m_CurrentBGMIndex = m_BGMIndexList[randNum];
                m_BGMIndexList.Remove(m_BGMIndexList[randNum]);
            });

            // The map index is updated at once, without waiting for the callback.
            m_CurMapResIdx = value;
        }
    }

    /// <summary>
    /// InitializationInGame raises DataInitialization and InitializationMap without a null check,
    /// so each needs a subscriber by then.
    /// </summary>
    public static event InitializationHandler DataInitialization;

    public static event SetMapHandler InitializationMap;

    public static event SetMapHandler ChangeMap;

    public static event TapHandler Tap;

    public static event InitPositionHandler InitPosition;

    public float GetInitPositionY
    {
        // Offset raised with InitPosition when the tap count hits its limit: 60 * (160 - 4) = 9360
        // at 160 taps, truncated to an int.
        get { return (int)(m_MoveUnit * (m_PlayerInfo.GetTapCount() - 4)); }
    }

    public int InitTapCount
    {
        // Tap count at which positions are shifted back and the count is reset.
        get
        {
            return 160;
        }
    }

    #region About BGM

    private int[] m_BGMIndex;
    private List<int> m_BGMIndexList;
    private List<AudioClip> m_BGMList;
    private AudioClip m_LastBGM;
    private int m_CurrentBGMIndex;

    #endregion
    
    protected override void Awake()
    {
        // Loads InGame_1 to InGame_5 into the track list; the index pool starts with all five
        // entries.
        base.Awake();
        m_GameManager = Singleton<GameManager>.instance;
        m_FollowPlayer = Camera.main.GetComponent<FollowPlayer>();
        m_PlayerMove = m_Player.GetComponent<PlayerMove>();
        m_PlayerSkill = m_Player.GetComponent<PlayerSkill>();
        m_GetPlayerPosition = m_Player.GetComponent<GetPlayerPosition>();
        m_BGMList = new List<AudioClip>();

        for (int i = 0; i < 5; i++)
        {
            AudioClip bgm = Resources.Load("Sound/BGM/InGame/InGame_" + (i + 1)) as AudioClip;
            m_BGMList.Add(bgm);
        }
        m_BGMIndex = new[] { 0, 1, 2, 3, 4 };
        m_BGMIndexList = new List<int>(m_BGMIndex);
    }

    private void Update()
    {
        // Touch input is read only while the player is not shaking, the game is not over and no
        // crash is pending. This needs StartGameSettings to have set the collision and player info
        // first.
        if (!(m_PlayerCollision.m_IsShake || m_GameManager.m_IsGameOver || m_PlayerMove.m_IsCrash != null))
            GetInputTouch();
    }

    /// <summary>
    /// Must run before InitializationInGame, which uses the elevator skill found here.
    /// </summary>
    public void StartGameSettings()
    {
        m_PlayerInfo = Singleton<PlayerInfo>.instance;

        m_Player.StartInGame();
        m_ElevatorSkill = m_Player.m_ElevatorTr.GetComponentInChildren<ElevatorSkill>();
        m_PlayerCollision = FindObjectOfType<PlayerCollision>();
        m_MapMove1.StartInGame();
        m_MapMove2.StartInGame();
        m_QueenFlowerMove.StartInGame(m_Player.m_PlayerCharMove);
        m_CreateMapObject.StartInGame();

        m_FollowPlayer.StartInGame();
    }

    public void QuitInGame()
    {
        m_Player.QuitInGame();
        m_MapMove1.QuitInGame();
        m_MapMove2.QuitInGame();
        m_QueenFlowerMove.QuitInGame();
        m_CreateMapObject.QuitInGame();

        m_FollowPlayer.QuitInGame();
    }

    public void InitializationInGame()
    {
        // Setting the map index to 1 here also picks the first track. FirstCreateObjects must come
        // after the events, because its ShowHeight raises ChangeMap.
        m_PlayerSkill.SkillSettings();
        m_ElevatorSkill.SkillSettings();
        m_PrevHeight = 0;
        CurMapResIdx = 1;

        InitializationMap(CurMapResIdx);
        DataInitialization();
        FirstCreateObjects();
    }

    [Header("밑의 정수까지 올라감 ( 이 정수는 0 부터 시작임 )")] public int m_TestDistance = 0;

    /// <summary>
    /// 이니셜라이제이션 이후에 해줘야함.
    /// </summary>
    private void GameTest()
    {
        StartCoroutine(CoTestGame());
    }

    /// <summary>
    /// Each frame spawns the next object and raises Tap until the height reaches m_TestDistance,
    /// choosing no direction and placing no markers.
    /// </summary>
    private IEnumerator CoTestGame()
    {
        while (m_PlayerInfo.GetHeight() < m_TestDistance)
        {
            m_CreateMapObject.Create(m_CreateObjctsHeight + m_PlayerInfo.GetTapCount() * m_MoveUnit, m_PlayerInfo.GetHeight() + m_CreateFirstObjectsCount);
            Tap();
            yield return null;
        }
        Debug.Log(m_PlayerInfo.GetHeight());
    }

    private void FirstCreateObjects()
    {
        int idx;
        // Places seven objects at y = -15, 45, and so on up to 345, with height indices 0 to 6.
        for (idx = 0; idx < m_CreateFirstObjectsCount; ++idx)
        {
            m_CreateMapObject.Create(-15f + idx * m_MoveUnit, idx);
        }
        m_CreateObjctsHeight = -15 + idx * m_MoveUnit;

        // The first marker goes at y 105.
        ShowHeight(m_FirstShowHeight);
    }

    public AudioClip GetLastBGM()
    {
        return m_LastBGM;
    }

    private PrevDirection m_PrevDirection;

    #region Input Check

    /// <summary>
    /// Only a touch that is starting counts. A pending crash ends the whole scan.
    /// </summary>
    public void GetInputTouch()
    {
        for (int i = 0; i < Input.touches.Length; i++)
        {
            Touch touch = Input.GetTouch(i);
            Ray ray = Camera.main.ScreenPointToRay(touch.position);
            if (touch.phase == TouchPhase.Began)
            {
                if (m_PlayerMove.m_IsCrash != null)
                    return;
                // A touch on the UI is not a tap; returning here drops every other touch this
                // frame.
                if (EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                    return;
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    // The tap count is read after this reset, so the spawn below uses the reset
                    // count.
                    if (m_PlayerInfo.GetTapCount() >= InitTapCount)
                    {
                        InitPosition(GetInitPositionY);
                        m_PlayerInfo.InitTapCount();
                    }

                    // A hit on any other collider still spawns and raises Tap without changing
                    // direction or m_PrevDirection.
                    if (hit.collider.name.CompareTo("LeftCollider") == 0)
                    {
                        m_GetPlayerPosition.DirectionLeft();
                        m_PrevDirection = () =>
                        {
                            m_GetPlayerPosition.DirectionLeft();
                        };
                    }
                    if (hit.collider.name.CompareTo("RightCollider") == 0)
                    {
                        m_GetPlayerPosition.DirectionRight();
                        m_PrevDirection = () =>
                        {
                            m_GetPlayerPosition.DirectionRight();
                        };
                    }
                    // Spawns the object seven steps above the current height, at y = 405 +
                    // tapCount * 60.
                    m_CreateMapObject.Create(m_CreateObjctsHeight + m_PlayerInfo.GetTapCount() * m_MoveUnit, m_PlayerInfo.GetHeight() + m_CreateFirstObjectsCount);

                    // Height markers are placed only while the player's local y is above -35.
                    if (m_Player.transform.localPosition.y > -35)
                    {
                        ShowHeight(m_FirstShowHeight + m_PlayerInfo.GetTapCount() * m_MoveUnit);
                    }

                    Tap();
                }
            }
        }
    }

    /// <summary>
    /// Keyboard copy of the tap path for the arrow keys; it skips the UI check and the raycast.
    /// </summary>
    private void GetInputKey()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (m_PlayerInfo.GetTapCount() >= InitTapCount)
            {
                InitPosition(GetInitPositionY);
                m_PlayerInfo.InitTapCount();
            }

            m_GetPlayerPosition.DirectionLeft();
            m_PrevDirection = () =>
            {
                m_GetPlayerPosition.DirectionLeft();
            };

            m_CreateMapObject.Create(m_CreateObjctsHeight + m_PlayerInfo.GetTapCount() * m_MoveUnit, m_PlayerInfo.GetHeight() + m_CreateFirstObjectsCount);

            if (m_Player.transform.localPosition.y > -35)
            {
                ShowHeight(m_FirstShowHeight + m_PlayerInfo.GetTapCount() * m_MoveUnit);
            }

            Tap();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (m_PlayerInfo.GetTapCount() >= InitTapCount)
            {
                InitPosition(GetInitPositionY);
                m_PlayerInfo.InitTapCount();
            }

            m_GetPlayerPosition.DirectionRight();
            m_PrevDirection = () =>
            {
                m_GetPlayerPosition.DirectionRight();
            };

            m_CreateMapObject.Create(m_CreateObjctsHeight + m_PlayerInfo.GetTapCount() * m_MoveUnit, m_PlayerInfo.GetHeight() + m_CreateFirstObjectsCount);

            if (m_Player.transform.localPosition.y > -35)
            {
                ShowHeight(m_FirstShowHeight + m_PlayerInfo.GetTapCount() * m_MoveUnit);
            }
            Tap();
        }
    }

    /// <summary>
    /// Mouse copy of the tap path; it checks the UI for the pointer rather than a finger id.
    /// </summary>
    private void GetInputMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (EventSystem.current.IsPointerOverGameObject())
                return;

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (m_PlayerInfo.GetTapCount() >= InitTapCount)
                {
                    InitPosition(GetInitPositionY);
                    m_PlayerInfo.InitTapCount();
                }
                if (hit.collider.name.CompareTo("LeftCollider") == 0)
                {
                    m_GetPlayerPosition.DirectionLeft();
                    m_PrevDirection = () =>
                    {
                        m_GetPlayerPosition.DirectionLeft();
                    };
                }
                if (hit.collider.name.CompareTo("RightCollider") == 0)
                {
                    m_GetPlayerPosition.DirectionRight();
                    m_PrevDirection = () =>
                    {
                        m_GetPlayerPosition.DirectionRight();
                    };
                }
                m_CreateMapObject.Create(m_CreateObjctsHeight + m_PlayerInfo.GetTapCount() * m_MoveUnit, m_PlayerInfo.GetHeight() + m_CreateFirstObjectsCount);

                if (m_Player.transform.localPosition.y > -35)
                {
                    ShowHeight(m_FirstShowHeight + m_PlayerInfo.GetTapCount() * m_MoveUnit);
                }
                Tap();
            }
        }
    }
    #endregion

    public void IndomitableWill()
    {
        // Repeats the last direction and raises Tap without spawning or placing a marker. It needs
        // at least one directional input first, or the null delegate throws.
        m_PrevDirection();
        Tap();
    }

    private void ShowHeight(float posY)
    {
        int height = m_PlayerInfo.GetHeight();
        if (height != 0) { }
        // Every fifth height, including 0, gets a marker labelled five higher; at height 10 the
        // label reads 15.
        if (height % 5 == 0)
        {
            m_CreateMapObject.CreateShowHeight(posY, height + 5);
        }
        // At heights 95, 195 and so on, the map advances once; the stored height blocks a second
        // advance at the same height, and index 6 wraps to 1.
        if ((height + 5) % 100 == 0 && m_PrevHeight != height)
        {
            CurMapResIdx++;
            m_PrevHeight = height;
        }
        // ChangeMap is raised on every call, even when the index is unchanged.
        ChangeMap(CurMapResIdx);
    }
}
