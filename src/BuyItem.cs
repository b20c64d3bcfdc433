/*
 * Builds one shop grid cell for a character, elevator or pet offer (types 0, 1 and 2 in
 * OnClickBuyItem) and drives its purchase. LoadBuyItem fills the cell's sprites, price and skill
 * from a DataShop row. It also subscribes DataUpdate to the MainTitleUIManager.DataUpdate
 * broadcast and wires the button to OnClickBuyItem. OnClickBuyItem hands the row to the shared
 * BuyItemPopup together with a completion callback. That callback marks the offer sold out, sets
 * several "new" flags, increments the purchase count and broadcasts AllDataUpdate so every
 * subscribed cell rechecks affordability. The skill icon opens a mini description popup, which a
 * coroutine closes when the Blocker collider is tapped or clicked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BuyItem : MonoBehaviour
{
    /// <summary>
    /// DataManger参照生成
    /// </summary>
    private DataManager m_DataManager;
    private DataShop m_DataShop;
    private DataSkill m_DataSkill;
    /// <summary>
    /// Cell size of the parent GridLayoutGroup, captured in LoadBuyItem and passed on to the popup.
    /// The parent must carry a GridLayoutGroup, or reading cellSize throws.
    /// </summary>
    private Vector2 m_GridCellSize;

    //キャラ、スキン
    public Image m_ObjectImage;
    public Image m_NameImage;
    public Image m_PriceTypeImage;
    public Text m_PriceText;

    public Image m_SkillIcon;
    public Image m_SkillNameImage;
    BuyItemPopup m_Popup; // ポップアップ　BuyItemPopup
    public GameObject m_SoldOut;
    public Button m_ItemButton;
    public Button m_SkillButton;
    GameObject m_Blocker;
    Transform m_ShopPanelTr;
    public Transform m_SkillMiniPopTr;
    /// <summary>
    /// The skill button's transform. The mini popup is reparented back under it when it closes.
    /// </summary>
    Transform m_InitTr;
    Text m_DescriptionText;
    Merchant m_Merchant;

    //シーンチェンジされた時イベント削除 
    void OnActiveSceneChanged(Scene sceneA, Scene sceneB)
    {
        //イベント削除
        MainTitleUIManager.DataUpdate -= DataUpdate;
        // Both handlers are removed on the first scene change, so the static DataUpdate event
        // stops calling into this cell. Removing the scene handler itself makes this run only
        // once.
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
    }

    /// <summary>
    /// アイテムのロード
    /// </summary>
    /// <param name="data"></param>
    /// <param name="popup"></param>
    public void LoadBuyItem(DataShop data, BuyItemPopup popup, GameObject blocker)
    {
        Debug.Log("LoadBuyItem");

        // Each call adds another DataUpdate handler and, when the offer is not sold out, another
        // onClick listener. Nothing here removes them before a later call.
        MainTitleUIManager.DataUpdate += DataUpdate;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;

        m_Blocker = blocker;
        // The ShopPanel and Merchant are found across the whole scene, and the mini popup's Text
        // among its children, so these objects must exist when the cell is loaded.
        m_DescriptionText = m_SkillMiniPopTr.GetComponentInChildren<Text>();
        m_ShopPanelTr = FindObjectOfType<ShopPanel>().transform;
        m_InitTr = m_SkillButton.transform;
        m_DataManager = Singleton<GameManager>.instance.m_DataManager;
        m_Merchant = FindObjectOfType<Merchant>();
        m_DataShop = data;
        m_Popup = popup;
        RectTransform objectTr = m_ObjectImage.rectTransform;
        m_GridCellSize = transform.parent.GetComponent<GridLayoutGroup>().cellSize;
        m_ObjectImage.sprite = Resources.Load<Sprite>(m_DataShop.objectResources);
        m_NameImage.sprite = Resources.Load<Sprite>(m_DataShop.nameResources);
        m_ObjectImage.GetComponent<SetAutoAnchorsStretch>().SetAnchorsStretch();

        // Types 0 and 1 use different layouts. For type 0 the object image sits 4 units up at full
        // scale and the name image takes its sprite's native size. For type 1 the name image is
        // stretched to its anchors and the object image sits 2 units up at 0.8 scale. Any other
        // type keeps the prefab layout.
        if (m_DataShop.type.CompareTo(0) == 0)
        {
            objectTr.localPosition = new Vector2(0f, 4f);
            objectTr.localScale = new Vector2(1f, 1f);
            m_NameImage.SetNativeSize();
        }

        if (m_DataShop.type.CompareTo(1) == 0)
        {
            m_NameImage.GetComponent<SetAutoAnchorsStretch>().SetAnchorsStretch();
            objectTr.localPosition = new Vector2(0f, 2f);
            objectTr.localScale = new Vector2(0.8f, 0.8f);
        }

        m_PriceTypeImage.sprite = Resources.Load<Sprite>(m_DataShop.priceTypeResources);
        m_PriceTypeImage.SetNativeSize();
        // The price is cast to int for the thousands-separated label, so any fractional part is
        // dropped.
        m_PriceText.text = Utility.GetThousandCommaText((int)m_DataShop.price);

        // The skill is looked up by the offer's type and index, the same key the popup uses for
        // its description.
        m_DataSkill = m_DataManager.FindSkillData(m_DataShop.type, m_DataShop.index);
        m_SkillIcon.sprite = Resources.Load<Sprite>(m_DataSkill.resources);
        m_SkillNameImage.sprite = Resources.Load<Sprite>(m_DataSkill.GetSkillNameResources);
        m_SkillNameImage.SetNativeSize();

        // A sold-out offer shows the overlay and hides the button, and it never receives a click
        // listener.
        if (m_DataShop.isSoldOut)
        {
            Utility.Activate(m_SoldOut, true);
            Utility.Activate(m_ItemButton, false);
        }
        else
        {
            m_ItemButton.onClick.AddListener(() =>
            {
                OnClickBuyItem(m_DataShop);
            });
        }
    }

    /// <summary>
    /// データアップデート
    /// </summary>
    void DataUpdate()
    {
        // Runs on every MainTitleUIManager.DataUpdate broadcast. Sold-out cells are left
        // untouched.
        if(m_DataShop.isSoldOut)
        {
            return;
        }
        // Gold and dia offers turn red and hide the button when the balance minus the price would
        // be negative. For example, 900 coins against a price of 1,000 gives finalGold -100, so
        // the price turns red and the button is hidden. Any other price type always keeps the
        // button active.
        switch (m_DataShop.GetPriceType)
        {
            case "gold":

                int finalGold = m_DataManager.GetMyCoin - int.Parse(m_DataShop.price.ToString());
                if (finalGold >= 0)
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
    /// 選択したアイテムを購入(単一)  
    /// </summary>
    /// <param name="data"></param>
    void OnClickBuyItem(DataShop data)
    {
        // Captured by the completion callback and only assigned once the purchase completes.
        int currentCount = 0;
        // The popup runs this callback only after it has deducted a gold or dia price. The popup
        // is filled first and then shown.
        m_Popup.SetPopupInfo(data, m_GridCellSize, () =>
        {
            // Returning to the Shop state stops BuyItemPopup.Update from forwarding input and
            // hands control back to the shop.
            Singleton<MainTitleUIManager>.instance.SetCurrentState(MainTitleUIManager.CurrentState.Shop);
            Utility.Activate(m_SoldOut, true);
            Utility.Activate(m_ItemButton, false);

            // Each type writes its isNew flag to its own table. Characters are keyed by UID, while
            // elevators and pets are keyed by index.
            switch (data.type)
            {
                case 0:

                    DataCharacter characterData = m_DataManager.FindCharacterData(data.index);
                    m_DataManager.WriteCharacterData(characterData.UID, MainTitleUIManager.DataKey.isNew, "true"); // 主人公メソッド
                    break;
                case 1:

                    DataElevator elevatorData = m_DataManager.FindElevatorData(data.index);
                    m_DataManager.WriteElevatorData(elevatorData.index, MainTitleUIManager.DataKey.isNew, "true");
                    break;
                case 2:

                    DataPet petData = m_DataManager.FindPetData(data.index);
                    m_DataManager.WritePetData(petData.index, MainTitleUIManager.DataKey.isNew, "true");
                    break;
            }
            // The offer row is marked sold out. Then "new" flags are set on the player settings
            // row for this type and on rows 3 and 4.
            m_DataManager.WriteShopData(data.type, data.index, MainTitleUIManager.DataKey.isSoldOut, "true");
            m_DataManager.WritePlayerSettingsData(data.type, MainTitleUIManager.DataKey.isNew, "true");
            m_DataManager.WritePlayerSettingsData(3, MainTitleUIManager.DataKey.isNew, "true"); //skillpanel
            m_DataManager.WritePlayerSettingsData(4, MainTitleUIManager.DataKey.isNew, "true"); //Resourcespanel

            m_Merchant.StartPurchaseAni();

            // The stored purchase count for this type is read, incremented and written back as
            // text. For example, a stored 2 becomes "3".
            currentCount = m_DataManager.FindPlayerSettingsData(data.type).currentCount + 1;
            m_DataManager.WritePlayerSettingsData(data.type, MainTitleUIManager.DataKey.currentCount, currentCount.ToString());

            // The broadcast comes last, so every subscribed cell re-evaluates affordability
            // against the balance the popup has already deducted.
            MainTitleUIManager.AllDataUpdate();
        });
        Utility.Activate(m_Popup.gameObject, true);
    }

    /// <summary>
    /// スキル説明
    /// </summary>
    public void OnClickShowSkillDescription()
    {
        //shopPanel下位に移動させる
        m_SkillMiniPopTr.localPosition = new Vector2(30f, -30f);
        // While open, the mini popup is moved under the shop panel. The closing coroutine moves it
        // back under the skill button.
        m_SkillMiniPopTr.SetParent(m_ShopPanelTr);

        Utility.Activate(m_Blocker, true);
        Utility.Activate(m_SkillMiniPopTr.gameObject, true);
        m_DescriptionText.text = m_DataSkill.GetDescription;

        // Each click starts a new closing coroutine.
        StartCoroutine(CoCloseShowSkillDescription());
    }

    /// <summary>
    /// スキル説明窓の終了
    /// </summary>
    IEnumerator CoCloseShowSkillDescription()
    {
        // Polls once per frame until a touch ends, or the left mouse button is released, over a
        // collider named exactly "Blocker". Any other release is ignored and polling continues.
        // The ray uses 3D physics from Camera.main, so the blocker needs a 3D collider and a main
        // camera must exist.
        while (true)
        {
            yield return null;

            //タップ,終了
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                Ray ray = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit hitObject;

                if (touch.phase == TouchPhase.Ended)
                {
                    if (Physics.Raycast(ray, out hitObject))
                    {
                        if (hitObject.collider.name.CompareTo("Blocker") == 0)
                        {
                            // Closing reverses the opening: the mini popup returns under the skill
                            // button, then it and the blocker are hidden before the loop exits.
                            m_SkillMiniPopTr.SetParent(m_InitTr);

                            Utility.Activate(m_Blocker, false);
                            Utility.Activate(m_SkillMiniPopTr.gameObject, false);
                            break;
                        }
                    }
                }
            }

            //マウスクリック
            if (Input.GetMouseButtonUp(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hitObject;

                if (Physics.Raycast(ray, out hitObject))
                {
                    if (hitObject.collider.name.CompareTo("Blocker") == 0)
                    {
                        m_SkillMiniPopTr.SetParent(m_InitTr);

                        Utility.Activate(m_Blocker, false);
                        Utility.Activate(m_SkillMiniPopTr.gameObject, false);
                        break;
                    }
                }
            }
        }
    }
}
