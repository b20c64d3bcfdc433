/*
 * Hosts the player-settings screen with a rolling tip line. InitializePlayerSettings remembers the
 * title state it was opened from, enters PlayerSettings_Main and sets up the main view and the
 * tip; closing returns to the remembered state. OK writes the character, elevator and pet choices
 * and refreshes the start panel, while escape closes without writing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSettings : InputManager {
    DataManager m_DataManager;
    MainTitleUIManager m_MainTitleUIManager;
    public SettingMainView m_SettingMainView;
    StartPanel m_StartPanel;

    public GameObject m_TipTextObject;
    public Text m_TipText;
    TextRolling m_TextRolling;
    [HideInInspector]
    public UseItemSettings m_CurrentRollingText;
    Vector2 m_RollingTipTextPos;
    Vector2 m_NotRollingTipTextPos;
    Vector2 m_RollingTipTextSize;
    Vector2 m_NotRollingTipTextSize;

    public float m_TextRollingSpeed;

    MainTitleUIManager.CurrentState m_PrevState;

    private void Awake() {
        m_DataManager = Singleton<GameManager>.instance.m_DataManager;
    }

    protected override void Update() {
        if(Singleton<MainTitleUIManager>.instance.GetCurrentState() != MainTitleUIManager.CurrentState.PlayerSettings_Main) {
            return;
        }

        base.Update();
    }

    public void InitializePlayerSettings() {
        // Saving the prior state lets CloseThePlayerSettings return to whichever screen opened
        // this one.
        m_PrevState = Singleton<MainTitleUIManager>.instance.GetCurrentState();
        Singleton<MainTitleUIManager>.instance.SetCurrentState(MainTitleUIManager.CurrentState.PlayerSettings_Main);

        m_EscapeDelegate = CloseThePlayerSettings;

        m_MainTitleUIManager = Singleton<MainTitleUIManager>.instance;
        m_TextRolling = new TextRolling();
        m_SettingMainView.InitializeSettingMainView();
        m_StartPanel = m_MainTitleUIManager.GetStartPanel();
        
        ShowTipText();
    }

    #region OnClick
    /// <summary>
    /// Restarts the main title music, saves all three slots, refreshes the start panel so it
    /// reflects them, then closes and stops the tip rolling.
    /// </summary>
    public void OnClickOKButton() {
        DontDestroySingleton<SoundManager>.Instance.StopBGM();
        DontDestroySingleton<SoundManager>.Instance.PlayBGM(DontDestroySingleton<SoundManager>.Instance.m_MainTitleBGM, 1.0f);

        m_SettingMainView.WriteCharacterSettings();
        m_SettingMainView.WriteElevatorSettings();
        m_SettingMainView.WritePetSettings();

        m_StartPanel.InitializeStartPanel();
        CloseThePlayerSettings();
        m_TextRolling.StopRolling();
    }

    void CloseThePlayerSettings() {
        Singleton<MainTitleUIManager>.instance.SetCurrentState(m_PrevState);
        Utility.Activate(gameObject, false);
    }
    #endregion

    public void ShowTipText() {
        if(!Utility.IsActive(m_TipTextObject)) {
            Utility.Activate(m_TipTextObject, true);
        }

        StartCoroutine(m_TextRolling.CoTextRolling(m_TipText, GetTipText(), new Quaternion(8f, 4.5f, 83f, 78f)));
    }

    public void StopRolling() {
        m_TextRolling.StopRolling();
        Utility.Activate(m_TipTextObject, false);
    }

    string GetTipText() {
        string tipText = string.Empty;
        // Random.Range with ints excludes the upper bound, so random is 0, 1 or 2 and picks one of
        // three Tip entries.
        int random = Random.Range(0, 3);

        tipText = m_DataManager.FindETCData((int)Define.Type.Tip, random).GetDescription;


        return tipText;
    }
}
