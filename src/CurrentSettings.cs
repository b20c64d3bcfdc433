/*
 * Drives the player-settings preview of the character, elevator and pet in use. Awake reads the
 * current selections from the shared DataManager, builds one SettingSkill panel per slot and sizes
 * the character and elevator object arrays. InitializeCurrentSettings must come after Awake: it
 * fills those arrays with hidden prefab instances, then runs the three Update methods to show the
 * current choices. The Update methods are also the path for switching a selection: they swap which
 * instance is shown, clear the slot's isNew flag and refresh its skill icon, name and data. The
 * character's transform is kept as a child of the active elevator.
 */
using UnityEngine;

public class CurrentSettings : MonoBehaviour {
    DataManager m_DataManager;
    /// <summary>
    /// Per-slot view data as used here: settingSkill and its parent settingSkillTr, the parent tr
    /// for spawned objects, and, for character and elevator, a count and an objects array indexed
    /// by data UID or index.
    /// </summary>
    public Settings m_Character;
    public Settings m_Elevator;
    public Settings m_Pet;
    /// <summary>
    /// Current selections; the Update methods replace these, and their UID or index picks which
    /// entry of the objects arrays is shown.
    /// </summary>
    [HideInInspector]
    public DataCharacter m_CurrentlyUseCharacter;
    [HideInInspector]
    public DataElevator m_CurrentlyUseElevator;
    [HideInInspector]
    public DataPet m_CurrentlyUsePet;

    /// <summary>
    /// Detail panels opened by the Initialize*Setting methods; each also carries the m_IsNew marker
    /// that the Update methods turn on when a slot's isNew flag is set.
    /// </summary>
    public UseItemSettings m_CharacterSetting;
    public UseItemSettings m_ElevatorSetting;
    public UseItemSettings m_PetSetting;

    public Transform m_SkillPopupTr;

    /// <summary>
    /// Order matters here: the current selections must be resolved before SettingSkillsLoad looks
    /// up their skills, and the counts fix the sizes of the objects arrays that
    /// InstantiateCharacter and InstantiateElevator later fill.
    /// </summary>
    private void Awake() {
        m_DataManager = Singleton<GameManager>.instance.m_DataManager;
        m_CurrentlyUseCharacter = m_DataManager.FindCharacterData(m_DataManager.GetCurrentlyCharacter);
        m_CurrentlyUseElevator = m_DataManager.FindElevatorData(m_DataManager.GetCurrentlyElevator);
        m_CurrentlyUsePet = m_DataManager.FindPetData(m_DataManager.GetCurrentlyPet);

        SettingSkillsLoad();
        GetCharacterCount();
        GetElevatorCount();
    }

    /// <summary>
    /// Instantiates the same SettingSkill prefab three times, once under each slot's
    /// settingSkillTr, and seeds each copy with the skill of the current selection: the character
    /// by type and UID, the elevator by type and index, the pet by the Pet type and index.
    /// </summary>
    void SettingSkillsLoad() {
        GameObject prefab = Resources.Load("Prefabs/UI/Main/PlayerSettings/SettingSkill") as GameObject;
        m_Character.settingSkill = Instantiate(prefab, m_Character.settingSkillTr).GetComponent<SettingSkill>();
        m_Character.settingSkill.InitializeSettingSkill(m_DataManager.FindSkillData(m_CurrentlyUseCharacter.type, m_CurrentlyUseCharacter.UID), m_SkillPopupTr);
        
        prefab = Resources.Load("Prefabs/UI/Main/PlayerSettings/SettingSkill") as GameObject;
        m_Elevator.settingSkill = Instantiate(prefab, m_Elevator.settingSkillTr).GetComponent<SettingSkill>();
        m_Elevator.settingSkill.InitializeSettingSkill(m_DataManager.FindSkillData(m_CurrentlyUseElevator.type, m_CurrentlyUseElevator.index), m_SkillPopupTr);

        prefab = Resources.Load("Prefabs/UI/Main/PlayerSettings/SettingSkill") as GameObject;
        m_Pet.settingSkill = Instantiate(prefab, m_Pet.settingSkillTr).GetComponent<SettingSkill>();
        m_Pet.settingSkill.InitializeSettingSkill(m_DataManager.FindSkillData((int)Define.Type.Pet, m_CurrentlyUsePet.index), m_SkillPopupTr);
    }

