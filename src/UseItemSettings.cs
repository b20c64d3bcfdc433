/*
 * Detail panel for one kind of setting, chosen by the GameObject's name: "CharacterSetting",
 * "ElevatorSetting" or "PetSetting". Awake builds one SettingItem cell per data entry in the
 * scroll grid and wires each cell's click to OnClickSettingItem. Opening or clicking an item loads
 * its icons, name and description. It also raises the static Pick event so the matching cell is
 * highlighted, and starts a rolling skill description. PlayerSettings.m_CurrentRollingText records
 * which panel's rolling coroutine is running, so that it can be stopped first. OK commits an owned
 * selection to CurrentSettings, and closing raises the isNew events before returning to the main
 * settings view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UseItemSettings : InputManager
{
    private DataManager         m_DataManager;
    private PlayerSettings      m_PlayerSettings;

    public SettingMainView      m_SettingMainView;

    private DataCharacter       m_DataCharacter;
    private DataElevator        m_DataElevator;
    private DataPet             m_DataPet;
    private DataSkill           m_DataSkill;

    private string              m_ObjectType;
    public  Image               m_ObjectIcon;
    public  Image               m_NameImage;
    public  Text                m_Description;

    private TextRolling         m_SkillDescRolling;

    public  Image               m_RollingSkillIcon;

    public  RectTransform       m_ScrollViewRect;
    public  Transform           m_SelectScroll;

    public  Image               m_SkillIcon;
    public  Text                m_SkillNameText;
    public  Image               m_SkillNameImage;
    public  Text                m_SkillDescText;

    private GridLayoutGroup     m_GridLayoutGroup;
    public  GameObject          m_IsNew;
    public  Button              m_OKButton;

    /// <summary>
    /// Pick carries the selected item's id, which is a character UID or an elevator index, to every
    /// subscribed SettingItem.
    /// </summary>
    public delegate void PickHandler (int idx);
    public delegate void IsNewHandler ();

    public static event PickHandler Pick;

    public static event IsNewHandler IsNewInactive_Character;

    public static event IsNewHandler IsNewInactive_Elevator;

    void Awake()
    {
        m_DataManager       = GameManager.instance.m_DataManager;

        m_PlayerSettings    = MainTitleUIManager.instance.GetPlayerSetting();

        m_GridLayoutGroup   = m_SelectScroll.GetComponent<GridLayoutGroup>();

        m_OKButton.onClick.AddListener(() => OnClickQuitSetting());

        m_SkillDescRolling  = new TextRolling();

        LoadItems();
    }

    /// <summary>
    /// Input from the base class is processed only while the UI is in the PlayerSettings state, so
    /// the panel ignores input under other screens.
    /// </summary>
    protected override void Update()
    {
        if (MainTitleUIManager.instance.GetCurrentState() != MainTitleUIManager.CurrentState.PlayerSettings)
            return;

        base.Update();
    }

    /// <summary>
    /// The cells are built once, in Awake. The grid is sized afterwards, and it is sized again
    /// whenever a character or elevator setting is opened.
    /// </summary>
    private void LoadItems()
    {
        switch (gameObject.name)
        {
            case "CharacterSetting":
                LoadCharacter();
                break;
            case "ElevatorSetting":
                LoadElevator();
                break;
            case "PetSetting":
                LoadPet();
                break;
            default:
                break;
        }
        SetGridSize();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void LoadCharacter()
    {
        Dictionary<int, DataCharacter> characters   
            = m_DataManager.FindCharacters();

        // Entries are fetched by the loop counter, so the data ids must run consecutively from 0
        // to Count - 1. dataChar is declared inside the loop, so each click listener captures its
        // own item's UID.
        for (int i = 0; i < characters.Count; i++)
        {
            DataCharacter dataChar  
                = m_DataManager.FindCharacterData(i);

            GameObject prefab       
                = Resources.Load("Prefabs/UI/Main/PlayerSettings/SettingItem") as GameObject;

            GameObject instance     
                = Instantiate(prefab, m_SelectScroll);

            SettingItem item        
                = instance.GetComponent<SettingItem>();
            item.LoadCharacterSettingItem(dataChar, m_OKButton);
            // SettingItem을 클릭하면 실행됨
            item.GetComponent<Button>().onClick.AddListener(() => OnClickSettingItem(dataChar.UID));
        }
    }

    private void LoadElevator()
    {
        Dictionary<int, DataElevator> elevators 
            = m_DataManager.FindElevators();

        for (int i = 0; i < elevators.Count; i++)
        {
            DataElevator dataElevator 
                = m_DataManager.FindElevatorData(i);

            GameObject prefab 
                = Resources.Load("Prefabs/UI/Main/PlayerSettings/SettingItem") as GameObject;

            GameObject instance 
                = Instantiate(prefab, m_SelectScroll);

            SettingItem item 
                = instance.GetComponent<SettingItem>();
            // Elevator cells also receive the grid layout, because their images are sized from its
            // cell size.
            item.LoadElevatorSettingItem(dataElevator, m_OKButton, m_GridLayoutGroup);
            // SettingItem을 클릭하면 실행됨
            item.GetComponent<Button>().onClick.AddListener(() => OnClickSettingItem(dataElevator.index));
        }
    }

    private void LoadPet()
    {
        Dictionary<int, DataPet> pets
            = m_DataManager.FindPets();

        for (int i = 0; i < pets.Count; i++)
        {
            DataPet dataPet
                = m_DataManager.FindPetData(i);

            // Pet cells come from a different prefab but still need a SettingItem component.
            GameObject prefab
                = Resources.Load("Prefabs/UI/Main/PlayerSettings/SelectItem") as GameObject;

            GameObject instance
                = Instantiate(prefab, m_SelectScroll);

            SettingItem item
                = instance.GetComponent<SettingItem>();
            item.LoadPetSettingItem(dataPet, m_OKButton);
            // SettingItem을 클릭하면 실행됨
            item.GetComponent<Button>().onClick.AddListener(() => OnClickSettingItem(dataPet.index));
        }
    }

    // selectItem 클릭 시
    public  void InitializeCharacterSetting(DataCharacter data)
    {
        // The escape handler is assigned only when none is set yet, so repeated opening keeps the
        // first assignment.
        if (m_EscapeDelegate == null)
        {
            m_EscapeDelegate    = CloseTheSettings;
        }
        MainTitleUIManager.instance.SetCurrentState(MainTitleUIManager.CurrentState.PlayerSettings);
        // Refreshes every subscribed cell's ownership and new markers before the panel is shown.
        MainTitleUIManager.AllDataUpdate();
        m_ObjectIcon.sprite         = Resources.Load<Sprite>(data.objectResources);
        m_SkillIcon.sprite          = Resources.Load<Sprite>(m_DataManager.FindSkillData(data.type, data.UID).resources);
        m_NameImage.sprite = Resources.Load<Sprite>(data.GetNameResources);
        m_NameImage.SetNativeSize();
        m_Description.text          = data.GetDescription;

        m_DataCharacter             = data;

        // Pick is raised without a null check, so at least one SettingItem must be subscribed at
        // this point.
        Pick(data.UID);
        ChangeSkillDesc(data.type, data.UID);
        SetGridSize();
    }

    public void InitializeElevatorSetting(DataElevator data)
    {
        if (m_EscapeDelegate == null)
        {
            m_EscapeDelegate = CloseTheSettings;
        }
        MainTitleUIManager.instance.SetCurrentState(MainTitleUIManager.CurrentState.PlayerSettings);
        MainTitleUIManager.AllDataUpdate();
        m_ObjectIcon.sprite         = Resources.Load<Sprite>(data.objectResources);
        m_ObjectIcon.SetNativeSize();
        m_SkillIcon.sprite          = Resources.Load<Sprite>(m_DataManager.FindSkillData(data.type, data.index).resources);
        m_NameImage.sprite = Resources.Load<Sprite>(data.GetNameResources);
        m_NameImage.SetNativeSize();
        m_Description.text          = data.GetDescription;

        m_DataElevator              = data;

        Pick(data.index);
        ChangeSkillDesc(data.type, data.index);
        SetGridSize();
    }

    /// <summary>
    /// Pets only set the icon and the current data. There is no escape handler, state change,
    /// highlight or skill text.
    /// </summary>
    public void InitializePetSetting(DataPet data)
    {
        MainTitleUIManager.AllDataUpdate();
        m_ObjectIcon.sprite         = Resources.Load<Sprite>(data.objectResources);

        m_DataPet                   = data;
    }

    // 스크롤뷰 셀 크기 수정
    private void SetGridSize()
    {
        // The scroll view takes 80% of its parent's width, and its height is 63.13% of that width.
        // For a parent 1000 wide this gives 800 by 505.04.
        float width         = (m_ScrollViewRect.parent.GetComponent<RectTransform>().rect.width / 100) * 80; // 80%
        float height        = (width /100) * 63.13f; // 684 : 432
        m_ScrollViewRect.sizeDelta     = new Vector2(width, height);

        // The cell width is 21.8% of the scroll view's rect width, and the cell height is 127.45%
        // of the cell width. If the rect is 800 wide, a cell is 174.4 by about 222.27. The spacing
        // is 11% of the cell width and 5.1% of the cell height, computed through
        // Utility.GetPercentOfTotalValue.
        float cellWidth     = (m_ScrollViewRect.rect.width / 100) * 21.8f;
        float cellHeight    = (float)((cellWidth / 100) * 127.45);
        m_GridLayoutGroup.cellSize     = new Vector2(cellWidth, cellHeight);

        float spaceX        = Utility.GetPercentOfTotalValue(cellWidth, 11f);
        float spaceY        = Utility.GetPercentOfTotalValue(cellHeight, 5.1f);
        m_GridLayoutGroup.spacing      = new Vector2(spaceX, spaceY);
    }

    // 클릭했을 때 ObjectIcon 이미지와 TextName 변경
    public  void OnClickSettingItem(int idx)
    {
        string hiddenImagePath  = string.Empty;
        switch (gameObject.name)
        {
            case "CharacterSetting":
                // For characters and elevators, the clicked item becomes the panel's current data
                // even when it is not owned. OnClickQuitSetting checks ownership later.
                Pick(idx);
                m_DataCharacter     = m_DataManager.FindCharacterData(idx);
                m_ObjectIcon.sprite = Resources.Load<Sprite>(m_DataCharacter.objectResources);
                m_SkillIcon.sprite  = Resources.Load<Sprite>(m_DataManager.FindSkillData(m_DataCharacter.type, m_DataCharacter.UID).resources);
                m_NameImage.sprite = Resources.Load<Sprite>(m_DataCharacter.GetNameResources);
                m_NameImage.SetNativeSize();
                m_Description.text  = m_DataCharacter.GetDescription;
                ChangeSkillDesc(m_DataCharacter.type, m_DataCharacter.UID);
                break;
            case "ElevatorSetting":
                Pick(idx);
                m_DataElevator      = m_DataManager.FindElevatorData(idx);
                m_ObjectIcon.sprite = Resources.Load<Sprite>(m_DataElevator.objectResources);
                m_ObjectIcon.SetNativeSize();
                m_SkillIcon.sprite  = Resources.Load<Sprite>(m_DataManager.FindSkillData(m_DataElevator.type, m_DataElevator.index).resources);
                m_NameImage.sprite = Resources.Load<Sprite>(m_DataElevator.GetNameResources);
                m_NameImage.SetNativeSize();
                m_Description.text  = m_DataElevator.GetDescription;
                ChangeSkillDesc(m_DataElevator.type, m_DataElevator.index);
                break;
            case "PetSetting":
                DataPet petData     = m_DataManager.FindPetData(idx);
                // An unowned pet only shows the "Image/sign2" placeholder and leaves m_DataPet
                // unchanged, so OK keeps the last owned or opened pet.
                if (m_DataManager.FindShopData(petData.type, petData.index).isSoldOut)    // 보유
                {
                    m_DataPet       = petData;
                    hiddenImagePath = m_DataPet.objectResources;
                }
                else                                                                      // 미보유
                {
                    hiddenImagePath = "Image/sign2";
                }
                m_ObjectIcon.sprite = Resources.Load<Sprite>(hiddenImagePath);
                break;
            default:
                break;
        }
    }

    private void ChangeSkillDesc(int type, int index)
    {
        // The shared rolling text may belong to another panel. It is stopped before this panel
        // starts its own coroutine, so that only one description rolls at a time.
        if(m_PlayerSettings.m_CurrentRollingText != null)
        {
            Debug.Log("m_PlayerSettings.m_CurrentRollingText.StopSkillDesc()");
            m_PlayerSettings.m_CurrentRollingText.StopSkillDesc();
        }
        
        DataSkill data      = m_DataManager.FindSkillData(type, index);
        string description  = string.Empty;

        m_RollingSkillIcon.sprite   = Resources.Load<Sprite>(data.resources);
        // description is overwritten two lines later, so the skill's GetDescription is what
        // finally rolls into m_SkillDescText.
        description             = data.name;
        m_SkillNameImage.sprite = Resources.Load<Sprite>(data.GetSkillNameResources);
        m_SkillNameImage.SetNativeSize();
        description             = data.GetDescription;
        
        StartCoroutine(m_SkillDescRolling.CoTextRolling(m_SkillDescText, description, new Quaternion(2.5f, 0, 92.0f, 92.0f)));

        // Records this panel as the owner of the running coroutine, so that the next
        // ChangeSkillDesc or CloseTheSettings can stop it.
        m_PlayerSettings.m_CurrentRollingText = this;
    }

    public void StopSkillDesc()
    {
        // Stops every coroutine on this panel, not only the rolling text.
        StopAllCoroutines();
    }

    // OK버튼 클릭 시
    public void OnClickQuitSetting()
    {
        // For characters and elevators, the selection is committed only if the shop marks it as
        // sold out, so an unowned click never becomes the current setting. Pets are committed
        // without that check.
        switch (gameObject.name)
        {
            case "CharacterSetting":
                if (m_DataManager.FindShopData(m_DataCharacter.type, m_DataCharacter.UID).isSoldOut)
                {
                    m_SettingMainView.m_CurrentSettings.UpdateCharacterData(m_DataCharacter);
                }
                break;
            case "ElevatorSetting":
                if (m_DataManager.FindShopData(m_DataElevator.type, m_DataElevator.index).isSoldOut)
                {
                    m_SettingMainView.m_CurrentSettings.UpdateElevatorData(m_DataElevator);
                }
                break;
            case "PetSetting":
                m_SettingMainView.m_CurrentSettings.UpdatePetData(m_DataPet);
                break;
            default:
                break;
        }
        // OK always closes the panel, whether or not anything was committed.
        CloseTheSettings();
    }
    // 서브웨이의 ESC버튼
    public void CloseTheSettings()
    {
        MainTitleUIManager.instance.SetCurrentState(MainTitleUIManager.CurrentState.PlayerSettings_Main);
        switch (gameObject.name)
        {
            case "CharacterSetting":
                // Every subscribed cell of this kind clears its stored isNew flag. The event is
                // invoked without a null check.
                IsNewInactive_Character.Invoke();
                break;
            case "ElevatorSetting":
                IsNewInactive_Elevator.Invoke();
                break;
            case "PetSetting":
                break;
            default:
                break;
        }

        if (Utility.IsActive(m_IsNew))
        {
            Utility.Activate(m_IsNew, false);
        }
     
        // The detail panel is hidden and the main settings view is shown again, which reverses the
        // state set when the panel opened.
        Utility.Activate(gameObject, false);
        Utility.Activate(m_SettingMainView.gameObject, true);
        if(m_PlayerSettings.m_CurrentRollingText != null)
        {
            m_PlayerSettings.m_CurrentRollingText.StopSkillDesc();
        }
        m_PlayerSettings.ShowTipText();
    }
}
