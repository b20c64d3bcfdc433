using System;
using UnityEngine;

/// <summary>
/// The shop: a card for every shop row in its section, the shopkeeper's line for the section shown,
/// and the merchant. It opens on the title screen and from the in-game continue screen.
/// </summary>
public class ShopPanel : InputManager
{
    /// <summary>
    /// Raised on every visit; the merchant reacts to whether anything was bought since the last one.
    /// </summary>
    public static event Action Merchant;

    private DataManager m_DataManager;

    // Sections and the grids their cards go in.
    public GameObject m_CharacterMenu;
    public GameObject m_ElevatorMenu;
    public GameObject m_ComingSoonMenu;
    public GameObject m_ResourcesMenu;
    public Transform m_CharacterGrid;
    public Transform m_ElevatorGrid;
    public Transform m_PetGrid;
    public Transform m_ResourcesGrid;

    public BuyItemPopup m_BuyItemPopup;
    public BuyResourcesPopup m_BuyResourcesPopup;
    public GameObject m_Blocker;
    public Ambassador m_Ambassador;
    public Merchant m_Merchant;

    private bool m_IsMain;
    private Action m_CloseCallback;
    private MainTitleUIManager.CurrentState m_PrevState;

    private void Awake()
    {
        m_DataManager = Singleton<GameManager>.instance.m_DataManager;
        m_EscapeDelegate = OnClickClose;

        m_Merchant.RegisterEvent();
        LoadCards();
    }

    protected override void Update()
    {
        // Escape closes the shop on the title screen only; in game it stays inactive while the shop
        // is open.
        if (MainTitleUIManager.instance == null || MainTitleUIManager.instance.GetCurrentState() != MainTitleUIManager.CurrentState.Shop)
        {
            return;
        }

        base.Update();
    }

    /// <summary>
    /// One card per shop row. The card prefabs are scene art; where they are missing no card is made.
    /// </summary>
    void LoadCards()
    {
        GameObject itemPrefab = Resources.Load("Prefabs/UI/Main/Shop/BuyItem") as GameObject;
        GameObject resourcesPrefab = Resources.Load("Prefabs/UI/Main/Shop/BuyResources") as GameObject;

        foreach (DataShop data in m_DataManager.FindShops().Values)
        {
            if (data.type == m_DataManager.GetSkillUpgradeType || data.type == m_DataManager.GetResourcesType)
            {
                if (resourcesPrefab != null)
                {
                    Instantiate(resourcesPrefab, m_ResourcesGrid).GetComponent<BuyResources>().LoadBuyResources(data, m_BuyResourcesPopup);
                }
            }
            else if (itemPrefab != null)
            {
                Instantiate(itemPrefab, GetGrid(data.type)).GetComponent<BuyItem>().LoadBuyItem(data, m_BuyItemPopup, m_Blocker);
            }
        }
    }

    Transform GetGrid(int type)
    {
        if (type == m_DataManager.GetCharacterType)
        {
            return m_CharacterGrid;
        }
        if (type == m_DataManager.GetElevatorType)
        {
            return m_ElevatorGrid;
        }
        return m_PetGrid;
    }

    /// <summary>
    /// The title's shop, opened on the shopkeeper's greeting over the characters.
    /// </summary>
    public void InitializeShopPanel()
    {
        m_IsMain = true;
        m_PrevState = Singleton<MainTitleUIManager>.instance.GetCurrentState();
        Singleton<MainTitleUIManager>.instance.SetCurrentState(MainTitleUIManager.CurrentState.Shop);

        OnClickMenu("First");
        MainTitleUIManager.AllDataUpdate();
        RaiseMerchant();
    }

    /// <summary>
    /// Shows the resources section. isMain is true on the title screen and false on the in-game
    /// continue screen; onClose runs when the shop closes.
    /// </summary>
    public void OpenTheResource(bool isMain, Action onClose = null)
    {
        m_IsMain = isMain;
        if (onClose != null)
        {
            m_CloseCallback = onClose;
        }

        OnClickMenu("Resources");
        // A title visit has already been refreshed and started in InitializeShopPanel.
        if (!isMain)
        {
            MainTitleUIManager.AllDataUpdate();
            RaiseMerchant();
        }
    }

    void RaiseMerchant()
    {
        if (Merchant != null)
        {
            Merchant();
        }
    }

    /// <summary>
    /// menu: "First" (the greeting, over the characters), "Character", "Elevator", "ComingSoon"
    /// (the pets) or "Resources".
    /// </summary>
    public void OnClickMenu(string menu)
    {
        Utility.Activate(m_CharacterMenu, menu == "First" || menu == "Character");
        Utility.Activate(m_ElevatorMenu, menu == "Elevator");
        Utility.Activate(m_ComingSoonMenu, menu == "ComingSoon");
        Utility.Activate(m_ResourcesMenu, menu == "Resources");

        m_Ambassador.ReplaceAmbassador(menu);
    }

    public void OnClickClose()
    {
        SoundManager.Instance.StopBGM();
        if (m_IsMain)
        {
            Singleton<MainTitleUIManager>.instance.SetCurrentState(m_PrevState);
            SoundManager.Instance.PlayBGM(SoundManager.Instance.m_MainTitleBGM, 1f);
        }
        else
        {
            SoundManager.Instance.PlayBGM(SoundManager.Instance.m_ContinueBGM, 1f);
        }

        Utility.Activate(gameObject, false);

        if (m_CloseCallback != null)
        {
            m_CloseCallback();
            m_CloseCallback = null;
        }
    }
}
