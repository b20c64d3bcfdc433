using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 게임오버시 이어하기 화면을 보여줍니다.
/// 코인/광고 두가지 방식을 통해 이어하기가 가능합니다.
/// </summary>
public class ContinuePanel : InputManager
{
    private DataManager m_DataManager;
    public Button m_ContinueAdsButton; // 광고 버튼입니다.
    public Image m_ContinueAdsName; // 광고 버튼시 겹쳐주는 텍스트입니다.

    public Button m_ContinueCoinButton; // 코인 버튼입니다.

    public Image m_GoToResultName;
    public GameObject m_GoToShopPopup; // 상점 이동 팝업입니다.
    private ShopPanel m_ShopPanel; // 상점 화면입니다.
    public Image m_Continue; // 공통 액스트입니다. 이어하기?

    /// <summary>
    /// Example: with 25000 coins a continue leaves 5000.
    /// </summary>
    private const int m_ContinueCoin = 20000; // 이어하기 코인 가격입니다.

    private void Awake()
    {
        m_DataManager = GameManager.instance.m_DataManager;

        // 광고/코인 이어하기에 대한 ButtonEvent를 설정합니다.
        m_ContinueAdsButton.onClick.AddListener(delegate
        {
            ShowAds();
        });

        m_ContinueCoinButton.onClick.AddListener(delegate
        {
            ContinueCoin();
        });

        // Language 0 selects the Korean sprites; any other value selects English.
        string language = GameManager.instance.Language == 0 ? "Kor" : "Eng";

        m_ContinueAdsName.sprite =
        Resources.Load<Sprite>("Image/Continue_TextViweads_" + language);
        m_ContinueAdsName.SetNativeSize();

        m_GoToResultName.sprite = 
        Resources.Load<Sprite>("Image/Continue_TextExit_" + language);
        m_GoToResultName.SetNativeSize();

        m_Continue.sprite = Resources.Load<Sprite>("Image/Continue");
        m_Continue.SetNativeSize();
    }

    private void OnEnable()
    {
        // Escape키에 대한 InputManager Delegate를 등록합니다.
        if (m_EscapeDelegate == null)
        {
            // Only set when empty, so Escape leads to results unless another handler is already
            // registered.
            m_EscapeDelegate = OnClickGoToResult;
        }

        // Entering the Continue state is what lets Update pass Escape on to the base handler.
        InGameUIManager.instance.SetCurrentState(InGameUIManager.CurrentState.Continue);
    }

    protected override void Update()
    {
        // Escape is handled only while the UI state is Continue; in every other state this panel
        // ignores it.
        if(InGameUIManager.instance.GetCurrentState() != 
            InGameUIManager.CurrentState.Continue)
        {
            return;
        }

        // InputManager의 Update를 호출합니다. 이유는 Escape키처리를하기 위함.
        base.Update();
    }

    /// <summary>
    /// 코인을 충전한 경우 코인 버튼을 활성/비활성화합니다.
    /// </summary>
    private void CheckContinueCoin()
    {
        // Shown when the coins cover the price, a balance of exactly 20000 included.
        Utility.Activate(m_ContinueCoinButton,
            m_DataManager.GetMyCoin >= m_ContinueCoin);
    }

    /// <summary>
    /// 광고 버튼 눌렀을 때 호출됩니다.
    /// </summary>
    private void ShowAds()
    {
        // Escape does nothing once an ad starts; OnEnable sets it back to results only when the
        // panel is enabled again.
        m_EscapeDelegate = null;
        StopAllCoroutines();
        GPGSManager.instance.GetAds().ShowRewardedAdContinue();
    }

    /// <summary>
    /// 코인버튼 눌렀을 때 호출됩니다.
    /// </summary>
    private void ContinueCoin()
    {
        // Example: 15000 coins gives -5000, which opens the shop popup and charges nothing.
        int result = m_DataManager.GetMyCoin - m_ContinueCoin;
        if (result < 0)
        {
            Utility.Activate(m_GoToShopPopup, true);
            // While the popup is open, Escape closes it instead of leaving for results.
            m_EscapeDelegate = PopupClose;
        }
        else
        {
            // The new balance is saved before the top bar is updated and the game continues.
            m_DataManager.WriteUserData("myCoin", result.ToString());
            InGameUIManager.instance.GetTopBarPanel().ShowCoinText(result);

            InGameUIManager.instance.AddContinueCount();
            GameManager.instance.ContinueGame();
        }
    }

    /// <summary>
    /// 상점 화면을 생성하고 여는 함수입니다.
    /// </summary>
    public void OpenTheShop()
    {
        // The shop is created once, as a child of this panel, and reused afterwards.
        if (m_ShopPanel == null)
        {
            m_ShopPanel = Instantiate(
                Resources.Load("Prefabs/UI/Main/Shop/ShopPanel") as GameObject,
                transform).GetComponent<ShopPanel>();
        }

        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlayBGM(SoundManager.Instance.m_ShopBGM, 1f);
        // PopupClose sets Escape back to results, so it must come before the null assignment
        // below.
        PopupClose();
        Utility.Activate(m_ShopPanel.gameObject, true);

        // 결과 회면으로 이동하도록 인자값을 넘깁니다.
        m_ShopPanel.OpenTheResource(false, () =>
        {
            // When the shop calls back, Escape leads to the results screen again.
            m_EscapeDelegate = OnClickGoToResult;
        });

        // Escape stays inactive while the shop is open.
        m_EscapeDelegate = null;
    }

    /// <summary>
    /// 상점 팝업을 닫는 함수입니다.
    /// </summary>
    public void PopupClose()
    {
        Utility.Activate(m_GoToShopPopup, false);
        m_EscapeDelegate = OnClickGoToResult;
    }

    /// <summary>
    /// 결과 화면으로 이동합니다.
    /// </summary>
    public void OnClickGoToResult()
    {
        Utility.Activate(gameObject, false);
        InGameUIManager.instance.GameOver();
    }
}
