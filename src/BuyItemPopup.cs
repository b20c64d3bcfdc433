/*
 * A confirmation popup for one shop offer: SetPopupInfo fills it and OnClickOKButton pays for it.
 * SetPopupInfo switches the UI state to ShopPopup, stores the caller's completion callback and
 * adds an OK listener. Update only forwards to the InputManager base while that state holds. A
 * successful gold or dia purchase deducts the price, then runs the chained callbacks: the caller's
 * completion, hiding the popup and clearing the OK listeners. Cash offers are passed to the
 * purchaser, and neither callback runs here for them.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyItemPopup : InputManager
{
    /// <summary>
    /// DataManger参照生成
    /// </summary>
    private DataManager m_DataManager;
    private DataShop m_DataShop;
    /// <summary>
    /// Fetched from the GameManager singleton on first access and cached afterwards.
    /// </summary>
    public DataManager DataManager
    {
        get
        {
            if (m_DataManager == null)
            {
                m_DataManager = Singleton<GameManager>.instance.m_DataManager;
            }
            return m_DataManager;
        }
    }


    System.Action m_BuyCompleteCallback;
    System.Action m_OKButtonCallback;

    //キャラ、スキン
    public Image m_ObjectImage;
    public Image m_NameImage;
    public Image m_PriceTypeImage;
    public Text m_PriceText;

    public Image m_SkillIcon;
    public Image m_SkillNameImage;
    public Text m_Description;
    public Button m_OKButton;

    protected override void Update()
    {
        if (Singleton<MainTitleUIManager>.instance.GetCurrentState() != MainTitleUIManager.CurrentState.ShopPopup)
        {
            return;
        }
        base.Update();
    }

    /// <summary>
    /// ポップアップウィンドウで見せてくれる実際の説明データ
    /// </summary>
    /// <param name="data"></param>
    public void SetPopupInfo(DataShop data, Vector2 gridCellSize, System.Action onComplete)
    {
        Debug.Log("setPopupInfo");
        Singleton<MainTitleUIManager>.instance.SetCurrentState(MainTitleUIManager.CurrentState.ShopPopup);

        //初期化
        if (m_EscapeDelegate == null)
        {
            // m_EscapeDelegate belongs to the InputManager base and is assigned here only once,
            // pointing at the close handler.
            m_EscapeDelegate = OnClickCloseButton;
        }

        m_DataShop = data;
        // A null onComplete keeps whichever callback was stored by an earlier call.
        if (onComplete != null)
        {
            m_BuyCompleteCallback = onComplete;
        }
        RectTransform objectTr = m_ObjectImage.rectTransform;
        RectTransform nameTr = m_NameImage.rectTransform;
        m_ObjectImage.sprite = Resources.Load<Sprite>(m_DataShop.objectResources);
        m_NameImage.sprite = Resources.Load<Sprite>(m_DataShop.nameResources);
        m_ObjectImage.GetComponent<SetAutoAnchorsStretch>().SetAnchorsStretch();
        m_ObjectImage.GetComponent<SetSizeAccordingToResolution>().SizeAccordingToResolution();


        // Same type-based layout as the grid cell, except that the object image is centred at
        // zero. Type 1 also resizes the name image for the current resolution.
        if (m_DataShop.type.CompareTo(0) == 0)
        {
            objectTr.localPosition = Vector2.zero;
            objectTr.localScale = new Vector2(1f, 1f);

            m_NameImage.SetNativeSize();
        }

        if (m_DataShop.type.CompareTo(1) == 0)
        {
            m_NameImage.GetComponent<SetAutoAnchorsStretch>().SetAnchorsStretch(); // anker
            m_NameImage.GetComponent<SetSizeAccordingToResolution>().SizeAccordingToResolution();
            objectTr.localPosition = Vector2.zero;
            objectTr.localScale = new Vector2(0.8f, 0.8f);
        }

        // The name image is re-centred for every type.
        nameTr.localPosition = Vector2.zero;
        m_PriceTypeImage.sprite = Resources.Load<Sprite>(m_DataShop.priceTypeResources);
        m_PriceTypeImage.SetNativeSize();
        // Dia and cash prices show the raw number, while gold prices are redrawn with thousands
        // separators.
        m_PriceText.text = m_DataShop.price.ToString();
        if (m_DataShop.GetPriceType.CompareTo("gold") == 0)
        {
            m_PriceText.text = Utility.GetThousandCommaText((int)m_DataShop.price);
        }

        DataSkill skillData = DataManager.FindSkillData(m_DataShop.type, m_DataShop.index);
        m_SkillIcon.sprite = Resources.Load<Sprite>(skillData.resources);
        m_SkillNameImage.sprite = Resources.Load<Sprite>(skillData.GetSkillNameResources);
        m_SkillNameImage.SetNativeSize();
        m_Description.text = DataManager.FindSkillData(m_DataShop.type, m_DataShop.index).GetDescription;

        // Every SetPopupInfo call adds a listener. Listeners are cleared only on completion or in
        // OnClickCloseButton.
        m_OKButton.onClick.AddListener(() =>
        {
            OnClickOKButton(() =>
            {
                if (m_BuyCompleteCallback != null)
                {
                    m_BuyCompleteCallback();
                    // The callback is cleared after one run, so a second press cannot repeat the
                    // caller's purchase steps.
                    m_BuyCompleteCallback = null;
                }
                Utility.Activate(gameObject, false);
                m_OKButton.onClick.RemoveAllListeners();
            });
        });
    }

    /// <summary>
    /// ポップアップウィンドウで購入する場合
    /// </summary>
    /// <param name="onComplete"></param>
    public void OnClickOKButton(System.Action onComplete)
    {
        // A null onComplete reuses a callback stored by an earlier call.
        if (onComplete != null)
        {
            m_OKButtonCallback = onComplete;
        }

        // For example, with 1,200 coins and a price of 1,000, the new balance 200 is written and
        // the callback runs. With 900 coins nothing is written, the callback stays stored and the
        // popup stays open.
        switch (m_DataShop.GetPriceType)
        {
            case "gold":

                int finalGold = DataManager.GetMyCoin - int.Parse(m_DataShop.price.ToString());
                if (finalGold >= 0)
                {
                    DataManager.WriteUserData(MainTitleUIManager.DataKey.myCoin, finalGold.ToString());
                    if (m_OKButtonCallback != null)
                    {
                        m_OKButtonCallback();
                        m_OKButtonCallback = null;
                    }
                }

                break;

            case "dia":

                float finalDia = DataManager.GetMyDia - m_DataShop.price;
                if (finalDia >= 0)
                {
                    DataManager.WriteUserData(MainTitleUIManager.DataKey.myDia, finalDia.ToString());
                    if (m_OKButtonCallback != null)
                    {
                        m_OKButtonCallback();
                        m_OKButtonCallback = null;
                    }
                }
                break;

            case "cash":
                // Only the product ID is handed to the purchaser. Neither the completion callback
                // nor the popup closing is triggered here.
                GPGSManager.instance.GetPurchaser().BuyConsumable(m_DataShop.GetProductID);
                break;
        }
    }

    /// <summary>
    /// ポップアップウィンドウ終了
    /// </summary>
    public void OnClickCloseButton()
    {
        // Switching back to Shop stops Update from forwarding input. Removing the listeners keeps
        // the next SetPopupInfo from stacking on old ones.
        Singleton<MainTitleUIManager>.instance.SetCurrentState(MainTitleUIManager.CurrentState.Shop);
        m_OKButton.onClick.RemoveAllListeners();
        Utility.Activate(this.gameObject, false);
    }
}