    /// <summary>
    /// Counts character entries from index 0 up to, not including, the first Staff-type entry; for
    /// example types [normal, normal, Staff, normal] give 2, and the trailing entry is not counted.
    /// The objects array is then allocated with that length.
    /// </summary>
    void GetCharacterCount() {
        for(int i = 0; i < m_DataManager.FindCharacters().Count; i++) {
            if(m_DataManager.FindCharacterData(i).type == (int)Define.Type.Staff) {
                break;
            }
            m_Character.count++;
        }

        m_Character.objects = new GameObject[m_Character.count];
    }

    /// <summary>
    /// Same prefix count as GetCharacterCount, taken over the elevator list.
    /// </summary>
    void GetElevatorCount() {
        for(int i = 0; i < m_DataManager.FindElevators().Count; i++) {
            if(m_DataManager.FindElevatorData(i).type == (int)Define.Type.Staff) {
                break;
            }
            m_Elevator.count++;
        }

        m_Elevator.objects = new GameObject[m_Elevator.count];
    }

    /// <summary>
    /// Instantiation comes first because the Update calls index the objects arrays by the current
    /// selection; passing the current data makes each Update re-show the existing choice.
    /// </summary>
    public void InitializeCurrentSettings() {
        InstantiateCharacter();
        InstantiateElevator();
        
        UpdateCharacterData(m_CurrentlyUseCharacter);
        UpdateElevatorData(m_CurrentlyUseElevator);
        UpdatePetData(m_CurrentlyUsePet);
    }

    void InstantiateCharacter() {
        GameObject prefab;
        int type = m_DataManager.GetCharacterType;

        // Only empty slots are filled, so a second call adds instances for newly qualifying
        // entries without duplicating existing ones. An entry qualifies when it is not Staff and
        // its shop entry has isSoldOut set; other slots stay null.
        for(int i = 0; i < m_Character.count; i++) {
            if(m_Character.objects[i] == null &&
                m_DataManager.FindCharacterData(i).type != (int)Define.Type.Staff && 
                m_DataManager.FindShopData(type, i).isSoldOut == true ){
                prefab = Resources.Load("Prefabs/Character/" + m_DataManager.FindCharacterData(i).name) as GameObject;

                m_Character.objects[i] = Instantiate(prefab, m_Character.tr);
                // New instances start hidden; UpdateCharacterData shows only the one matching the
                // current selection.
                Utility.Activate(m_Character.objects[i], false);
            }
        }
    }

    void InstantiateElevator() {
        GameObject prefab;
        int type = m_DataManager.GetElevatorType;

        for(int i = 0; i < m_Elevator.count; i++) {
            if(m_Elevator.objects[i] == null
                && m_DataManager.FindElevatorData(i).type != (int)Define.Type.Staff
                && m_DataManager.FindShopData(type, i).isSoldOut == true) {
                // Elevator prefabs are numbered from one: data index 0 loads Elevator1, and index
                // 2 loads Elevator3.
                prefab = Resources.Load("Prefabs/Elevator/Elevator" + (m_DataManager.FindElevatorData(i).index + 1).ToString()) as GameObject;

                m_Elevator.objects[i] = Instantiate(prefab, m_Elevator.tr);
                Utility.Activate(m_Elevator.objects[i], false);
            }
        }
    }

    public void InitializeCharacterSetting() {
        Utility.Activate(m_CharacterSetting.gameObject, true);
        m_CharacterSetting.InitializeCharacterSetting(m_CurrentlyUseCharacter);
    }

    public void InitializeElevatorSetting() {
        Utility.Activate(m_ElevatorSetting.gameObject, true);
        m_ElevatorSetting.InitializeElevatorSetting(m_CurrentlyUseElevator);
    }

    public void InitializePetSetting() {
        Utility.Activate(m_PetSetting.gameObject, true);
        m_PetSetting.InitializePetSetting(m_CurrentlyUsePet);
    }

