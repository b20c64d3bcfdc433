using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 인게임 씬의 UI들을 총괄 관리하는 클래스
/// </summary>

public class InGameUIManager : Singleton<InGameUIManager>
{
    /// <summary>
    /// Normal is the default value until the start fade sets Playing.
    /// </summary>
    public enum CurrentState { Normal, Playing, Pause, Result, Continue }

    CurrentState m_CurrentState;            // 인게임 씬의 상태를 나타내는 변수
    Transform m_Tr;                         // 캐싱을 위한 Transform 변수

    PauseMenuPanel m_PauseMenuPanel;        // 일시정지 UI
    ResultPanel m_ResultPanel;              // 결과 UI
    ContinuePanel m_ContinuePanel;          // 이어하기 UI
    InGameTopBarPanel m_InGameTopBarPanel;  // 상단바 UI
    LeftBarPanel m_LeftBarPanel;            // 좌측바 UI
    BottomBarPanel m_BottomBarPanel;        // 하단바 UI    

    FadeInOut m_FadeInOut;                  // 페이드 인, 아웃

    System.Action m_StartCompleteCallback;   // 게임 시작 종료 시 실행되는 콜백 함수
    System.Action m_RetryCompleteCallback;   // 게임 재시작 종료 시 실행되는 콜백 함수
    System.Action m_GoToMainCompleteCallback;   // 메인 씬 전환 시 실행되는 콜백 함수

    /// <summary>
    /// Reset to 0 by StartGame and RetryGame and raised only through AddContinueCount, so at most
    /// one continue is offered per round.
    /// </summary>
    int m_ContinueCount;    // 이어하기 횟수

    // Awake에서 초기화
    protected override void Awake()
    {
        base.Awake();
        m_Tr = transform;
        // The fader works on this manager's own transform, so fades sit with the panels
        // instantiated under it.
        m_FadeInOut = new FadeInOut(m_Tr);
    }

    /// <summary>
    /// 일시정지 UI를 반환하는 프로퍼티
    /// </summary>
    public PauseMenuPanel GetPauseMenuPanel()
    {
        if (m_PauseMenuPanel != null)
            return m_PauseMenuPanel;
        else
            return null;
    }

    /// <summary>
    /// 결과 UI를 반환하는 프로퍼티
    /// </summary>
    public ResultPanel GetResultPanel()
    {
        if (m_ResultPanel != null)
            return m_ResultPanel;
        else
            return null;
    }

    /// <summary>
    /// 이어하기 UI를 반환하는 프로퍼티
    /// </summary>
    public ContinuePanel GetContinuePanel()
    {
        if (m_ContinuePanel != null)
            return m_ContinuePanel;
        else
            return null;
    }

    /// <summary>
    /// 상단바 UI를 반환하는 프로퍼티
    /// </summary>
    public InGameTopBarPanel GetTopBarPanel()
    {
        if (m_InGameTopBarPanel != null)
            return m_InGameTopBarPanel;
        else
            return null;
    }

    /// <summary>
    /// 좌측바 UI를 반환하는 프로퍼티
    /// </summary>
    public LeftBarPanel GetLeftBarPanel()
    {
        if (m_LeftBarPanel != null)
            return m_LeftBarPanel;
        else
            return null;
    }

    /// <summary>
    /// 하단바 UI를 반환하는 프로퍼티
    /// </summary>
    public BottomBarPanel GetBottonBarPanel()
    {
        if (m_BottomBarPanel != null)
            return m_BottomBarPanel;
        else
            return null;
    }

    /// <summary>
    /// 게임 시작시 필요한 ui들을 생성하는 함수
    /// </summary>
    /// <param name="onComplete"> UI 생성 후 실행하는 콜백 함수 </param>
    public void StartGame(System.Action onComplete = null)
    {
        if (onComplete != null)
            m_StartCompleteCallback = onComplete;

        // 각각의 Ui를 생성해준다.
        GameObject uiObject = Resources.Load("Prefabs/UI/InGame/InGameTopBarPanel") as GameObject;
        // Every panel is parented to this manager, so all of them are destroyed when the InGame
        // scene unloads.
        m_InGameTopBarPanel = Instantiate(uiObject, m_Tr).GetComponent<InGameTopBarPanel>();
        m_InGameTopBarPanel.RegisterButtonEvent();


        uiObject = Resources.Load("Prefabs/UI/InGame/LeftBarPanel") as GameObject;
        m_LeftBarPanel = Instantiate(uiObject, m_Tr).GetComponent<LeftBarPanel>();
        m_LeftBarPanel.SetSkillIcon();


        uiObject = Resources.Load("Prefabs/UI/InGame/BottomBarPanel") as GameObject;
        m_BottomBarPanel = Instantiate(uiObject, m_Tr).GetComponent<BottomBarPanel>();


        uiObject = Resources.Load("Prefabs/UI/InGame/PauseMenuPanel") as GameObject;
        m_PauseMenuPanel = Instantiate(uiObject, m_Tr).GetComponent<PauseMenuPanel>();


        uiObject = Resources.Load("Prefabs/UI/InGame/ResultPanel") as GameObject;
        m_ResultPanel = Instantiate(uiObject, m_Tr).GetComponent<ResultPanel>();


        uiObject = Resources.Load("Prefabs/UI/InGame/ContinuePanel") as GameObject;
        m_ContinuePanel = Instantiate(uiObject, m_Tr).GetComponent<ContinuePanel>();

        // The first fall of a new round can offer a continue again.
        m_ContinueCount = 0;

        // 생성 시 페이드인 아웃으로 시작
        m_FadeInOut.FadeOut(() => {
            m_FadeInOut.InActive();
            // Playing is set only after the fade-out, so the pause state stays unset while the
            // screen is still fading.
            m_CurrentState = CurrentState.Playing;

            if(m_StartCompleteCallback != null)
            {
                m_StartCompleteCallback();
                m_StartCompleteCallback = null;
            }
        });        
    }

