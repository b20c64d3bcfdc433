/*
 * Runs the lobby's top bar: the coin and diamond counts, the localized button labels, a slide-out
 * menu and a quit confirmation object. It extends InputManager and sets the inherited
 * m_EscapeDelegate to match what is open: the game-out toggle by default, and the menu toggle
 * while the menu is open. Base input handling runs only while MainTitleUIManager is in the Lobby
 * or MainMenu state, and opening or closing the menu switches between those two states. After each
 * menu toggle, further toggles are locked until RunningComplete is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainTopBarPanel : InputManager
{
    private DataManager     m_DataManager;
    private Animator        m_TopBarAni;

    public Text             m_CoinText;
    public Text             m_DiaText;

    public Button           m_AchieveButton;
    public Image            m_AchieveName;

    public Button           m_RecordButton;
    public Image            m_RecordName;

    public Button           m_LeaderboardButton;
    public Image            m_LeaderboardName;

    public Button           m_OptionButton;
    public Image            m_OptionName;

    public Button           m_GameOutButton;
    public Image            m_GameOutName;

    public GameObject       m_GameOut;

    private bool            m_IsOpen    = false;
    private bool            m_IsRunning = false;

    private MainTitleUIManager.CurrentState m_CurrentState;

    private void Awake()
    {
        m_DataManager   = Singleton<GameManager>.instance.m_DataManager;
        m_TopBarAni     = GetComponent<Animator>();

        m_AchieveButton.onClick.AddListener(delegate { GPGSManager.instance.ShowAchievementUI(); });
        m_RecordButton.onClick.AddListener(delegate { Singleton <MainTitleUIManager>.instance.OpenTheRecordPanel(); });
        m_LeaderboardButton.onClick.AddListener(delegate { GPGSManager.instance.ShowLeaderboardUI(); });
        m_OptionButton.onClick.AddListener(delegate { Singleton <MainTitleUIManager>.instance.OpenTheOptionPanel(); });
        m_GameOutButton.onClick.AddListener(delegate { OpenTheGameOut(); });

        m_EscapeDelegate = OpenTheGameOut;
    }

    protected override void Update()
    {
        // Outside Lobby and MainMenu, base.Update is skipped, so inherited input handling is off
        // while other panels own the UI state.
        if (Singleton<MainTitleUIManager>.instance.GetCurrentState() != MainTitleUIManager.CurrentState.Lobby && Singleton<MainTitleUIManager>.instance.GetCurrentState() != MainTitleUIManager.CurrentState.MainMenu)
        {
            return;
        }

        base.Update();
    }

    public void LanguageSettings()
    {
        // Language 0 selects the Korean sprites and any other value selects English, e.g. the
        // record label then loads "Image/name_Eng_record".
        string language = (Singleton<GameManager>.instance.Language == 0) ? "Kor" : "Eng";

        m_AchieveName.sprite = (Sprite)Resources.Load("Image/name_" + language + "_challenge", typeof(Sprite));
        m_AchieveName.SetNativeSize();

        m_RecordName.sprite = (Sprite)Resources.Load("Image/name_" + language + "_record", typeof(Sprite));
        m_RecordName.SetNativeSize();

        m_LeaderboardName.sprite = (Sprite)Resources.Load("Image/name_" + language + "_leaderboard", typeof(Sprite));
        m_LeaderboardName.SetNativeSize();

        m_OptionName.sprite = (Sprite)Resources.Load("Image/name_" + language + "_option", typeof(Sprite));
        m_OptionName.SetNativeSize();

        m_GameOutName.sprite = (Sprite)Resources.Load("Image/name_" + language + "_gameOut", typeof(Sprite));
        m_GameOutName.SetNativeSize();
    }

    public void MainTopBarPanelInitialization()
    {
        m_CoinText.text     = Utility.GetThousandCommaText(m_DataManager.GetMyCoin);
        m_DiaText.text      = Utility.GetThousandCommaText(m_DataManager.GetMyDia);
    }

    public void OnClickTopMenu()
    {
        // Ignores clicks while a toggle is in progress. Only RunningComplete clears the flag, so
        // if it is never called the menu stays locked.
        if (m_IsRunning)
        {
            return;
        }

        m_IsRunning = true;

        if (!m_IsOpen)
        {
            Singleton<MainTitleUIManager>.instance.SetCurrentState(MainTitleUIManager.CurrentState.MainMenu);
            // While the menu is open, escape closes the menu instead of opening the game-out
            // object.
            m_EscapeDelegate = OnClickTopMenu;
            m_IsOpen = true;
            m_TopBarAni.SetTrigger("Play");
        }
        else
        {            
            // Closing returns to Lobby and hands escape back to the game-out toggle.
            Singleton<MainTitleUIManager>.instance.SetCurrentState(MainTitleUIManager.CurrentState.Lobby);
            m_EscapeDelegate = OpenTheGameOut;
            m_IsOpen = false;
            m_TopBarAni.SetTrigger("Reverse");
        }
    }

    public void RunningComplete()
    {
        m_IsRunning = false;
    }

    public void PlayTopMenuSound()
    {
        DontDestroySingleton<SoundManager>.Instance.PlayEffect("Sound/Effect/Main/Blind");
    }

    public void OpenTheResource()
    {
        // The shop panel is fetched first, then told to show its resource section after the shop
        // itself opens.
        ShopPanel shopPanel = Singleton<MainTitleUIManager>.instance.GetShopPanel();

        Singleton<MainTitleUIManager>.instance.OpenTheShop();
        shopPanel.OpenTheResource(true);
    }

    public void OpenTheGameOut()
    {
        // An active game-out object means this call closes it, so escape and UI state go back to
        // what was saved when it opened. A saved state other than Lobby or MainMenu leaves escape
        // pointing at this method.
        if(Utility.IsActive(m_GameOut))
        {
            if (m_CurrentState == MainTitleUIManager.CurrentState.Lobby)
            {
                m_EscapeDelegate = OpenTheGameOut;
            }
            else if(m_CurrentState == MainTitleUIManager.CurrentState.MainMenu)
            {
                m_EscapeDelegate = OnClickTopMenu;
            }
            Singleton<MainTitleUIManager>.instance.SetCurrentState(m_CurrentState);
        }
        else
        {
            // Opening saves the current state first so that closing can restore it.
            m_CurrentState = Singleton<MainTitleUIManager>.instance.GetCurrentState();
            // Delegates compare equal by target and method, so this fresh delegate matches when
            // escape already points here, and no reassignment happens.
            if (m_EscapeDelegate != new EscapeDelegate(OpenTheGameOut))
            {
                m_EscapeDelegate = OpenTheGameOut;
            }
        }

        Utility.Activate(m_GameOut, !Utility.IsActive(m_GameOut));
    }

    public void Quit()
    {
        Singleton<GameManager>.instance.Quit();
    }

    public void CloseTopMenu()
    {

    }



    /// <summary>
    /// Polls once per frame until a touch ends, or the left mouse button is released, over
    /// something Physics.Raycast hits (3D colliders only). It then calls CloseTopMenu and stops.
    /// </summary>
    IEnumerator CloseByTouch()
    {
        while (true)
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                Ray ray = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit hit;

                if (touch.phase == TouchPhase.Ended)
                {
                    if (Physics.Raycast(ray, out hit))
                    {
                        // 팝업 닫기.
                        CloseTopMenu();
                        break;
                    }
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    // 팝업 닫기.
                    CloseTopMenu();
                    break;
                }
            }
            yield return null;
        }
    }

    private string GetThousandCommaText(int data)
    {
        // The "#,###" pattern groups thousands, e.g. 1234567 gives "1,234,567". Zero gives an
        // empty string because no digit is forced.
        return string.Format("{0:#,###}", data);
    }
}
