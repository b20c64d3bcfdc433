/*
 * A collectible coin on the map, built on MapObjects. StartInGame stores its index and hooks it to
 * InGamePanel's reset, reposition and Tap events and to PlayerSkill's absorption event; QuitInGame
 * unhooks them. On collision it adds one coin, hides its animation, plays a particle and a pooled
 * shot that flies to the top bar's coin icon, then deactivates 1.5 s later. Under the absorption
 * skill, a visible coin low enough on screen is pulled by a coroutine and handed to the player's
 * collision code.
 */
using UnityEngine;

public class Coin : MapObjects {

    private DataManager m_DataManager;
    private PlayerInfo m_PlayerInfo;

    public GameObject m_CoinAni;
    public ParticleSystem m_CoinGet;

    protected override void Awake()
    {
        base.Awake();
        m_DataManager = Singleton<GameManager>.instance.m_DataManager;
    }

    private void Start()
    {
        m_PlayerInfo = Singleton<PlayerInfo>.instance;
    }

    #region 인게임 메소드 처리
    public void StartInGame(int idx)
    {
        InGamePanel.DataInitialization += GameInitialization;
        InGamePanel.InitPosition += InitPosition;
        InGamePanel.Tap += TapInActiveCheck;
        PlayerSkill.Absorption += AbsorptionSkill;

        // Key passed to RemoveCoinDictionary whenever this coin leaves play.
        m_MyIndex = idx;
    }

    public void QuitInGame()
    {
        InGamePanel.DataInitialization -= GameInitialization;
        InGamePanel.InitPosition -= InitPosition;
        InGamePanel.Tap -= TapInActiveCheck;
        PlayerSkill.Absorption -= AbsorptionSkill;
    }

    private void InitPosition(float initPosY)
    {
        if (Utility.IsActive(this.gameObject))
            m_Tr.localPosition = new Vector2(m_Tr.localPosition.x, m_Tr.localPosition.y - initPosY);
    }

    public void Initialize()
    {
        // Restores the visual that PlayEffect hides.
        Utility.Activate(m_CoinAni, true);
    }

    public override void ObjectCollision()
    {
        base.ObjectCollision();

        m_PlayerInfo.AddCoin(1, true);
        PlayEffect();

        // Invoke calls ObjectInActive by name after 1.5 s, so renaming that method silently breaks
        // this call.
        Invoke("ObjectInActive", 1.5f);
        DontDestroySingleton<SoundManager>.Instance.PlayEffect("Sound/Effect/InGame/Coin_1", 1f, 1f);
    }

    protected override void ObjectInActive()
    {
        m_CreateMapObject.RemoveCoinDictionary(m_MyIndex);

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
            m_CreateMapObject.RemoveCoinDictionary(m_MyIndex);
        }

        // 흡수 스킬 판단
        if (m_PlayerSkill.m_IsAbsorption && !m_IsAbsorption)
            AbsorptionSkill();
    }

    public void BigWalletSkill()
    {
        m_PlayerInfo.AddCoin(2, true);
        PlayEffect();
        DontDestroySingleton<SoundManager>.Instance.PlayEffect("Sound/Effect/InGame/Coin_2", 1f, 1f);
    }
    #endregion

    #region 오브젝트 이펙트
    private void PlayEffect()
    {
        Utility.Activate(m_CoinAni, false);
        m_CoinGet.Play();

        // UseObject returns an index into listObj; the shot is placed under the UI transform at
        // the coin's x and a fixed y of -75.
        int index = m_CreateMapObject.m_CoinShotPool.UseObject(m_InGameUITr, new Vector2(m_Tr.localPosition.x, -75));
        ObjectShot coinShot = m_CreateMapObject.m_CoinShotPool.listObj[index].GetComponent<ObjectShot>();

        coinShot.StartCoinShotEffect(m_InGameUIManager.GetTopBarPanel().m_CoinIconRect.position);
    }

    // 스킬 - 코인 흡수
    private void AbsorptionSkill()
    {
        // A hidden animation means PlayEffect already ran for this coin.
        if (Utility.IsActive(m_CoinAni) == false)
            return;

        // 엘리베이터가 오르내릴 때
        if (m_DataManager.GetCurrentlyElevator == 4)
            return;

        // Proceeds only for an active coin whose screen y is under 90% of the pixel height, e.g.
        // below 1728 on a 1920 px screen.
        if (!(Camera.main.WorldToScreenPoint(m_Tr.position).y < (Camera.main.pixelHeight / 100f) * 90 && Utility.IsActive(this.gameObject)))
            return;

        m_CreateMapObject.RemoveCoinDictionary(m_MyIndex);
        // Moves the coin to the end of its parent's child list before the pull starts.
        m_Tr.SetAsLastSibling();

        StartCoroutine(CoAbsorptionSkill(() => {
            m_PlayerCollision.GetCoin(this);
        }));
    }
    #endregion
}
