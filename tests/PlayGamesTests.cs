/*
 * Exercises sign-in, cloud save and load, achievements and the leaderboard against the Host fields
 * of PlayGamesPlatform, which record what the game sent and can make sign-in fail. Three tests
 * boot through their own Boot, two of them adding Title so the option panel's save and load popups
 * can be pressed; the rest use TestScene.Boot. Results are read back from the host's records, from
 * the popup stage left visible, and from a freshly loaded DataManager.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayGamesTests
{
    // The title scene's boot objects with CloudManager beside GameManager; frames are left to the test.
    static void Boot(bool signInFails = false)
    {
        // Clears the engine host and decides whether sign-in will fail before any frame runs,
        // since sign-in is settled within the first frames.
        EngineHost.Reset();
        PlayGamesPlatform.HostSignInFails = signInFails;
        GameManager game = TestScene.Create<GameManager>();
        game.gameObject.AddComponent<CloudManager>();
        GPGSManager gpgs = TestScene.Create<GPGSManager>();
        gpgs.gameObject.AddComponent<PurchaserManager>();
        gpgs.gameObject.AddComponent<AdsManager>();
        game.gameObject.SetActive(true);
        gpgs.gameObject.SetActive(true);
    }

    /// <summary>
    /// A main top bar with every button and text it reads; once it is active, each test invokes the
    /// buttons' onClick directly.
    /// </summary>
    static MainTopBarPanel TopBar()
    {
        MainTopBarPanel topBar = TestScene.Create<MainTopBarPanel>();
        topBar.m_AchieveButton = TestScene.Make<Button>();
        topBar.m_RecordButton = TestScene.Make<Button>();
        topBar.m_LeaderboardButton = TestScene.Make<Button>();
        topBar.m_OptionButton = TestScene.Make<Button>();
        topBar.m_GameOutButton = TestScene.Make<Button>();
        topBar.m_CoinText = TestScene.Make<Text>();
        topBar.m_DiaText = TestScene.Make<Text>();
        topBar.gameObject.SetActive(true);
        return topBar;
    }

    static PopupUI Popup(Transform parent)
    {
        // PopupUI is a plain object made with new; its four stages start hidden so each test can
        // tell which stage a save or load ends on.
        PopupUI popup = new PopupUI();
        popup.okButton = TestScene.Make<Button>(parent);
        popup.mainPopup = new GameObject("Main");
        popup.workingPopup = new GameObject("Working");
        popup.successPopup = new GameObject("Success");
        popup.failPopup = new GameObject("Fail");
        foreach (GameObject stage in new[] { popup.mainPopup, popup.workingPopup, popup.successPopup, popup.failPopup })
            stage.SetActive(false);
        return popup;
    }

    // The title with its top bar and option panel; the manager is disabled, as its Start opens the title's other panels.
    static OptionPanel Title()
    {
        MainTitleUIManager title = TestScene.Create<MainTitleUIManager>();
        title.enabled = false;
        title.gameObject.SetActive(true);
        title.m_MainTopBarPanel = TopBar();
        OptionPanel option = TestScene.Create<OptionPanel>(title.transform);
        option.m_SavePopup = Popup(option.transform);
        option.m_LoadPopup = Popup(option.transform);
        option.m_SFXSlider = TestScene.Make<Slider>(option.transform);
        option.m_BGMSlider = TestScene.Make<Slider>(option.transform);
        option.m_SoundEffectText = TestScene.Make<Text>(option.transform);
        option.m_BGMText = TestScene.Make<Text>(option.transform);
        option.gameObject.SetActive(true);
        title.m_OptionPanel = option;
        // Two frames let the boot objects start up, sign-in included, before the test presses
        // anything.
        EngineHost.RunFrames(2);
        return option;
    }

    /// <summary>
    /// A save while signed in goes from the main stage to success and stores a file under the local
    /// user's id. Loading it after the values are overwritten restores them in memory, in the top
    /// bar's grouped coin text, and in storage, as DataAllLoad on a new DataManager reads them
    /// back.
    /// </summary>
    [Fact]
    public void CloudSaveThenLoadRestoresProgress()
    {
        Boot();
        OptionPanel option = Title();
        DataManager data = GameManager.instance.m_DataManager;
        data.WriteUserData("myCoin", "1234");
        data.WriteUserData("currentlyCharacter", "2");
        data.WriteShopData(0, 1, "isSoldOut", "true");

        option.OnClickSave();
        Assert.True(option.m_SavePopup.mainPopup.activeSelf);
        option.m_SavePopup.okButton.onClick.Invoke();
        Assert.True(option.m_SavePopup.successPopup.activeSelf);
        Assert.False(option.m_SavePopup.mainPopup.activeSelf || option.m_SavePopup.workingPopup.activeSelf);
        Assert.NotEmpty(PlayGamesPlatform.HostSavedFiles[Social.localUser.id]);

        data.WriteUserData("myCoin", "0");
        data.WriteUserData("currentlyCharacter", "0");
        data.WriteShopData(0, 1, "isSoldOut", "false");
        option.OnClickLoad();
        option.m_LoadPopup.okButton.onClick.Invoke();

        Assert.True(option.m_LoadPopup.successPopup.activeSelf);
        Assert.Equal("1,234", MainTitleUIManager.instance.GetMainTopBarPanel().m_CoinText.text);
        Assert.Equal(1234, data.GetMyCoin);
        DataManager reloaded = new DataManager();
        reloaded.DataAllLoad();
        Assert.Equal(1234, reloaded.GetMyCoin);
        Assert.Equal(2, reloaded.GetCurrentlyCharacter);
        Assert.True(reloaded.FindShopData(0, 1).isSoldOut);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// With nothing saved, loading ends on the fail stage alone and leaves the stored 77 coins as
    /// they were.
    /// </summary>
    [Fact]
    public void CloudLoadOfAnEmptySaveShowsTheFailPopup()
    {
        Boot();
        OptionPanel option = Title();
        GameManager.instance.m_DataManager.WriteUserData("myCoin", "77");

        option.OnClickLoad();
        option.m_LoadPopup.okButton.onClick.Invoke();

        Assert.True(option.m_LoadPopup.failPopup.activeSelf);
        Assert.False(option.m_LoadPopup.workingPopup.activeSelf || option.m_LoadPopup.successPopup.activeSelf);
        Assert.Equal(77, GameManager.instance.m_DataManager.GetMyCoin);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Distance unlocks on the tier value itself: 501 unlocks nothing, while 1000 here and 500 in
    /// the sign-in test each unlock their own tier; combo 150 unlocks its tier too.
    /// </summary>
    [Fact]
    public void SignedInAchievementTiersAreUnlocked()
    {
        TestScene.Boot();
        GPGSManager gpgs = GPGSManager.instance;

        gpgs.UnlockAchievement_Distance(501);
        Assert.Empty(PlayGamesPlatform.HostUnlockedAchievements);

        gpgs.UnlockAchievement_Distance(1000);
        gpgs.UnlockAchievement_Combo(150);
        Assert.Equal(new[] { GPGSIds.achievement_distance1000, GPGSIds.achievement_tapCombo150 }, PlayGamesPlatform.HostUnlockedAchievements);

        // One score tier a call: the lowest still locked that the score reaches.
        gpgs.UnlockAchievement_Score(200000);
        Assert.Contains(GPGSIds.achievement_score50000, PlayGamesPlatform.HostUnlockedAchievements);
        Assert.DoesNotContain(GPGSIds.achievement_score150000, PlayGamesPlatform.HostUnlockedAchievements);
        gpgs.UnlockAchievement_Score(200000);
        Assert.Contains(GPGSIds.achievement_score150000, PlayGamesPlatform.HostUnlockedAchievements);
        Assert.DoesNotContain(GPGSIds.achievement_score300000, PlayGamesPlatform.HostUnlockedAchievements);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// A lower score reported later leaves 4200 as the best on record; while signed in, the
    /// achievements and leaderboard buttons each open their own UI.
    /// </summary>
    [Fact]
    public void LeaderboardKeepsTheBestScoreAndTheTopBarOpensBothUIs()
    {
        TestScene.Boot();
        GPGSManager.instance.ReportScore(4200);
        GPGSManager.instance.ReportScore(3000);
        Assert.Equal(4200, PlayGamesPlatform.HostBestScores[GPGSIds.leaderboard_highscore]);

        MainTopBarPanel topBar = TopBar();
        topBar.m_AchieveButton.onClick.Invoke();
        topBar.m_LeaderboardButton.onClick.Invoke();
        Assert.True(PlayGamesPlatform.HostAchievementsUIShown);
        Assert.True(PlayGamesPlatform.HostLeaderboardUIShown);
    }

    /// <summary>
    /// While signed out, unlocks are not recorded and the leaderboard button opens nothing. The
    /// achievements button tries sign-in again, here allowed to succeed, so its UI shows and the
    /// later unlock of tier 500 is recorded.
    /// </summary>
    [Fact]
    public void FailedSignInGatesAchievementsUntilAUiSignsIn()
    {
        Boot(signInFails: true);
        EngineHost.RunFrames(2);
        Assert.False(Social.localUser.authenticated);

        GPGSManager.instance.UnlockAchievement_Distance(500);
        MainTopBarPanel topBar = TopBar();
        topBar.m_LeaderboardButton.onClick.Invoke();
        Assert.Empty(PlayGamesPlatform.HostUnlockedAchievements);
        Assert.False(PlayGamesPlatform.HostLeaderboardUIShown);

        // The achievements button signs in again first.
        PlayGamesPlatform.HostSignInFails = false;
        topBar.m_AchieveButton.onClick.Invoke();
        GPGSManager.instance.UnlockAchievement_Distance(500);
        Assert.True(PlayGamesPlatform.HostAchievementsUIShown);
        Assert.Equal(new[] { GPGSIds.achievement_distance500 }, PlayGamesPlatform.HostUnlockedAchievements);
    }
}
