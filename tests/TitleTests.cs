/*
 * Drives the title scene's top bar, menu, records, options, tutorial and notice through clicks,
 * Escape presses and engine frames, checking UI state and stored values. Each test boots a fresh
 * engine. StartTitle then builds the title manager with its panels, sets every field while the
 * manager is inactive, and activates it for one frame. PressEscape feeds a key-down and runs a
 * frame so the press is seen. Tests that restart the title reload the scene and build it again
 * over the same PlayerPrefs.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
    [Fact]
    public void TopBarShowsCoinsAndGemsAndFollowsDataManagerWrites()
    {
        TestScene.Boot();
        TestScene.Data.WriteUserData(MainTitleUIManager.DataKey.myCoin, "1234");
        MainTopBarPanel top = StartTitle().GetMainTopBarPanel();

        // Coins are shown with thousands separators; unset gems show "0".
        Assert.Equal("1,234", top.m_CoinText.text);
        Assert.Equal("0", top.m_DiaText.text);
        // A write after startup changes the text at once, without another frame.
        TestScene.Data.WriteUserData(MainTitleUIManager.DataKey.myDia, "56789");
        Assert.Equal("56,789", top.m_DiaText.text);
        // CoinPurchaseSuccess adds to the balance: 1234 plus 1000 shows 2,234.
        TestScene.Data.CoinPurchaseSuccess(1000);
        Assert.Equal("2,234", top.m_CoinText.text);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TopMenuOpensAndClosesOnlyAfterItsAnimationEvent()
    {
        TestScene.Boot();
        MainTitleUIManager ui = StartTitle();
        MainTopBarPanel top = ui.GetMainTopBarPanel();
        Animator animator = top.GetComponent<Animator>();

        // The first click opens the menu and starts the Play animation.
        top.OnClickTopMenu();
        Assert.Equal(MainTitleUIManager.CurrentState.MainMenu, ui.GetCurrentState());
        Assert.True(animator.GetBool("Play"));
        // Until RunningComplete fires, a second click is ignored: the state stays MainMenu and
        // Reverse is not set.
        top.OnClickTopMenu();
        Assert.Equal(MainTitleUIManager.CurrentState.MainMenu, ui.GetCurrentState());
        Assert.False(animator.GetBool("Reverse"));

        // RunningComplete is the animation's end event. After it, Escape closes the menu with the
        // Reverse animation and does not open the quit dialog.
        top.RunningComplete();
        PressEscape();
        Assert.Equal(MainTitleUIManager.CurrentState.Lobby, ui.GetCurrentState());
        Assert.True(animator.GetBool("Reverse"));
        Assert.False(top.m_GameOut.activeSelf);
    }

    [Fact]
    public void QuitDialogTogglesByEscapeAndButtonAndGivesEscapeBackToTheMenu()
    {
        TestScene.Boot();
        MainTitleUIManager ui = StartTitle();
        MainTopBarPanel top = ui.GetMainTopBarPanel();

        // In the lobby, Escape opens the quit dialog, and its button closes it again.
        PressEscape();
        Assert.True(top.m_GameOut.activeSelf);
        top.m_GameOutButton.onClick.Invoke();
        Assert.False(top.m_GameOut.activeSelf);

        top.OnClickTopMenu();
        top.RunningComplete();
        // With the menu open, the button opens the dialog. The first Escape closes only the
        // dialog, and the second closes the menu.
        top.m_GameOutButton.onClick.Invoke();
        Assert.True(top.m_GameOut.activeSelf);
        PressEscape();
        Assert.False(top.m_GameOut.activeSelf);
        Assert.Equal(MainTitleUIManager.CurrentState.MainMenu, ui.GetCurrentState());
        PressEscape();
        Assert.Equal(MainTitleUIManager.CurrentState.Lobby, ui.GetCurrentState());

        top.m_GameOutButton.onClick.Invoke();
        // Quit asks the engine to quit, which EngineHost records.
        top.Quit();
        Assert.True(EngineHost.QuitCalled);
    }

    [Fact]
    public void RecordsCountUpEachBestOverFramesAndEscapeReturnsToTheMenu()
    {
        TestScene.Boot();
        TestScene.Data.WriteUserData("bestScore", "1500");
        TestScene.Data.WriteUserData("bestHeight", "320");
        TestScene.Data.WriteUserData("death", "12");
        MainTitleUIManager ui = StartTitle();
        MainTopBarPanel top = ui.GetMainTopBarPanel();
        RecordPanel record = ui.m_RecordPanel;
        top.OnClickTopMenu();
        top.RunningComplete();

        top.m_RecordButton.onClick.Invoke();
        Assert.Equal(MainTitleUIManager.CurrentState.Record, ui.GetCurrentState());
        EngineHost.RunFrames(30);
        // AllowThousands lets int.Parse read the comma-separated text. After 30 frames the count
        // is still climbing, somewhere between 1 and 1499.
        Assert.InRange(int.Parse(record.m_BestScore.resultText.text, NumberStyles.AllowThousands), 1, 1499);
        // By 70 frames in all the count has reached 1,500. Height gets an "m" suffix, the unset
        // combo shows 0, and deaths show 12.
        EngineHost.RunFrames(40);
        Assert.Equal("1,500", record.m_BestScore.resultText.text);
        Assert.Equal("320m", record.m_BestDistance.resultText.text);
        Assert.Equal("0", record.m_BestCombo.resultText.text);
        Assert.Equal("12", record.m_Death.resultText.text);

        // Escape from the records returns to the menu, not the lobby, and leaves the quit dialog
        // closed.
        PressEscape();
        Assert.False(record.gameObject.activeSelf);
        Assert.Equal(MainTitleUIManager.CurrentState.MainMenu, ui.GetCurrentState());
        Assert.False(top.m_GameOut.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void OptionsPreviewVolumesAndOkKeepsThemWhileCloseReverts()
    {
        TestScene.Boot();
        MainTitleUIManager ui = StartTitle();
        MainTopBarPanel top = ui.GetMainTopBarPanel();
        OptionPanel option = ui.GetOptionPanel();
        SoundManager sound = SoundManager.Instance;
        top.OnClickTopMenu();
        top.RunningComplete();

        top.m_OptionButton.onClick.Invoke();
        Assert.Equal(MainTitleUIManager.CurrentState.Option, ui.GetCurrentState());
        // With no saved SFX value the slider starts at 0.5.
        Assert.Equal(0.5f, option.m_SFXSlider.value);
        option.m_SFXSlider.value = 0.2f;
        option.SetSFXVolume(option.m_SFXSlider);
        option.m_BGMSlider.value = 0.8f;
        option.SetBGMVolume(option.m_BGMSlider);
        // Slider changes apply to SoundManager at once (SFX to fVolumeSFX, BGM to the AudioSource
        // volume) but are not stored until OK.
        Assert.Equal(0.2f, sound.fVolumeSFX);
        Assert.Equal(0.8f, sound.GetComponent<AudioSource>().volume);
        Assert.False(PlayerPrefs.HasKey("SFX"));
        option.OnClickOKButton();
        // OK stores both volumes and closes the panel.
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("SFX"));
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("BGM"));
        Assert.False(option.gameObject.activeSelf);

        top.m_OptionButton.onClick.Invoke();
        // One frame lets the reopened panel load the saved values into its sliders.
        EngineHost.RunFrames(1);
        Assert.Equal(0.2f, option.m_SFXSlider.value);
        option.m_BGMSlider.value = 0.1f;
        option.SetBGMVolume(option.m_BGMSlider);
        // Escape discards the 0.1 preview: the sound, the slider and the stored BGM all go back to
        // 0.8, and the state returns to the menu.
        PressEscape();
        Assert.Equal(0.8f, sound.fVolumeBGM);
        Assert.Equal(0.8f, option.m_BGMSlider.value);
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("BGM"));
        Assert.False(option.gameObject.activeSelf);
        Assert.Equal(MainTitleUIManager.CurrentState.MainMenu, ui.GetCurrentState());
    }

    [Fact]
    public void TutorialStartsOnlyOnTheFirstRunPagesWithinItsFivePagesAndQuits()
    {
        TestScene.Boot();
        // Passing false leaves the tutorial flag unset, so this is a first run.
        MainTitleUIManager ui = StartTitle(false);
        TutorialManager tutorial = ui.m_TutorialManager;

        Assert.True(tutorial.gameObject.activeSelf);
        Assert.Equal(MainTitleUIManager.CurrentState.Tutorial, ui.GetCurrentState());
        // Starting the tutorial stores the flag as 1 right away, before it is finished.
        Assert.Equal(1, PlayerPrefs.GetInt("TUTORIAL"));
        Assert.Equal(0, ShownPage(tutorial));
        // Five Next clicks from page 0 stop at the last page, 4, and further clicks do not move
        // past it; Back likewise stops at 0.
        for (int i = 0; i < 5; i++)
            tutorial.OnClickNext();
        Assert.Equal(4, ShownPage(tutorial));
        tutorial.OnClickBack();
        Assert.Equal(3, ShownPage(tutorial));
        for (int i = 0; i < 5; i++)
            tutorial.OnClickBack();
        Assert.Equal(0, ShownPage(tutorial));

        tutorial.OnClickQuit();
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.Equal(MainTitleUIManager.CurrentState.Lobby, ui.GetCurrentState());

        // After the reload, the stored flag keeps the tutorial closed and the title starts in the
        // lobby.
        SceneManager.LoadScene("MainTitle");
        ui = StartTitle(false);
        Assert.False(ui.m_TutorialManager.gameObject.activeSelf);
        Assert.Equal(MainTitleUIManager.CurrentState.Lobby, ui.GetCurrentState());
    }

    [Fact]
    public void NoticeShowsItsPopupTextByNameUntilDoNotShowToday()
    {
        TestScene.Boot();
        NoticePanel notice = StartTitle().m_NoticePanel;

        Assert.True(notice.gameObject.activeSelf);
        // The text comes from the GetPopupText object, whose name StartTitle sets to "Notice".
        Assert.Equal("Welcome to the tower!", notice.m_NoticeText.text);
        // Choosing not to show today and then pressing OK keeps the notice closed on the next
        // start of the title.
        notice.DoNotShowTodayPopup();
        notice.OnClickOKButton();
        Assert.False(notice.gameObject.activeSelf);

        SceneManager.LoadScene("MainTitle");
        Assert.False(StartTitle().m_NoticePanel.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    static void PressEscape()
    {
        // Key-down first, then a frame so the scene's per-frame code sees the press.
        EngineHost.KeyDown(KeyCode.Escape);
        EngineHost.RunFrames(1);
    }

    static int ShownPage(TutorialManager tutorial)
    {
        // Fails unless exactly one page is shown, then returns that page's index.
        Assert.Single(tutorial.m_Tutorials, page => page.gameObject.activeSelf);
        return Array.FindIndex(tutorial.m_Tutorials, page => page.gameObject.activeSelf);
    }

    // The title scene's panels (record, option, tutorial inactive), started by one frame.
    static MainTitleUIManager StartTitle(bool tutorialSeen = true)
    {
        // Storing the tutorial flag first keeps the tutorial from starting.
        if (tutorialSeen)
            PlayerPrefs.SetInt("TUTORIAL", 1);
        // The manager is created inactive, so no panel code runs until every field below is set.
        MainTitleUIManager ui = TestScene.Create<MainTitleUIManager>();

        MainTopBarPanel top = Panel<MainTopBarPanel>(ui, true);
        top.gameObject.AddComponent<Animator>();
        top.m_CoinText = Ui<Text>(top);
        top.m_DiaText = Ui<Text>(top);
        top.m_AchieveButton = Ui<Button>(top);
        top.m_AchieveName = Ui<Image>(top);
        top.m_RecordButton = Ui<Button>(top);
        top.m_RecordName = Ui<Image>(top);
        top.m_LeaderboardButton = Ui<Button>(top);
        top.m_LeaderboardName = Ui<Image>(top);
        top.m_OptionButton = Ui<Button>(top);
        top.m_OptionName = Ui<Image>(top);
        top.m_GameOutButton = Ui<Button>(top);
        top.m_GameOutName = Ui<Image>(top);
        // Made with Create rather than Make, so the quit dialog starts inactive.
        top.m_GameOut = TestScene.Create<Image>(top.transform).gameObject;
        ui.m_MainTopBarPanel = top;

        StartPanel start = Panel<StartPanel>(ui, true);
        start.m_CharacterImage = Ui<Image>(start);
        start.m_StartButton = Ui<Button>(start);
        ui.m_StartPanel = start;

        PlayerSettingsButton settingsButton = Panel<PlayerSettingsButton>(ui, true);
        settingsButton.m_IsNew = TestScene.Make<Image>(settingsButton.transform).gameObject;
        settingsButton.m_CurrentlyCharacter = Ui<Image>(settingsButton);
        ui.m_PlayerSettingsButton = settingsButton;

        NoticePanel notice = Panel<NoticePanel>(ui, true);
        notice.m_NoticeText = Ui<Text>(notice);
        GetPopupText popupText = TestScene.Create<GetPopupText>(notice.transform);
        // The object's name selects the text this component shows.
        popupText.gameObject.name = "Notice";
        popupText.m_PopupText = notice.m_NoticeText;
        popupText.gameObject.SetActive(true);
        ui.m_NoticePanel = notice;

        // The record, option and tutorial panels start inactive.
        RecordPanel record = Panel<RecordPanel>(ui, false);
        record.m_BestScore.resultText = Ui<Text>(record);
        record.m_BestDistance.resultText = Ui<Text>(record);
        record.m_BestCombo.resultText = Ui<Text>(record);
        record.m_Death.resultText = Ui<Text>(record);
        ui.m_RecordPanel = record;

        OptionPanel option = Panel<OptionPanel>(ui, false);
        // The save and load popups only need their OK buttons here.
        option.m_SavePopup = new PopupUI { okButton = Ui<Button>(option) };
        option.m_LoadPopup = new PopupUI { okButton = Ui<Button>(option) };
        option.m_SFXSlider = Ui<Slider>(option);
        option.m_BGMSlider = Ui<Slider>(option);
        option.m_SoundEffectText = Ui<Text>(option);
        option.m_BGMText = Ui<Text>(option);
        ui.m_OptionPanel = option;

        TutorialManager tutorial = Panel<TutorialManager>(ui, false);
        // Five pages, so the last page index is 4.
        tutorial.m_Tutorials = Enumerable.Range(0, 5).Select(i => Ui<Image>(tutorial)).ToArray();
        ui.m_TutorialManager = tutorial;

        // The manager is activated last, and then one frame runs its startup, which shows the
        // notice or starts the tutorial.
        ui.gameObject.SetActive(true);
        EngineHost.RunFrames(1);
        return ui;
    }

    static T Panel<T>(MainTitleUIManager ui, bool active) where T : Component
    {
        // The panel is created under the still inactive manager, so setting it active takes effect
        // only when the manager is activated.
        T panel = TestScene.Create<T>(ui.transform);
        panel.gameObject.SetActive(active);
        return panel;
    }

    static T Ui<T>(Component parent) where T : Component
    {
        // UI parts are active children of the given component.
        return TestScene.Make<T>(parent.transform);
    }
}
