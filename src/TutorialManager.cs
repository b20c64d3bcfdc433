/*
 * Runs the title screen's five-page tutorial. InitializeTutorialManager switches the title UI
 * state to Tutorial and shows the first page, the back and next buttons move one page at a time,
 * and quitting sets the state back to Lobby and hides this object. The base class's Update runs
 * only while the state is Tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : InputManager {
    #region EDITOR - 에디터 참조 변수
    public Image[] m_Tutorials;
    #endregion
    #region CONST - 정적 변수
    const int m_TutorialLength = 5;
    const int m_FirstIndex = 0;
    const int m_LastIndex = 4;
    #endregion
    #region PRIVATE - 프라이빗 변수
    int m_CurrentIndex;        // 현재 튜토리얼 인덱스
    #endregion

    protected override void Update() {
        if (Singleton<MainTitleUIManager>.instance.GetCurrentState() != MainTitleUIManager.CurrentState.Tutorial) {
            return;
        }
        base.Update();
    }

    /// <summary>
    /// 언어 설정에 따라 튜토리얼 이미지를 설정합니다.
    /// </summary>
    public void LanguageSettings() {
        string language = (Singleton<GameManager>.instance.Language == 0 ? "Kor" : "Eng");
        for (int i = 0; i < m_TutorialLength; i++) {
            // Paths are numbered from 1, so page 0 gets tutorial_1_Kor or tutorial_1_Eng.
            // m_Tutorials needs at least five entries, and a sprite that is not found leaves the
            // image with a null sprite.
            m_Tutorials[i].sprite = Resources.Load<Sprite>("Image/tutorial_" + (i + 1) + "_" + language);
        }
    }
    
    #region PUBLIC - 외부 호출 함수

    /// <summary>
    /// 튜토리얼을 초기화합니다.
    /// </summary>
    public void InitializeTutorialManager() {
        Singleton<MainTitleUIManager>.instance.SetCurrentState(MainTitleUIManager.CurrentState.Tutorial);
        for (int i = 0; i < m_Tutorials.Length; i++) {
            Utility.Activate(m_Tutorials[i].gameObject, false);
        }
        m_CurrentIndex = m_FirstIndex;
        Utility.Activate(m_Tutorials[m_CurrentIndex].gameObject, true);
        // The escape handler is created only once, so repeated initializations keep the same
        // delegate.
        if (m_EscapeDelegate == null) {
            m_EscapeDelegate = new EscapeDelegate(OnClickQuit);
        }
    }

    /// <summary>
    /// 튜토리얼 오브젝트 이전 버튼 이벤트 처리 함수
    /// </summary>
    public void OnClickBack() {
        // Paging stops at the ends and the index stays within 0 to 4, so Back on page 0 or Next on
        // page 4 does nothing.
        if (m_CurrentIndex == m_FirstIndex) {
            return;
        }
        Utility.Activate(m_Tutorials[m_CurrentIndex].gameObject, false);
        m_CurrentIndex--;
        Utility.Activate(m_Tutorials[m_CurrentIndex].gameObject, true);
    }

    /// <summary>
    /// 튜토리얼 오브젝트 다음 버튼 이벤트 처리 함수
    /// </summary>
    public void OnClickNext() {
        if (m_CurrentIndex == m_LastIndex) {
            return;
        }
        Utility.Activate(m_Tutorials[m_CurrentIndex].gameObject, false);
        m_CurrentIndex++;
        Utility.Activate(m_Tutorials[m_CurrentIndex].gameObject, true);
    }

    /// <summary>
    /// 튜토리얼 오브젝트 끄기 버튼 이벤트 처리 함수
    /// </summary>
    public void OnClickQuit() {
        Singleton<MainTitleUIManager>.instance.SetCurrentState(MainTitleUIManager.CurrentState.Lobby);
        Utility.Activate(gameObject, false);
    }

    #endregion
}
