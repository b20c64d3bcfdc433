/*
 * Builds one shop cell from the resources table, either a character skill-level upgrade or a coin
 * pack. LoadBuyResources fills the cell, subscribes DataUpdate to the MainTitleUIManager broadcast
 * and wires the button to OnClickBuyResources. OnClickBuyResources opens the shared
 * BuyResourcesPopup with a completion callback. On completion, type 3 raises a character's skill
 * level and rewrites the offer's price, and type 4 adds coins for certain pack indexes. The
 * callback then flags resources panel row 4 as new and broadcasts AllDataUpdate. DataUpdate keeps
 * gold offers locked until the matching character offer is sold out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BuyResources : MonoBehaviour {
    /// <summary>
    /// DataManger参照生成
    /// </summary>
    private DataManager m_DataManager;
    private DataShop m_DataShop;
    private Vector2 m_GridCellSize;

    //キャラ、スキン
    public Image m_ObjectImage;
    public GameObject m_Skill;
    public Image m_SkillIcon;
    public Image m_SkillNameImage;
    public Text m_CurrentLevel;
    public Text m_NextLevel;
    public Image m_NameImage;
    public Image m_PriceTypeImage;
    public Text m_PriceText;
    BuyResourcesPopup m_Popup;
    public GameObject m_SoldOut;
    public Button m_ItemButton;
    Merchant m_Merchant;

    //シーンチェンジされた時
    void OnActiveSceneChanged(Scene sceneA, Scene sceneB)
    {
        //イベント削除
        MainTitleUIManager.DataUpdate -= DataUpdate;
        // Both handlers are removed on the first scene change, so the static event stops reaching
        // this cell, and this runs only once.
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
    }

    public void LoadBuyResources(DataShop data, BuyResourcesPopup popup)
    {
        MainTitleUIManager.DataUpdate += DataUpdate;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;

        m_DataManager = Singleton<GameManager>.instance.m_DataManager;

        m_Merchant = FindObjectOfType<Merchant>();

        m_DataShop = data;
        m_Popup = popup;
        // The parent must carry a GridLayoutGroup, or reading cellSize throws.
        m_GridCellSize = transform.parent.GetComponent<GridLayoutGroup>().cellSize;
        RectTransform objectTr = m_ObjectImage.rectTransform;
        // The resources row is found by the shop row's index. Its type decides whether the cell
        // shows a skill upgrade.
        DataResources resourceData = m_DataManager.FindResourcesData(m_DataShop.index);
        m_ObjectImage.sprite = Resources.Load<Sprite>(m_DataShop.objectResources);
        m_ObjectImage.GetComponent<SetAutoAnchorsStretch>().SetAnchorsStretch();
        m_NameImage.sprite = Resources.Load<Sprite>(m_DataShop.nameResources);
        m_NameImage.GetComponent<SetAutoAnchorsStretch>().SetAnchorsStretch();
        m_PriceText.text = Utility.GetThousandCommaText((int)m_DataShop.price);
        m_PriceTypeImage.sprite = Resources.Load<Sprite>(m_DataShop.priceTypeResources);
        m_PriceTypeImage.SetNativeSize();

        // For a skill upgrade, the skill is looked up by the current character type and the
        // resource index. The character is found by the shop index. The labels show the current
        // and next level; for example, level 2 shows "2" and "3".
        if (resourceData.type == m_DataManager.GetSkillUpgradeType)
        {
            Utility.Activate(m_SkillIcon.gameObject, true);
            objectTr.localPosition= new Vector2(0f, 4f);

            DataSkill skillData = m_DataManager.FindSkillData(m_DataManager.GetCharacterType, resourceData.index);
            m_SkillIcon.sprite = Resources.Load<Sprite>(skillData.resources);
            m_SkillNameImage.sprite = Resources.Load<Sprite>(skillData.GetSkillNameResources);
            m_SkillNameImage.SetNativeSize();

            int characterSkillLevel = m_DataManager.FindCharacterData(m_DataShop.index).GetSkillLevel;
            m_CurrentLevel.text = characterSkillLevel.ToString();
            m_NextLevel.text = (characterSkillLevel + 1).ToString();

            // A sold-out upgrade returns before a click listener is added. Only upgrade offers
            // reach this check.
            if (m_DataShop.isSoldOut)
            {
                Utility.Activate(m_SoldOut, true);
                Utility.Activate(m_ItemButton, false);
                return;
            }
        }
        else
        {
            // Other resources hide both the skill group and the skill icon.
            Utility.Activate(m_Skill, false);
            Utility.Activate(m_SkillIcon.gameObject, false);
        }

        m_ItemButton.onClick.AddListener(() =>
        {
            OnClickBuyResources(m_DataShop);
        });
    }

    /// <summary>
    /// データアップデート
    /// </summary>
    void DataUpdate()
    {
        if(m_DataShop.isSoldOut)
        {
            return;
        }

        DataShop shopData = m_DataManager.FindShopData(m_DataManager.GetCharacterType, m_DataShop.index);

        switch (m_DataShop.GetPriceType)
        {
            case "gold":
                // Only the gold branch rewrites the price label on each broadcast.
                m_PriceText.text = Utility.GetThousandCommaText((int)m_DataShop.price);
                int finalGold = m_DataManager.GetMyCoin - int.Parse(m_DataShop.price.ToString());
                // shopData is the character's own shop row: until the character is owned (sold out)
                // its upgrade stays disabled and red, even if the coins would cover the price.
                if (!shopData.isSoldOut)
                {
                    m_PriceText.color = Color.red;
                    Utility.Activate(m_ItemButton, false);
                }
                else if (finalGold >= 0)
                {
                    m_PriceText.color = Color.white;
                    Utility.Activate(m_ItemButton, true);
                }
                else
                {
                    m_PriceText.color = Color.red;
                    Utility.Activate(m_ItemButton, false);
                }
                break;

            case "dia":
                // The dia branch checks only the balance, with no character ownership check.
                float finalDia = m_DataManager.GetMyDia - m_DataShop.price;
                if (finalDia >= 0)
                {
                    m_PriceText.color = Color.white;
                    Utility.Activate(m_ItemButton, true);
                }
                else
                {
                    m_PriceText.color = Color.red;
                    Utility.Activate(m_ItemButton, false);
                }
                break;

            default:
                Utility.Activate(m_ItemButton, true);
                break;
        }
    }


    /// <summary>
    /// 선택한 아이템 구매(하나)  　OK
    /// </summary>
    /// <param name="data"></param>
    void OnClickBuyResources(DataShop data)
    {
        // The popup is activated before it is filled, the opposite order to the grid cells for
        // characters and elevators.
        Utility.Activate(m_Popup.gameObject, true);

        m_Popup.SetPopupInfo(data, m_GridCellSize, () =>
        {
            switch (data.type)
            {
                // Type 3 raises the character's skill level by one. The next price is then chosen
                // from the new level: reaching 2 writes 10000, reaching 3 or 4 writes 15000, and
                // any other level writes 0.
                case 3:
                    int data_price = 0;
                    DataCharacter characterData = m_DataManager.FindCharacterData(data.index);
                    int skillLevel = characterData.GetSkillLevel + 1;

                    //여기선 캐릭터 스킬레벨 업 　캐릭터 UID 받아온 데이터 변경
                    m_DataManager.WriteCharacterData(characterData.UID, MainTitleUIManager.DataKey.skillLevel, skillLevel.ToString());

                    //Dataupdate에서 구매가격 바뀌는 이유는 , shopdata → DataShop에서 상점 item 구매가격 참조하고 있어서

                    switch (skillLevel)
                    {
                        case 2:
                            data_price = 10000;
                            break;
                        case 3:
                            data_price = 15000;
                            break;
                        case 4:
                            data_price = 15000;
                            break;
                    }
                    m_DataManager.WriteShopData(data.type, data.index, MainTitleUIManager.DataKey.price, data_price.ToString());

                    // Level 4 ends the upgrade. For example, buying at level 3 writes level 4 and
                    // price 15000, marks the offer sold out and hides the button. Below level 4
                    // the labels advance instead, e.g. to "3" and "4".
                    if (skillLevel == 4)
                    {
                        Utility.Activate(m_SoldOut, true);
                        Utility.Activate(m_ItemButton, false);
                        m_DataManager.WriteShopData(data.type, data.index, MainTitleUIManager.DataKey.isSoldOut, "true");
                    }
                    else
                    {
                        m_CurrentLevel.text = skillLevel.ToString();
                        m_NextLevel.text = (skillLevel + 1).ToString();
                    }
                    break;

                // Type 4 adds coins to the balance read at this moment: index 4 adds 5,000 and
                // index 5 adds 50,000. Any other index writes the balance back unchanged.
                case 4:
                    int finalMycoin = m_DataManager.GetMyCoin;

                    switch(data.index)
                    {
                        case 4:
                            finalMycoin = finalMycoin + 5000;
                            break;
                        case 5:
                            finalMycoin = finalMycoin + 50000;
                            break;
                    }
                    m_DataManager.WriteUserData(MainTitleUIManager.DataKey.myCoin, finalMycoin.ToString());
                    break;
            }
            // Runs for every type, including types matched by neither case.
            m_DataManager.WritePlayerSettingsData(4, MainTitleUIManager.DataKey.isNew, "true");

            m_Merchant.StartPurchaseAni(); 

            // The broadcast comes last, so every subscribed cell rechecks its price and ownership
            // against the updated data.
            MainTitleUIManager.AllDataUpdate();
        });
    }
}
