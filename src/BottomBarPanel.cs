using UnityEngine;

/// <summary>
/// 게임 화면에서 하단바 담당입니다.
/// </summary>
public class BottomBarPanel : MonoBehaviour
{
    public GameObject m_TapGuide; // 조작법 비주얼오브젝트입니다.
    private Animator m_TapGuideAnim; // 조작법 연출에 필요한 Animator입니다.

    private void Awake()
    {
        // m_TapGuide must be assigned in the Inspector before Awake runs.
        m_TapGuideAnim = m_TapGuide.GetComponent<Animator>();
    }

    /// <summary>
    /// 조작 안내 가이드를 Activate합니다.
    /// </summary>
    public void ShowTapGuide()
    {
        Utility.Activate(m_TapGuide, true);
        // The object and its Animator are always switched on and off together.
        Utility.Activate(m_TapGuideAnim, true);
    }

    /// <summary>
    /// 조작 안내 가이드를 Hide합니다.
    /// </summary>
    public void HideTapGuide()
    {
        Utility.Activate(m_TapGuide, false);
        Utility.Activate(m_TapGuideAnim, false);
    }
}
