/*
 * Shows the new marker on the button that opens player settings, and opens that screen. The marker
 * follows the saved isNew flag of the PlayerSettings entry and is rechecked on each
 * MainTitleUIManager.DataUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSettingsButton : MonoBehaviour {
    DataManager m_DataManager;
    public GameObject m_IsNew;
    public Image m_CurrentlyCharacter;

    public void InitializePlayerSettingsButton() {
        m_DataManager = Singleton<GameManager>.instance.m_DataManager;

        MainTitleUIManager.DataUpdate += ItIsNew;
        ItIsNew();
    }

    /// <summary>
    /// Unsubscribes so the static event no longer calls a destroyed button.
    /// </summary>
    private void OnDestroy() {
        MainTitleUIManager.DataUpdate -= ItIsNew;
    }

    public void ItIsNew() {
        bool isNew = m_DataManager.FindPlayerSettingsData((int)Define.Type.PlayerSettings).isNew;
        Utility.Activate(m_IsNew, isNew);
    }

    public void CharacterUpdate(string resPath) {
        m_CurrentlyCharacter.sprite = Resources.Load<Sprite>(resPath);
        m_CurrentlyCharacter.SetNativeSize();
    }

    public void OnClickOpenThePlayerSettings() {
        m_DataManager.WritePlayerSettingsData((int)Define.Type.PlayerSettings, "isNew", "false");
        Utility.Activate(m_IsNew, false);
        // The screen is activated before its initializer runs, since that starts a coroutine,
        // which Unity will not start on an inactive object.
        Utility.Activate(MainTitleUIManager.instance.GetPlayerSetting().gameObject, true);
        MainTitleUIManager.instance.GetPlayerSetting().InitializePlayerSettings();
    }
}