    /// <summary>
    /// 일시정지 버튼 활성, 비활성화 시 현재 상태를 바꿔주는 함수
    /// </summary>
    public void SetCurrentState(CurrentState state)
    {
        m_CurrentState = state;
    }    

    /// <summary>
    /// 현재상태를 반환하는 함수
    /// </summary>
    public CurrentState GetCurrentState()
    {
        return m_CurrentState;
    }

    /// <summary>
    /// 이어하기 버튼을 선택 시 이어하기 창 비활성 후 게임 계속 진행
    /// </summary>
    public void ContinueGame()
    {
        PlayerInfo.instance.ContinueInitialization();
        m_InGameTopBarPanel.Initialize();
        Utility.Activate(m_ContinuePanel.gameObject, false);
    }

    public void AddContinueCount() { m_ContinueCount++;}

    /// <summary>
    /// 타워가 추락하여 재시작 버튼을 눌렀을 때 실행하는 함수
    /// 페이드인, 씬을 초기화, 페이드아웃
    /// </summary>
    public void RetryGame(System.Action onComplete = null)
    {
        if (onComplete != null)
            m_RetryCompleteCallback = onComplete;

        m_ContinueCount = 0;

        m_FadeInOut.FadeIn(() => {
            // Toggles visibility rather than forcing it off; this relies on the result panel being
            // shown when retry is pressed.
            Utility.Activate(m_ResultPanel.gameObject, !Utility.IsActive(m_ResultPanel.gameObject));

            if (m_RetryCompleteCallback != null)
            {
                // The caller's reset runs while the screen is fully faded in, before the bars are
                // reinitialised.
                m_RetryCompleteCallback();
                m_RetryCompleteCallback = null;
            }

            m_InGameTopBarPanel.Initialize();
            m_LeftBarPanel.Initialize();
            m_BottomBarPanel.ShowTapGuide();

            m_FadeInOut.FadeOut(() => {
                // Play resumes only after the second fade has fully cleared.
                GameManager.instance.m_IsGameOver = false;

                m_InGameTopBarPanel.StartWarning();
                m_CurrentState = CurrentState.Playing;
                m_FadeInOut.InActive();
            });
        });
    }

    public void WhetherToContinue() 
    {
        SoundManager.Instance.PlayBGM(SoundManager.Instance.m_ContinueBGM);

        // A continue is offered only when none has been used this round and PlayerInfo allows it;
        // every other case ends in game over.
        if (m_ContinueCount > 0)
            GameOver();
        else if(PlayerInfo.instance.CheckContinue())
        {
            Utility.Activate(m_ContinuePanel.gameObject, true); 
        }
        else
            GameOver();    
    }

    public void GameOver() 
    {
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlayEffect("Sound/Effect/InGame/GameOver");

        // Toggles the panel, so it is expected to be hidden before this call.
        Utility.Activate(m_ResultPanel.gameObject, !Utility.IsActive(m_ResultPanel.gameObject));
        m_ResultPanel.Initialized();
    }

    /// <summary>
    /// 메인 씬으로 돌아가는 함수, 페이드인 후 씬 전환
    /// </summary>
    public void GoToMain(System.Action onComplete)
    {
        if(onComplete != null)
            m_GoToMainCompleteCallback = onComplete;

        m_FadeInOut.FadeIn(() => {
            Utility.Activate(m_ResultPanel, !Utility.IsActive(m_ResultPanel));

            if (m_GoToMainCompleteCallback != null)
            {
                // Scene loading starts only once the fade-in has covered the screen.
                m_GoToMainCompleteCallback();
                m_GoToMainCompleteCallback = null;
            }
        });
    }
}
