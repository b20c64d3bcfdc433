using UnityEngine;

/// <summary>
/// The title screen's UI: its current state, its panels, and the data update event of the shop and
/// the loadout.
/// </summary>
public class MainTitleUIManager : Singleton<MainTitleUIManager>
{
    public enum CurrentState
    {
        Lobby,
        MainMenu,
        Option,
        Record,
        Shop,
        ShopPopup,
        PlayerSettings,
        PlayerSettings_Main,
        Tutorial
    }

    /// <summary>
    /// The field names that DataManager's Write methods compare.
    /// </summary>
    public static class DataKey
    {
        public const string myCoin = "myCoin";
        public const string myDia = "myDia";
        public const string isNew = "isNew";
        public const string isSoldOut = "isSoldOut";
        public const string price = "price";
        public const string skillLevel = "skillLevel";
        public const string currentCount = "currentCount";
    }

    /// <summary>
    /// Cards, loadout items and badges refresh themselves when this is raised.
    /// </summary>
    public static event System.Action DataUpdate;

    // The title scene's panels.
    public MainTopBarPanel m_MainTopBarPanel;
    public StartPanel m_StartPanel;
    public RecordPanel m_RecordPanel;
    public OptionPanel m_OptionPanel;
    public ShopPanel m_ShopPanel;
    public PlayerSettings m_PlayerSettings;
    public PlayerSettingsButton m_PlayerSettingsButton;
    public NoticePanel m_NoticePanel;
    public TutorialManager m_TutorialManager;

    private CurrentState m_CurrentState = CurrentState.Lobby;

    /// <summary>
    /// Starts the panels that are shown from the first frame; the tutorial only on the first run.
    /// </summary>
    private void Start()
    {
        SoundManager.Instance.PlayBGM(SoundManager.Instance.m_MainTitleBGM, 1f);

        m_MainTopBarPanel.LanguageSettings();
        m_MainTopBarPanel.MainTopBarPanelInitialization();
        m_PlayerSettingsButton.InitializePlayerSettingsButton();
        m_StartPanel.InitializeStartPanel();
        m_NoticePanel.NoticeInitialization();

        // DataManager.TestReset sets "TUTORIAL" back to 0, which shows the tutorial again.
        if (PlayerPrefs.GetInt("TUTORIAL", 0) == 0)
        {
            PlayerPrefs.SetInt("TUTORIAL", 1);
            Utility.Activate(m_TutorialManager.gameObject, true);
            m_TutorialManager.LanguageSettings();
            m_TutorialManager.InitializeTutorialManager();
        }
    }

    public static void AllDataUpdate()
    {
        if (DataUpdate != null)
        {
            DataUpdate();
        }
    }

    public CurrentState GetCurrentState()
    {
        return m_CurrentState;
    }

    public void SetCurrentState(CurrentState state)
    {
        m_CurrentState = state;
    }

    public MainTopBarPanel GetMainTopBarPanel()
    {
        return m_MainTopBarPanel;
    }

    public OptionPanel GetOptionPanel()
    {
        return m_OptionPanel;
    }

    public ShopPanel GetShopPanel()
    {
        return m_ShopPanel;
    }

    public StartPanel GetStartPanel()
    {
        return m_StartPanel;
    }

    public PlayerSettings GetPlayerSetting()
    {
        return m_PlayerSettings;
    }

    public void OpenTheRecordPanel()
    {
        Utility.Activate(m_RecordPanel.gameObject, true);
        m_RecordPanel.InitializeRecordPanel();
    }

    public void OpenTheOptionPanel()
    {
        Utility.Activate(m_OptionPanel.gameObject, true);
        m_OptionPanel.InitializeOptionPanel();
    }

    public void OpenTheShop()
    {
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlayBGM(SoundManager.Instance.m_ShopBGM, 1f);

        Utility.Activate(m_ShopPanel.gameObject, true);
        m_ShopPanel.InitializeShopPanel();
    }
}
