/*
 * Main settings screen that turns the current selections into persisted user data. Awake caches
 * the DataManager and finds the Player_Main and PlayerSettingsButton objects in the scene. The
 * Write methods store the UID or index chosen in CurrentSettings under a user data key, and the
 * character version also pushes the new name and head image to the two cached objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingMainView : MonoBehaviour
{
    private DataManager         m_DataManager;

    public CurrentSettings      m_CurrentSettings;

    public SettingButtons       m_SettingButtons;

    private Player_Main         m_Player_Main;
    private PlayerSettingsButton m_PlayerSettingsButton;

    void Awake()
    {
        m_DataManager   = GameManager.instance.m_DataManager;
        m_Player_Main   = FindObjectOfType<Player_Main>();
        m_PlayerSettingsButton       = FindObjectOfType<PlayerSettingsButton>();
    }

    public void InitializeSettingMainView()
    {
        m_SettingButtons.UpdateData();
        m_CurrentSettings.InitializeCurrentSettings();
    }

    /// <summary>
    /// The character UID is stored as a string. The player and the settings button are then updated
    /// right away from the same current character.
    /// </summary>
    public void WriteCharacterSettings()
    {
        m_DataManager.WriteUserData("currentlyCharacter", m_CurrentSettings.m_CurrentlyUseCharacter.UID.ToString());
        m_Player_Main.CharacterUpdate(m_CurrentSettings.m_CurrentlyUseCharacter.name);
        m_PlayerSettingsButton.CharacterUpdate(m_CurrentSettings.m_CurrentlyUseCharacter.headResources);
    }

    public void WriteElevatorSettings()
    {
        m_DataManager.WriteUserData("currentlyElevator", m_CurrentSettings.m_CurrentlyUseElevator.index.ToString());
    }

    public void WritePetSettings()
    {
        m_DataManager.WriteUserData("currentlyPet", m_CurrentSettings.m_CurrentlyUsePet.index.ToString());
    }
}
