using UnityEngine;

public class PauseMenuPanel : InputManager
{
    protected override void Update()
    {
        // Escape is passed on only while the game is paused.
        if(InGameUIManager.instance.GetCurrentState() != 
            InGameUIManager.CurrentState.Pause)
        {
            return;
        }

        // InputManager의 Update를 호출합니다. 이유는 Escape키처리를하기 위함.
        base.Update();
    }

    /// <summary>
    /// 게임 일시정지 버튼을 누르면 호출합니다.
    /// (게임 도중 TopBarPanel에서 호출합니다.)
    /// </summary>
    public void OnClickPause()
    {
        // 연출 도중에는 Pause를 못하도록 조건문 처리합니다.
        if(GameManager.instance.m_IsGameOver)
        {
            return;
        }

        // Escape키에 대한 InputManager Delegate를 등록합니다.
        if (m_EscapeDelegate == null)
        {
            // Escape then calls OnClickPause again, which switches back to play.
            m_EscapeDelegate = OnClickPause;
        }

        // The state is chosen from visibility before the toggle below; a visible panel means
        // resuming.
        if (Utility.IsActive(gameObject))
        {
            InGameUIManager.instance.SetCurrentState(InGameUIManager.CurrentState.Playing);
        }
        else
        {
            InGameUIManager.instance.SetCurrentState(InGameUIManager.CurrentState.Pause);
        }

        // GameManager.Pause is called both when the menu opens and when it closes.
        GameManager.instance.Pause();
        Utility.Activate(gameObject, !Utility.IsActive(gameObject));
    }

    /// <summary>
    /// Pause상태의 메뉴에서 결과 창을 활성화 시킵니다.
    /// </summary>
    public void OnClickExitToResult()
    {
        // The menu is open here, so this closes it and sets the state to Playing before the
        // game-over calls.
        OnClickPause();
        GameManager.instance.PlayerGameOver();
        InGameUIManager.instance.GameOver();
        InGameUIManager.instance.GetBottonBarPanel().HideTapGuide();
    }
}