    /// <summary>
    /// Hides the previously current instance before reassigning, then shows the new one; swapping
    /// these steps would leave the old one visible. When data is already current, as from
    /// InitializeCurrentSettings, the same object is hidden and then shown again.
    /// </summary>
    public void UpdateCharacterData(DataCharacter data) {
        Utility.Activate(m_Character.objects[m_CurrentlyUseCharacter.UID], false);
        m_CurrentlyUseCharacter = data;
        Utility.Activate(m_Character.objects[m_CurrentlyUseCharacter.UID], true);

        int type = m_DataManager.GetCharacterType;
        // The flag is cleared in saved data as soon as the marker is shown, so only the first
        // Update after the flag is set turns the marker on.
        if(m_DataManager.FindPlayerSettingsData(type).isNew == true) {
            Utility.Activate(m_CharacterSetting.m_IsNew, true);
            m_DataManager.WritePlayerSettingsData(type, "isNew", "false");
        }

        DataSkill dataSkill = m_DataManager.FindSkillData(type, m_CurrentlyUseCharacter.UID);

        // Icon and name sprites are reloaded by resource path; the name image is set to its native
        // size first and then re-anchored and rescaled by its helper components, in that order.
        m_Character.settingSkill.m_SkillIcon.sprite = Resources.Load<Sprite>(dataSkill.resources);
        m_Character.settingSkill.m_SkillName.sprite = Resources.Load<Sprite>(dataSkill.GetSkillNameResources);
        m_Character.settingSkill.m_SkillName.SetNativeSize();
        m_Character.settingSkill.m_SkillName.GetComponent<SetAutoAnchorsStretch>().SetAnchorsStretch();
        m_Character.settingSkill.m_SkillName.GetComponent<SetSizeAccordingToResolution>().SizeAccordingToResolution();

        m_Character.settingSkill.UpdateSkillData(dataSkill, data);
    }

    public void UpdateElevatorData(DataElevator data) {
        Utility.Activate(m_Elevator.objects[m_CurrentlyUseElevator.index], false);
        m_CurrentlyUseElevator = data;
        Utility.Activate(m_Elevator.objects[m_CurrentlyUseElevator.index], true);

        int type = m_DataManager.GetElevatorType;
        if(m_DataManager.FindPlayerSettingsData(type).isNew == true) {
            Utility.Activate(m_ElevatorSetting.m_IsNew, true);
            m_DataManager.WritePlayerSettingsData(type, "isNew", "false");
        }

        // The character transform is moved out from under the elevator while the elevator's skill
        // UI refreshes, then reattached under m_Elevator.tr at the new elevator's characterSetPos,
        // so the character sits at each elevator's own offset; the Vector2 sets local z to 0.
        m_Character.tr.SetParent(transform);

        DataSkill dataSkill = m_DataManager.FindSkillData(type, m_CurrentlyUseElevator.index);

        m_Elevator.settingSkill.m_SkillIcon.sprite = Resources.Load<Sprite>(dataSkill.resources);
        m_Elevator.settingSkill.m_SkillName.sprite = Resources.Load<Sprite>(dataSkill.GetSkillNameResources);
        m_Elevator.settingSkill.m_SkillName.SetNativeSize();
        m_Elevator.settingSkill.m_SkillName.GetComponent<SetAutoAnchorsStretch>().SetAnchorsStretch();
        m_Elevator.settingSkill.m_SkillName.GetComponent<SetSizeAccordingToResolution>().SizeAccordingToResolution();

        m_Elevator.settingSkill.UpdateSkillData(dataSkill, null);

        m_Character.tr.SetParent(m_Elevator.tr);
        m_Character.tr.localPosition = new Vector2(m_CurrentlyUseElevator.characterSetPos.x, m_CurrentlyUseElevator.characterSetPos.y);
    }

    /// <summary>
    /// Unlike the character and elevator, the pet has no spawned instances: only its skill panel
    /// and m_Pet.itemImage, loaded from data.objectResources, change.
    /// </summary>
    public void UpdatePetData(DataPet data) {
        m_CurrentlyUsePet = data;

        int type = m_DataManager.GetPetType;
        if(m_DataManager.FindPlayerSettingsData(type).isNew == true) {
            Utility.Activate(m_PetSetting.m_IsNew, true);
            m_DataManager.WritePlayerSettingsData(type, "isNew", "false");
        }

        DataSkill dataSkill = m_DataManager.FindSkillData((int)Define.Type.Pet, m_CurrentlyUsePet.index);

        m_Pet.settingSkill.m_SkillIcon.sprite = Resources.Load<Sprite>(dataSkill.resources);
        m_Pet.settingSkill.m_SkillName.sprite = Resources.Load<Sprite>(dataSkill.GetSkillNameResources);
        m_Pet.settingSkill.m_SkillName.SetNativeSize();
        m_Pet.settingSkill.m_SkillName.GetComponent<SetAutoAnchorsStretch>().SetAnchorsStretch();
        m_Pet.settingSkill.m_SkillName.GetComponent<SetSizeAccordingToResolution>().SizeAccordingToResolution();
        m_Pet.settingSkill.UpdateSkillData(dataSkill, null);

        m_Pet.itemImage.sprite = Resources.Load<Sprite>(data.objectResources);
    }
}
