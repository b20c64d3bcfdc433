/*
 * A single cell in a setting selection grid, showing one character, elevator or pet. A Load method
 * fills the cell from its data and subscribes it to the static UseItemSettings and
 * MainTitleUIManager events, as well as to the scene change event. Those subscriptions are dropped
 * together when the active scene changes. DataUpdate shows or hides the unknown, select and new
 * markers from the item's shop ownership. Pick lights the cell whose id matches the broadcast id,
 * and the OK button listeners clear the item's isNew flag through DataManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SettingItem : MonoBehaviour
{
    private DataManager         m_DataManager;
    private DataCharacter       m_DataCharacter;
    private DataElevator        m_DataElevator;
    private Button              m_SelectItem;
    private DataPet             m_DataPet;

    public Image                m_ObjectImage;
    public Image                m_UnknownImage;
    public GameObject           m_LvIcon;
    public Image                m_LevelImage;
    public GameObject           m_UpdateLater;
    public GameObject           m_Unknown;
    public GameObject           m_IsNewIcon;
    public GameObject           m_PickIcon;

    /// <summary>
    /// The id that Pick compares against: the character's UID or the elevator's index. Pet cells
    /// never set it, and they are never subscribed to Pick.
    /// </summary>
    private int                 m_MyIndex;

    void Awake()
    {
        m_DataManager   = GameManager.instance.m_DataManager;

        m_SelectItem    = GetComponent<Button>();

    }

    /// <summary>
    /// Undoes every subscription made by the Load methods, including this handler itself, so the
    /// static events hold no handler of a cell from the scene that is going away. Removing a
    /// handler that was never added, such as Pick for a pet cell, does nothing.
    /// </summary>
    private void OnActiveSceneChanged(UnityEngine.SceneManagement.Scene sceneA, UnityEngine.SceneManagement.Scene sceneB)
    {
        Debug.Log("SettingItem");
        UseItemSettings.Pick                    -= Pick;
        UseItemSettings.IsNewInactive_Character -= ItIsNotNew_Character;
        UseItemSettings.IsNewInactive_Elevator  -= ItIsNotNew_Elevator;
        MainTitleUIManager.DataUpdate           -= DataUpdate;
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= OnActiveSceneChanged;
    }

    // 캐릭터 세팅 아이템 초기화
    public void LoadCharacterSettingItem(DataCharacter data, Button okButton)
    {
        // A data type of 10 ends setup at once. The cell shows m_UpdateLater, switches off its
        // image and button, and subscribes to nothing, so later Pick and DataUpdate broadcasts
        // never reach it.
        if (data.type.CompareTo(10) == 0)
        {
            // 비공개 상태 출력
            Utility.Activate(m_ObjectImage, false);
            Utility.Activate(m_UpdateLater, true);
            Utility.Activate(m_SelectItem, false);
            return;
        }

        // These subscriptions come before DataUpdate, and OnActiveSceneChanged removes them again.
        // Calling this method twice on one cell would add each handler twice.
        UseItemSettings.Pick                    += Pick;
        UseItemSettings.IsNewInactive_Character += ItIsNotNew_Character;
        MainTitleUIManager.DataUpdate           += DataUpdate;
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnActiveSceneChanged;
        // 데이터 입력
        m_DataCharacter             = data;
        // 오브젝트 이미지 출력
        m_ObjectImage.sprite        = Resources.Load<Sprite>(m_DataCharacter.objectResources);
        // 미보유 이미지 출력
        m_UnknownImage.sprite       = Resources.Load<Sprite>("Image/Character/unknown");
        // 최신 데이터로 업데이트
        DataUpdate();
        // 자신의 인덱스 번호 저장
        m_MyIndex                   = data.UID;
        // 레벨 아이콘 출력
        Utility.Activate(m_LvIcon, true);
        // 버튼 클릭자에 메서드 포함
        okButton.onClick.AddListener(() => ItIsNotNew_Character());
    }

    // 탈것 세팅 아이템 초기화
    public void LoadElevatorSettingItem(DataElevator data, Button okButton, GridLayoutGroup glg)
    {
        // Same early exit for type 10 as in the character path.
        if (data.type.CompareTo(10) == 0)
        {
            // 비공개 상태 출력
            Utility.Activate(m_ObjectImage, false);
            Utility.Activate(m_UpdateLater, true);
            Utility.Activate(m_SelectItem, false);
            return;
        }

        UseItemSettings.Pick                    += Pick;
        UseItemSettings.IsNewInactive_Elevator  += ItIsNotNew_Elevator;
        MainTitleUIManager.DataUpdate           += DataUpdate;
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnActiveSceneChanged;
        // The unknown image goes through the same steps as the object image. Each takes its native
        // sprite size, moves to the data's elevatorSetPos, receives stretch anchors built from the
        // grid cell size, gets that size applied again and ends with zeroed offsets.
        RectTransform unknownImageRect              = m_UnknownImage.rectTransform;
        // 데이터 입력
        m_DataElevator              = data;
        Vector2 iconSizeDelta;
        Vector2 setPos              = new Vector2(m_DataElevator.elevatorSetPos.x, m_DataElevator.elevatorSetPos.y);
        // 오브젝트 이미지 출력
        m_ObjectImage.sprite        = Resources.Load<Sprite>(m_DataElevator.settingResources);
        // The native size has to be read into iconSizeDelta before the anchors change, because the
        // later SetSizeWithCurrentAnchors calls reuse it.
        m_ObjectImage.SetNativeSize();
        RectTransform imageRect     = m_ObjectImage.rectTransform;
        iconSizeDelta               = new Vector2(imageRect.rect.width, imageRect.rect.height);
        imageRect.localPosition     = setPos;
        Utility.SetStretchAnchorsValue(imageRect, glg.cellSize.x, glg.cellSize.y);
        imageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, iconSizeDelta.x);
        imageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, iconSizeDelta.y);
        imageRect.offsetMax         = Vector2.zero;
        imageRect.offsetMin         = Vector2.zero;
        // 미보유 이미지 출력
        m_UnknownImage.sprite       = Resources.Load<Sprite>(m_DataElevator.unknownResources);
        m_UnknownImage.SetNativeSize();
        iconSizeDelta               = new Vector2(unknownImageRect.rect.width, unknownImageRect.rect.height);
        unknownImageRect.localPosition = setPos;
        Utility.SetStretchAnchorsValue(unknownImageRect, glg.cellSize.x, glg.cellSize.y);
        unknownImageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, iconSizeDelta.x);
        unknownImageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, iconSizeDelta.y);
        unknownImageRect.offsetMax  = Vector2.zero;
        unknownImageRect.offsetMin  = Vector2.zero;
        // 최신 데이터로 업데이트
        DataUpdate();
        // 자신의 인덱스 번호 저장
        m_MyIndex                   = data.index;
        // Elevator cells have no level, so the level icon is switched off. Character cells switch
        // it on.
        Utility.Activate(m_LvIcon, false);
        // 버튼 클릭자에 메서드 포함
        okButton.onClick.AddListener(() => ItIsNotNew_Elevator());
    }

    /// <summary>
    /// Pet cells skip the type 10 check and the Pick subscription, and they receive no selection
    /// highlight.
    /// </summary>
    public void LoadPetSettingItem(DataPet data, Button okButton)
    {
        MainTitleUIManager.DataUpdate += DataUpdate;
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnActiveSceneChanged;
        // 데이터 입력
        m_DataPet                   = data;
        // 오브젝트 이미지 출력
        m_ObjectImage.sprite        = Resources.Load<Sprite>(m_DataPet.objectResources);

        // The pet image starts hidden. Only DataUpdate switches it on, and only once the shop data
        // marks the pet as sold out.
        Utility.Activate(m_ObjectImage.gameObject, false);
        // 최신 데이터로 업데이트
        DataUpdate();
        // 버튼 클릭자에 메서드 포함
        okButton.onClick.AddListener(() => ItIsNotNew_Pet());
    }

    // SettingButton을 클릭하면 해당 아이콘이 활성화
    private void Pick(int idx)
    {
        // Every subscribed cell receives the same broadcast id. Only the cell whose m_MyIndex
        // equals it shows the pick icon, and all others hide theirs, so at most one cell of a kind
        // is highlighted.
        if (m_MyIndex.CompareTo(idx) == 0)
        {
            Utility.Activate(m_PickIcon, true);
            return;
        }
        Utility.Activate(m_PickIcon, false);
    }

    /// <summary>
    /// Runs from the OK button listener and from the IsNewInactive_Character event. It writes
    /// "false" to the stored isNew field only while the loaded data still reports the item as new.
    /// </summary>
    private void ItIsNotNew_Character()
    {
        if (m_DataCharacter.isNew)
        {
            m_DataManager.WriteCharacterData(m_DataCharacter.UID, "isNew", "false");
        }
    }

    private void ItIsNotNew_Elevator()
    {
        if (m_DataElevator.isNew)
        {
            m_DataManager.WriteElevatorData(m_DataElevator.index, "isNew", "false");
        }
    }

    private void ItIsNotNew_Pet()
    {
        if (m_DataPet.isNew)
        {
            m_DataManager.WritePetData(m_DataPet.index, "isNew", "false");
        }
    }

    // 최신 데이터로 업데이트
    private void DataUpdate()
    {
        // Refreshes whichever data object was loaded. Only one of the three fields is set per
        // cell, so one branch does the work. isSoldOut comes from the shop entry with the same
        // type and id. For example, an owned character hides m_Unknown and enables the select
        // button, while an unowned one does the opposite.
        bool isSoldOut =    false;
        if(m_DataCharacter != null)
        {
            // Staff items skip the shop lookup, so their unknown, select and new state is left as
            // it is.
            if (m_DataCharacter.type.CompareTo((int)Define.Type.Staff) != 0)
            {
                isSoldOut           = m_DataManager.FindShopData(m_DataCharacter.type, m_DataCharacter.UID).isSoldOut;
                Utility.Activate(m_Unknown, !isSoldOut);    // 보유하면 비활성화
                Utility.Activate(m_SelectItem, isSoldOut);  // 보유하면 활성화
                Utility.Activate(m_IsNewIcon, m_DataCharacter.isNew);
                // The level badge path ends in the skill level, so a skill level of 3 loads
                // "Image/pop_common_lv_3".
                m_LevelImage.sprite = Resources.Load<Sprite>($"Image/pop_common_lv_{m_DataCharacter.GetSkillLevel}");
            }
        }
        
        if(m_DataElevator != null)
        {
            if (m_DataElevator.type.CompareTo((int)Define.Type.Staff) != 0)
            {
                isSoldOut           = m_DataManager.FindShopData(m_DataElevator.type, m_DataElevator.index).isSoldOut;
                Utility.Activate(m_Unknown, !isSoldOut);    // 보유하면 비활성화
                Utility.Activate(m_SelectItem, isSoldOut);  // 보유하면 활성화
                Utility.Activate(m_IsNewIcon, m_DataElevator.isNew);
            }
        }
        
        // Unlike the other branches, this one only ever switches the image on and the unknown
        // marker off. An unowned pet keeps the hidden state set in LoadPetSettingItem.
        if(m_DataPet != null)
        {
            // 보유하면 이미지 출력
            if (m_DataManager.FindShopData(m_DataPet.type, m_DataPet.index).isSoldOut)
            {
                Utility.Activate(m_ObjectImage.gameObject, true);
                Utility.Activate(m_Unknown, false);
            }
            Utility.Activate(m_IsNewIcon, m_DataPet.isNew);
        }
    }
}
