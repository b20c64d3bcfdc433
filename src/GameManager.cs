/*
 * Survives scene loads and steers the in-game flow. StartGame and GoToMain subscribe OnSceneLoaded
 * and switch scenes, and once InGame loads, the handler wires up the canvas, UI manager, panel and
 * camera components. Game over, continue, retry and return-to-main then go through those cached
 * objects, with the UI manager's fade callbacks deciding when m_IsGameOver is cleared. Continuing
 * is split across two static events: BlockFalling fires right away, while Continue fires only
 * after the camera shake completes and reports back whether play resumes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 게임의 인 게임 씬의 UI를 총괄하는 클래스
/// </summary>

public class GameManager : Singleton<GameManager>
{
    public delegate void ContinueHandler(System.Action<bool> onComplete = null);
    public delegate void FallingHandler();
    /// <summary>
    /// ContinueGame raises both events directly, so each needs a subscriber before a continue
    /// starts. A Continue handler calls its argument with true to resume play.
    /// </summary>
    public static event ContinueHandler Continue;
    public static event FallingHandler BlockFalling;
    
    int m_Language = 0;         // 한국어 : 0, 영어 : 1

    InGameCanvas m_InGameCanvas;                // 인게임 캔버스
    InGameUIManager m_InGameUIManager;          // 인게임 캔버스의 UIManager
    [HideInInspector]
    public DataManager m_DataManager;           // 데이터 관리
    [HideInInspector]
    public CloudManager m_CloudManager;         // 구글 드라이브 연결 관리

    InGamePanel m_InGamePanel;

    CameraShake m_CameraShake;                  // 카메라 흔들흠
    CameraZoom m_CameraZoom;                    // 카메라 줌
    
    [HideInInspector]
    public bool m_IsGameOver = false;               // 인게임 오버
    [HideInInspector]
    public bool m_First = true;                     // 첫 게임인가?

    System.Action m_RetryCallback;              // 재시작 콜백 액션

    // 시스템 언어를 판단해서 한국어클라이언트 0, 영어클라이언트 1을 반환하는 프로퍼티
    public int Language
    {
        get
        {
            // Recomputed on every read: Korean gives 0, and any other system language, such as
            // Japanese, gives 1.
            if (Application.systemLanguage == SystemLanguage.Korean)
                m_Language = 0;
            else
                m_Language = 1;

            return m_Language;
        }
    }

    // 게임 시작하면서 Awake에서 초기화
    protected override void Awake()
    {
        base.Awake();
        m_DataManager = new DataManager();
        m_CloudManager = GetComponent<CloudManager>();

        DontDestroyOnLoad(gameObject);

        m_DataManager.DataAllLoad();
    }

    // 씬이 로드 되었는지 체크하는 함수
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Runs for any loaded scene, so m_IsGameOver reads true from each load until StartGame's
        // fade callback in the InGame branch clears it.
        m_First = false;
        m_IsGameOver = true;
        // 만약 로드된 씬이 인게임 씬이면
        if (scene.name.CompareTo("InGame") == 0)
        {
            // 인 게임 캔버스 체크
            if (m_InGameCanvas == null)
                m_InGameCanvas = FindObjectOfType<InGameCanvas>();

            // 인게임 캔버스의 UI매니저 체크
            if (m_InGameUIManager == null)
                m_InGameUIManager = FindObjectOfType<InGameUIManager>();

            m_InGameCanvas.StartGame();
            m_InGamePanel = InGamePanel.instance;

            m_InGameUIManager.StartGame(() => {
                m_IsGameOver = false;
                m_InGameUIManager.GetTopBarPanel().StartWarning();
            });

            m_InGamePanel.InitializationInGame();
            m_InGameUIManager.GetTopBarPanel().Initialize();
            m_InGameUIManager.GetLeftBarPanel().LanguageSettings();
            m_InGameUIManager.GetLeftBarPanel().Initialize();

            m_CameraShake = Camera.main.GetComponent<CameraShake>();
            m_CameraZoom = Camera.main.GetComponent<CameraZoom>();
        }

        if (scene.name.CompareTo("MainTitle") == 0)
        {
            SoundManager.Instance.Release();
        }

        // Unsubscribing makes each registration run once; StartGame and GoToMain register again
        // before every load.
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    ///  게임 스타트 버튼을 누르면 메인 씬에서 OnSceneLoaded 등록 후 인게임 씬으로 씬전환
    /// </summary>
    public void StartGame()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.LoadScene("InGame");
    }

    public void Pause()
    {
        // Flips the shared flag, so two calls restore the previous state.
        TimeUtility.paused = !TimeUtility.paused;
    }

    public void PlayerGameOver()
    {
        m_IsGameOver = true;

        Debug.Log("IsGameOver True");

        SoundManager.Instance.StopBGM();

        PlayerInfo.instance.WritePlayerCoin();
        Utility.Activate(m_InGameUIManager.GetTopBarPanel().m_PauseButton, false);

        BuffManager.instance.InitializeBuff();
        PlayerInfo.instance.GameOver();
    }

    public void ContinueGame()
    {
        SoundManager.Instance.PauseBGM();
        SoundManager.Instance.PlayEffect("Sound/Effect/InGame/Continue_Block_Fall");

        m_InGameUIManager.ContinueGame();
        m_CameraShake.ContinueGameShake((bool complete) => {
            if (complete)
            {
                // Passing true to this callback clears the game-over flag and restores the Playing
                // state, the last BGM, the chase coroutine, the warning and the pause button.
                // Passing false leaves the game over.
                Continue(continued => {
                    if (continued)
                    {
                        m_IsGameOver = false;
                        m_InGameUIManager.SetCurrentState(InGameUIManager.CurrentState.Playing);
                        Debug.Log("IsGameOver false");

                        SoundManager.Instance.PlayBGM(m_InGamePanel.GetLastBGM());

                        Debug.Log(m_InGamePanel.GetLastBGM().name);

                        StartCoroutine(m_InGamePanel.m_QueenFlowerMove.CoStartPlayerChase());
                        m_InGameUIManager.GetTopBarPanel().StartWarning();
                        Utility.Activate(m_InGameUIManager.GetTopBarPanel().m_PauseButton, true);
                    }
                });
            }
        });

        // Raised synchronously after the shake starts, so BlockFalling handlers run before
        // Continue, which waits for the shake to finish.
        BlockFalling();
    }

    public void RetryGame(System.Action onComplete = null)
    {
        // A null argument keeps any callback stored earlier. The stored one runs once inside the
        // UI fade, before the in-game panel and zoom are reset, and is then cleared.
        if (onComplete != null)
            m_RetryCallback = onComplete;

        m_InGameUIManager.RetryGame(() => {
            if(m_RetryCallback != null)
            {
                m_RetryCallback();
                m_RetryCallback = null;
            }

            m_InGamePanel.InitializationInGame();
            m_CameraZoom.InitializationZoom();
            if(!Utility.IsActive(m_InGameUIManager.GetTopBarPanel().m_PauseButton))
                Utility.Activate(m_InGameUIManager.GetTopBarPanel().m_PauseButton, true);
        });
    }

    public void GoToMain()
    {
        m_InGamePanel.QuitInGame();
        BuffManager.instance.QuitInGame();        
        m_InGameUIManager.GoToMain(() => {
            // Registered inside the fade callback so the handler runs for MainTitle and releases
            // SoundManager there.
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.LoadScene("MainTitle");
        });
    }
    
    public void Quit()
    {
        Application.Quit();
    }
}
