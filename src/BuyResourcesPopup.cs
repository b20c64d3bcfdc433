using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirmation popup for a skill upgrade or coin pack: it charges coins or gems, or starts a store
/// purchase for cash rows. It is used on the title screen and in the in-game shop.
/// </summary>
public class BuyResourcesPopup : InputManager
{
    private DataManager m_DataManager;
    private DataShop m_DataShop;

    System.Action m_BuyCompleteCallback;
    System.Action m_OKButtonCallback;

    public Image m_ObjectImage;
    public Image m_NameImage;
    public Image m_PriceTypeImage;
    public Text m_PriceText;

    public Image m_SkillIcon;
    public Image m_SkillNameImage;
    public Text m_Description;
    public Button m_OKButton;

    private void Awake()
    {
        m_DataManager = Singleton<GameManager>.instance.m_DataManager;
        m_EscapeDelegate = OnClickCloseButton;
    }

    protected override void Update()
    {
        // Escape closes the popup only while it is the title's current state; in game it stays
        // inactive, as in the rest of the shop.
        if (MainTitleUIManager.instance == null || MainTitleUIManager.instance.GetCurrentState() != MainTitleUIManager.CurrentState.ShopPopup)
        {
            return;
        }
        base.Update();
    }

    public void SetPopupInfo(DataShop data, Vector2 gridCellSize, System.Action onComplete)
    {
        SetTitleState(MainTitleUIManager.CurrentState.ShopPopup);

        m_DataShop = data;
        // A null onComplete keeps the callback already stored.
        if (onComplete != null)
        {
            m_BuyCompleteCallback = onComplete;
        }

        DataResources resourceData = m_DataManager.FindResourcesData(m_DataShop.index);
        m_ObjectImage.sprite = Resources.Load<Sprite>(m_DataShop.objectResources);
        m_ObjectImage.GetComponent<SetAutoAnchorsStretch>().SetAnchorsStretch();
        m_ObjectImage.GetComponent<SetSizeAccordingToResolution>().SizeAccordingToResolution();
        m_NameImage.sprite = Resources.Load<Sprite>(m_DataShop.nameResources);
        m_NameImage.SetNativeSize();

        m_PriceTypeImage.sprite = Resources.Load<Sprite>(m_DataShop.priceTypeResources);
        m_PriceTypeImage.SetNativeSize();
        m_PriceText.text = m_DataShop.price.ToString();
        if (m_DataShop.GetPriceType.CompareTo("gold") == 0)
        {
            m_PriceText.text = Utility.GetThousandCommaText((int)m_DataShop.price);
        }
        m_Description.text = resourceData.GetDescription;

        // A skill upgrade shows the skill of the character it raises; a coin pack has no skill.
        bool isSkillUpgrade = resourceData.type == m_DataManager.GetSkillUpgradeType;
        Utility.Activate(m_SkillIcon.gameObject, isSkillUpgrade);
        Utility.Activate(m_SkillNameImage.gameObject, isSkillUpgrade);
        if (isSkillUpgrade)
        {
            DataSkill skillData = m_DataManager.FindSkillData(m_DataManager.GetCharacterType, resourceData.index);
            m_SkillIcon.sprite = Resources.Load<Sprite>(skillData.resources);
            m_SkillNameImage.sprite = Resources.Load<Sprite>(skillData.GetSkillNameResources);
            m_SkillNameImage.SetNativeSize();
        }

        // Added on every open and removed when the purchase finishes or the popup closes.
        m_OKButton.onClick.AddListener(() =>
        {
            OnClickOKButton(() =>
            {
                SetTitleState(MainTitleUIManager.CurrentState.Shop);
                if (m_BuyCompleteCallback != null)
                {
                    m_BuyCompleteCallback();
                    m_BuyCompleteCallback = null;
                }
                Utility.Activate(gameObject, false);
                m_OKButton.onClick.RemoveAllListeners();
            });
        });
    }

    /// <summary>
    /// Coins and gems are paid here, and the callback runs only when they cover the price. A cash
    /// row only starts the store purchase, which credits the row itself when it is paid.
    /// </summary>
    public void OnClickOKButton(System.Action onComplete)
    {
        if (onComplete != null)
        {
            m_OKButtonCallback = onComplete;
        }

        switch (m_DataShop.GetPriceType)
        {
            case "gold":
                int finalGold = m_DataManager.GetMyCoin - (int)m_DataShop.price;
                if (finalGold >= 0)
                {
                    m_DataManager.WriteUserData(MainTitleUIManager.DataKey.myCoin, finalGold.ToString());
                    RunOKButtonCallback();
                }
                break;

            case "dia":
                int finalDia = m_DataManager.GetMyDia - (int)m_DataShop.price;
                if (finalDia >= 0)
                {
                    m_DataManager.WriteUserData(MainTitleUIManager.DataKey.myDia, finalDia.ToString());
                    RunOKButtonCallback();
                }
                break;

            case "cash":
                GPGSManager.instance.GetPurchaser().BuyConsumable(m_DataShop.GetProductID);
                break;
        }
    }

    void RunOKButtonCallback()
    {
        if (m_OKButtonCallback != null)
        {
            m_OKButtonCallback();
            m_OKButtonCallback = null;
        }
    }

    public void OnClickCloseButton()
    {
        SetTitleState(MainTitleUIManager.CurrentState.Shop);
        m_OKButton.onClick.RemoveAllListeners();
        Utility.Activate(gameObject, false);
    }

    void SetTitleState(MainTitleUIManager.CurrentState state)
    {
        if (MainTitleUIManager.instance != null)
        {
            MainTitleUIManager.instance.SetCurrentState(state);
        }
    }
}
