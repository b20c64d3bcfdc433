/*
 * A height marker on the map with the same start and stop pairing as the other map objects. It
 * subscribes to the InGamePanel reset, position and tap events, shifts down by the given offset
 * while active, and on a tap only runs the base InActiveCheck, with no dictionary to update.
 */
using UnityEngine;

public class ShowHeight : MapObjects
{
    public RectTransform m_RectTr;

    protected override void Awake()
    {
        m_RectTr = GetComponent<RectTransform>();
        base.Awake();
    }

    /*외부에서 초기화*/
    public void StartInGame()
    {
        InGamePanel.DataInitialization += GameInitialization;
        InGamePanel.InitPosition += InitPosition;
        InGamePanel.Tap += TapShowHeightCheck;
    }

    /*게임오브젝트 InActive시 호출*/
    public void QuitInGame()
    {
        InGamePanel.DataInitialization -= GameInitialization;
        InGamePanel.InitPosition -= InitPosition;
        InGamePanel.Tap -= TapShowHeightCheck;
    }

    /*초기화 위치 설정*/
    private void InitPosition(float initPosY)
    {
        if (Utility.IsActive(gameObject))
        {
            m_Tr.localPosition = new Vector2(m_Tr.localPosition.x, m_Tr.localPosition.y - initPosY);
        }
    }

    /*새로운 게임 스타트*/
    protected override void GameInitialization()
    {
        base.GameInitialization();
    }

    /*화면 터치시 빠져나간 오브젝트의 경우 리턴*/
    private void TapShowHeightCheck()
    {
        InActiveCheck();
    }
}
