using UnityEngine;

/// <summary>
/// 광고후 보상 했을때와 코인을 충분히 가지고 있지 않을 시 안내하는 회면입니다.
/// </summary>
public class AdsSuccessPopup : MonoBehaviour
{
    // 확인버튼을 눌러서 닫을 때 실행할 Delegate입니다.
    private System.Action m_PressedButtonCallback;

    /// <summary>
    /// 팝업창을 띄웁니다.
    /// </summary>
    /// <param name="callback"></param>
    public void ShowPopup(System.Action callback = null)
    {
        // A null callback keeps any callback stored earlier instead of clearing it.
        if (callback != null)
        {
            m_PressedButtonCallback = callback;
        }

        Utility.Activate(gameObject, true);
    }

    /// <summary>
    /// 팝업창의 확인버튼을 눌렀을 때 처리를 담당합니다.
    /// </summary>
    public void OnClickOkButton()
    {
        if (m_PressedButtonCallback != null)
        {
            m_PressedButtonCallback();
            // Cleared after running, so further presses do nothing until ShowPopup stores a new
            // callback.
            m_PressedButtonCallback = null;
        }
    }
}
