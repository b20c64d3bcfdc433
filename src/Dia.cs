/*
 * Diamond pickup on the map. During a game it follows the in-game panel's events: it shifts down
 * with the map, clears itself once it scrolls off screen, and on collision adds one diamond, plays
 * a sound and switches off after a short delay. StartInGame must be paired with QuitInGame so that
 * the static event handlers are removed.
 */
using UnityEngine;

public class Dia : MapObjects
{
    private PlayerInfo m_PlayerInfo;

    protected override void Awake()
    {
        base.Awake();
    }
    void Start()
    {
        m_PlayerInfo = Singleton<PlayerInfo>.instance;
    }
    public void StartInGame(int idx)
    {
        InGamePanel.DataInitialization += GameInitialization;
        InGamePanel.InitPosition += InitPosition;
        InGamePanel.Tap += TapInActiveCheck;

        m_MyIndex = idx;
    }
    public void QuitInGame()
    {
        InGamePanel.DataInitialization -= GameInitialization;
        InGamePanel.InitPosition -= InitPosition;
        InGamePanel.Tap -= TapInActiveCheck;
    }

    private void InitPosition(float initPosY)
    {
        // Only active pickups are shifted; inactive pooled ones keep their position.
        if (Utility.IsActive(gameObject))
            m_Tr.localPosition = new Vector2(m_Tr.localPosition.x, m_Tr.localPosition.y - initPosY);
    }
    public override void ObjectCollision()
    {
        base.ObjectCollision();
        m_PlayerInfo.AddDia(1);

        // 보석 먹을시 사운드 재생
        DontDestroySingleton<SoundManager>.Instance.PlayEffect("Sound/Effect/InGame/Dia", 1.0f, 1.0f);

        // Deactivation and removal from the creator's diamond table both wait 0.2 seconds.
        Invoke("ObjectInActive", 0.2f);
    }

    protected override void ObjectInActive()
    {
        m_CreateMapObject.RemoveDiaDictionary(m_MyIndex);
        base.ObjectInActive();
    }
    protected override void GameInitialization()
    {
        base.GameInitialization();
    }
    private void TapInActiveCheck()
    {
        if (InActiveCheck())
        {
            m_CreateMapObject.RemoveDiaDictionary(m_MyIndex);
        }
    }
}
