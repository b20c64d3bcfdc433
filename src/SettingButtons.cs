/*
 * Handles the three setting buttons of the player-settings main view: each hides that view and
 * opens the matching detail panel through CurrentSettings, and the character and elevator buttons
 * also stop the tip text rolling.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingButtons : MonoBehaviour {
    PlayerSettings m_PlayerSettings;
    public CurrentSettings m_CurrentSettings;

    /// <summary>
    /// Fetched in Awake, so MainTitleUIManager must already hold the PlayerSettings instance when
    /// this object wakes.
    /// </summary>
    private void Awake() {
        m_PlayerSettings = Singleton<MainTitleUIManager>.instance.GetPlayerSetting();
    }

    public void UpdateData() {
        
    }

    public void OnClickCharacterSettings() {
        Utility.Activate(m_PlayerSettings.m_SettingMainView.gameObject, false);

        m_CurrentSettings.InitializeCharacterSetting();
        m_PlayerSettings.StopRolling();
    }

    public void OnClickElevatorSettings() {
        Utility.Activate(m_PlayerSettings.m_SettingMainView.gameObject, false);

        m_CurrentSettings.InitializeElevatorSetting();
        m_PlayerSettings.StopRolling();
    }

    public void OnClickPetSettings() {
        Utility.Activate(m_PlayerSettings.m_SettingMainView.gameObject, false);

        m_CurrentSettings.InitializePetSetting();
    }
}
