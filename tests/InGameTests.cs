/*
 * Checks the in-game rules on real components wired by hand rather than loaded from a scene. Each
 * test first calls TestScene.Boot, so GameManager.instance and its DataManager exist. BuildInGame
 * then links the UI panels, the pickup notice and PlayerInfo, and the tests drive play by calling
 * the methods that taps, pickups, hits and buttons would call. EngineHost.RunFrames advances time
 * at 1/60 s a frame, as the pause test's 30 frames adding 0.5 s shows. Fields assigned through
 * TestScene.Set are named by string, so the compiler does not catch a renamed one.
 */
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class InGameTests
{
    /// <summary>
    /// Filled by BuildInGame; xUnit makes a new instance for each test, so none of these carry over
    /// from one test to the next.
    /// </summary>
    InGameUIManager m_UI;
    InGameTopBarPanel m_TopBar;
    PlayerInfo m_Player;
    ShowGetItem m_ShowGetItem;
    PauseMenuPanel m_PauseMenu;
    ContinuePanel m_ContinuePanel;
    ResultPanel m_ResultPanel;

    // The objects the rules read, as the InGame scene and InGameUIManager.StartGame's prefabs hold them.
    void BuildInGame()
    {
        // Read first, so TestScene.Boot must already have run; the manager is linked back to it by
        // name at the end.
        GameManager game = GameManager.instance;
        m_UI = TestScene.Create<InGameUIManager>();
        m_UI.gameObject.SetActive(true);
        Transform ui = m_UI.transform;

        // Each panel is created on an inactive object, given its references, and only then
        // activated, so code run on activation finds them filled; RegisterButtonEvent then hooks
        // the pause button that the pause test clicks.
        m_TopBar = TestScene.Create<InGameTopBarPanel>(ui);
        m_TopBar.m_PauseButton = TestScene.Make<Button>(m_TopBar.transform);
        m_TopBar.m_ScoreText = TestScene.Make<Text>(m_TopBar.transform);
        m_TopBar.m_CoinText = TestScene.Make<Text>(m_TopBar.transform);
        m_TopBar.m_EggText = TestScene.Make<Text>(m_TopBar.transform);
        m_TopBar.m_BuffIconTr = new[] { new GameObject("BuffSlot1").transform, new GameObject("BuffSlot2").transform };
        m_TopBar.gameObject.SetActive(true);
        m_TopBar.RegisterButtonEvent();

        LeftBarPanel leftBar = TestScene.Create<LeftBarPanel>(ui);
        leftBar.m_SkillBar = new GameObject("SkillBar").transform;
        leftBar.m_GetDiaValue = TestScene.Make<Text>(leftBar.transform);
        leftBar.m_GetDiaAnim = TestScene.Make<Animator>(leftBar.transform);
        EffCombo combo = TestScene.Create<EffCombo>(leftBar.transform);
        combo.arrSRNumBox = new Image[5];
        for (int i = 0; i < 5; i++)
            combo.arrSRNumBox[i] = TestScene.Make<Image>(combo.transform);
        combo.animComboTxt = TestScene.Make<Animation>(combo.transform);
        combo.effComboBomb = TestScene.Make<EffComboBomb>(combo.transform);
        combo.gameObject.SetActive(true);
        leftBar.m_EffCombo = combo;
        leftBar.gameObject.SetActive(true);

        // Left inactive; the pause button opens it and Escape closes it again.
        m_PauseMenu = TestScene.Create<PauseMenuPanel>(ui);

        m_ContinuePanel = TestScene.Create<ContinuePanel>(ui);
        m_ContinuePanel.m_ContinueAdsButton = TestScene.Make<Button>(m_ContinuePanel.transform);
        m_ContinuePanel.m_ContinueCoinButton = TestScene.Make<Button>(m_ContinuePanel.transform);
        m_ContinuePanel.m_ContinueAdsName = TestScene.Make<Image>(m_ContinuePanel.transform);
        m_ContinuePanel.m_GoToResultName = TestScene.Make<Image>(m_ContinuePanel.transform);
        m_ContinuePanel.m_Continue = TestScene.Make<Image>(m_ContinuePanel.transform);
        // Starts hidden so the coin-continue test can see it open when the player has too few
        // coins.
        m_ContinuePanel.m_GoToShopPopup = new GameObject("GoToShopPopup");
        m_ContinuePanel.m_GoToShopPopup.SetActive(false);

        m_ResultPanel = BuildResultPanel(ui);

        // Assigned by field name only after every panel is built, and GameManager is pointed at
        // the manager last.
        TestScene.Set(m_UI, "m_InGameTopBarPanel", m_TopBar);
        TestScene.Set(m_UI, "m_LeftBarPanel", leftBar);
        TestScene.Set(m_UI, "m_PauseMenuPanel", m_PauseMenu);
        TestScene.Set(m_UI, "m_ContinuePanel", m_ContinuePanel);
        TestScene.Set(m_UI, "m_ResultPanel", m_ResultPanel);
        TestScene.Set(game, "m_InGameUIManager", m_UI);

        // The floating item notice; a hit taken by a shield writes -1 into its text.
        m_ShowGetItem = TestScene.Create<ShowGetItem>();
        m_ShowGetItem.gameObject.AddComponent<Animator>();
        m_ShowGetItem.m_ShowGetItemText = TestScene.Make<Text>(m_ShowGetItem.transform);
        m_ShowGetItem.m_ShowGetItemIcon = TestScene.Make<Image>(m_ShowGetItem.transform);
        m_ShowGetItem.gameObject.SetActive(true);

        // StartInGame and then DataInitialization prepare a fresh run that starts at 100 eggs, as
        // the pickup test's 100 + 3 + 1 = 104 shows; the Playing state is set last, and it is the
        // state the pause test expects Escape to return to.
        m_Player = TestScene.Create<PlayerInfo>();
        m_Player.gameObject.SetActive(true);
        m_Player.StartInGame();
        m_Player.DataInitialization();
        m_UI.SetCurrentState(InGameUIManager.CurrentState.Playing);
    }

    /// <summary>
    /// Gives the result screen the references that GameOver and the double-coin ad touch; the five
    /// result rows receive only their resultText, and the three best icons are bare objects.
    /// </summary>
    static ResultPanel BuildResultPanel(Transform ui)
    {
        ResultPanel result = TestScene.Create<ResultPanel>(ui);
        Transform tr = result.transform;
        result.gameObject.AddComponent<Animator>();
        result.m_Slot = RectImage(tr);
        result.m_Slot.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Slot");
        result.m_CharacterName = RectImage(tr);
        result.m_ElevatorName = RectImage(tr);
        result.m_ElevatorIcon = RectImage(tr);
        result.m_CharacterIcon = TestScene.Make<Image>(tr);
        result.m_ShowAdsButton = TestScene.Make<Button>(tr);
        result.m_ShowAdsImage = TestScene.Make<Image>(tr);
        result.m_AdsSuccessPopup = TestScene.Create<AdsSuccessPopup>(tr);
        result.m_AdsSuccessText = TestScene.Make<Text>(tr);
        result.m_RetryButton = TestScene.Make<Button>(tr);
        result.m_ExitButton = TestScene.Make<Button>(tr);
        result.m_Score.resultText = TestScene.Make<Text>(tr);
        result.m_Combo.resultText = TestScene.Make<Text>(tr);
        result.m_Distance.resultText = TestScene.Make<Text>(tr);
        result.m_GetCoin.resultText = TestScene.Make<Text>(tr);
        result.m_GetDia.resultText = TestScene.Make<Text>(tr);
        result.m_BestScoreIcon = new GameObject("BestScore");
        result.m_BestComboIcon = new GameObject("BestCombo");
        result.m_BestDistanceIcon = new GameObject("BestDistance");
        // The result screen reads only the monster of the InGamePanel prefab, whose own Awake needs the player.
        InGamePanel.instance = TestScene.Create<InGamePanel>();
        InGamePanel.instance.m_QueenFlowerMove = TestScene.Create<QueenFlowerMove>();
        return result;
    }

    /// <summary>
    /// An Image whose object also carries a RectTransform, for the result fields typed as
    /// RectTransform.
    /// </summary>
    static RectTransform RectImage(Transform parent)
    {
        return TestScene.Make<Image>(parent).gameObject.AddComponent<RectTransform>();
    }

    // What PlayerMove does with PlayerInfo on every tap.
    void Tap(int count = 1)
    {
        // Each tap also adds one height, so Tap(n) climbs n as well, which the height totals in
        // the game-over test count on.
        for (int i = 0; i < count; i++)
        {
            m_Player.AddCombo();
            m_Player.AddScore();
            m_Player.AddHeight();
            m_Player.AddTapCount();
        }
    }

    void Climb(int height)
    {
        // Height only; combo, score and tap count stay as they are.
        for (int i = 0; i < height; i++)
            m_Player.AddHeight();
    }

    /// <summary>
    /// While the game-over flag is set, the pause button does nothing; otherwise pausing freezes
    /// Time.time for 30 frames, and after Escape the next 30 frames add exactly 0.5 s.
    /// </summary>
    [Fact]
    public void PauseButtonStopsGameTimeAndEscapeResumesIt()
    {
        TestScene.Boot();
        BuildInGame();
        GameManager.instance.m_IsGameOver = true;
        m_TopBar.m_PauseButton.onClick.Invoke();
        Assert.False(m_PauseMenu.gameObject.activeSelf);
        Assert.False(TimeUtility.paused);

        GameManager.instance.m_IsGameOver = false;
        m_TopBar.m_PauseButton.onClick.Invoke();
        Assert.True(m_PauseMenu.gameObject.activeSelf);
        Assert.Equal(InGameUIManager.CurrentState.Pause, m_UI.GetCurrentState());
        Assert.True(TimeUtility.paused);
        float pausedAt = Time.time;
        EngineHost.RunFrames(30);
        Assert.Equal(pausedAt, Time.time);

        // The key is picked up during a frame, so one frame runs before the menu is checked.
        EngineHost.KeyDown(KeyCode.Escape);
        EngineHost.RunFrames(1);
        Assert.False(m_PauseMenu.gameObject.activeSelf);
        Assert.Equal(InGameUIManager.CurrentState.Playing, m_UI.GetCurrentState());
        Assert.False(TimeUtility.paused);
        EngineHost.RunFrames(30);
        Assert.Equal(pausedAt + 0.5f, Time.time, 3);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Three lanes at x −60, 0 and 60. A step toward an edge while already on it keeps the lane and
    /// reports direction Up, and rotation Y is 180 after a step left and 0 after a step right,
    /// unchanged at an edge. No UI is needed, so BuildInGame is skipped.
    /// </summary>
    [Fact]
    public void PlayerLanesStepOneAtATimeAndStopAtTheEdges()
    {
        TestScene.Boot();
        GetPlayerPosition position = TestScene.Make<GetPlayerPosition>();
        position.GameInitialization();
        var walk = new List<string>();
        System.Action<System.Action> step = move =>
        {
            move();
            walk.Add(position.m_PrevPosition + ">" + position.m_CurrentPosition + " " + position.GetPositionX() + " " + position.GetDirection() + " " + position.GetRotationY());
        };
        step(position.DirectionLeft);
        step(position.DirectionLeft);
        step(position.DirectionRight);
        step(position.DirectionRight);
        step(position.DirectionRight);
        step(position.DirectionLeft);
        Assert.Equal(new[]
        {
            "Mid>Left -60 MidLeft 180", "Left>Left -60 Up 180", "Left>Mid 0 LeftMid 0",
            "Mid>Right 60 MidRight 0", "Right>Right 60 Up 0", "Right>Mid 0 RightMid 180"
        }, walk);

        // GetPositionY does not always return the local y: at −40 it reports 20, while at −10 it
        // reads back −10.
        position.transform.localPosition = new Vector3(0f, -40f, 0f);
        Assert.Equal(20f, position.GetPositionY());
        position.transform.localPosition = new Vector3(0f, -10f, 0f);
        Assert.Equal(-10f, position.GetPositionY());
    }

    /// <summary>
    /// The scores fit two points per combo step: taps at combo 1, 2 and 3 give 2 + 4 + 6 = 12, the
    /// continue's tap at combo 4 adds 8, and the tap that restarts the combo at 1 adds 2, for 22.
    /// Height counts the five taps.
    /// </summary>
    [Fact]
    public void QuickTapsBuildTheComboAndScoreAndAContinueRestoresTheCombo()
    {
        TestScene.Boot();
        BuildInGame();
        EngineHost.RunFrames(60);
        Tap(2);
        EngineHost.RunFrames(10);
        Tap();
        Assert.Equal(3, m_Player.GetCombo());
        Assert.Equal("12", m_TopBar.m_ScoreText.text);

        // A blocked tap zeroes the combo; the continue brings back the last one and its first tap counts however late.
        m_Player.IndomitableWill();
        Assert.Equal(0, m_Player.GetCombo());
        m_Player.ContinueInitialization();
        Assert.Equal(3, m_Player.GetCombo());
        // Continuing sets the eggs to 50, the same count the ad-continue test sees.
        Assert.Equal(50, m_Player.GetEgg());
        EngineHost.RunFrames(60);
        Tap();
        Assert.Equal(4, m_Player.GetCombo());

        // A 40-frame gap, about 0.67 s, is long enough to restart the combo at 1, where the
        // 10-frame gap above was not; the run's best combo stays 4.
        EngineHost.RunFrames(40);
        Tap();
        Assert.Equal(1, m_Player.GetCombo());
        Assert.Equal(4, m_Player.GetResultCombo());
        Assert.Equal(22, m_Player.GetScore());
        Assert.Equal(5, m_Player.GetHeight());
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// With 500 coins stored and the coin buff at ×3, the total comes to 500 + 1×3 + 10×3 + 1 = 534
    /// once EndBuff(1) clears the multiplier, while the run's own count reaches only 4. Eggs go 100
    /// + 1×3 + 1 = 104 under the egg buff that EndBuff(2) ends.
    /// </summary>
    [Fact]
    public void PickupsCountWithBuffMultipliersAndHitsCostEggs()
    {
        TestScene.Boot();
        TestScene.Data.WriteUserData("myCoin", "500");
        BuildInGame();
        m_Player.SetBuff_Coin(3);
        m_Player.AddCoin();
        m_Player.AddCoin(10, false);
        m_Player.EndBuff(1);
        m_Player.AddCoin();
        Assert.Equal(534, m_Player.GetPlayerCoin());
        Assert.Equal(4, m_Player.GetGameCoin());
        Assert.Equal("534", m_TopBar.m_CoinText.text);
        m_Player.WritePlayerCoin();
        Assert.Equal(534, TestScene.Data.GetMyCoin);

        m_Player.SetBuff_Egg(3);
        m_Player.AddEgg();
        m_Player.EndBuff(2);
        m_Player.AddEgg();
        Assert.Equal(104, m_Player.GetEgg());

        int shieldsUsed = 0;
        // a shield given without a callback takes its hit all the same
        m_Player.SetBuff_Crash();
        // With a shield, 104 loses one egg. Each unshielded hit leaves about half, rounded up: 103
        // to 52, 51 to 26 and 26 to 13, and then 13 drops straight to 0. Only the second shield
        // runs a callback, so shieldsUsed ends at 1.
        var eggsAfterHits = new List<int> { m_Player.SubEgg(), m_Player.SubEgg() };
        m_Player.SetBuff_Crash(() => shieldsUsed++);
        eggsAfterHits.Add(m_Player.SubEgg());
        Assert.Equal("-1", m_ShowGetItem.m_ShowGetItemText.text);
        eggsAfterHits.Add(m_Player.SubEgg());
        eggsAfterHits.Add(m_Player.SubEgg());
        eggsAfterHits.Add(m_Player.SubEgg());
        Assert.Equal(new[] { 103, 52, 51, 26, 13, 0 }, eggsAfterHits);
        Assert.Equal(1, shieldsUsed);
        Assert.Equal("0", m_TopBar.m_EggText.text);

        // WritePlayerDia stores the run's 2 diamonds, starting from none.
        m_Player.AddDia(2);
        m_Player.WritePlayerDia();
        Assert.Equal(2, TestScene.Data.GetMyDia);
    }

    /// <summary>
    /// In the first round, a height of 43, a combo of 3 and a score of 2 + 4 + 6 = 12 beat none of
    /// 60, 5 and 30, so nothing is saved or posted. GameOver resets no counters, so the second
    /// round runs on to a height of 106, a combo of 6 and a score of 2 + 4 + … + 12 = 42, all new
    /// bests, and 42 goes to the leaderboard.
    /// </summary>
    [Fact]
    public void GameOverKeepsOnlyBeatenBestsAndAContinueNeedsMoreThanHalfTheBest()
    {
        TestScene.Boot();
        TestScene.Data.WriteUserData("bestScore", "30");
        TestScene.Data.WriteUserData("bestHeight", "60");
        TestScene.Data.WriteUserData("bestCombo", "5");
        BuildInGame();
        Climb(40);
        Tap(3);
        Assert.False(m_Player.CheckContinue());
        m_Player.GameOver();
        Assert.Equal(new[] { 30, 60, 5 }, new[] { TestScene.Data.GetBestScore, TestScene.Data.GetBestHeight, TestScene.Data.GetBestCombo });
        Assert.Empty(PlayGamesPlatform.HostBestScores);

        Climb(60);
        Tap(3);
        m_Player.GameOver();
        Assert.Equal(new[] { 42, 106, 6 }, new[] { TestScene.Data.GetBestScore, TestScene.Data.GetBestHeight, TestScene.Data.GetBestCombo });
        Assert.Equal(42, PlayGamesPlatform.HostBestScores[GPGSIds.leaderboard_highscore]);

        // The next round, against a best height of 106.
        m_Player.DataInitialization();
        // At 53, exactly half of 106, no continue is offered; at 54 one is, and at 106, the best
        // itself, none is.
        var offered = new List<bool>();
        Climb(53);
        offered.Add(m_Player.CheckContinue());
        Climb(1);
        offered.Add(m_Player.CheckContinue());
        Climb(52);
        offered.Add(m_Player.CheckContinue());
        Assert.Equal(new[] { false, true, false }, offered);
    }

    /// <summary>
    /// The coin slot shows its multiplier, between 2 and 10, as text whose first character is
    /// skipped when parsed, and with no coins stored one pickup pays exactly that. The shield slot
    /// hides its value, takes one hit (100 to 99), then deactivates with index 0, so the next hit
    /// takes 99 to 50.
    /// </summary>
    [Fact]
    public void BuffSlotMultipliesCoinsForThirtySecondsAndTheShieldTakesOneHit()
    {
        TestScene.Boot();
        BuildInGame();
        GetBuff coinBuff = BuildBuff();
        Transform home = coinBuff.transform.parent;
        coinBuff.StartBuff(TestScene.Data.FindBuffData(1), 1);
        // Starting moves the slot under the top bar's first buff icon; when the buff ends, the
        // slot goes back to its original parent.
        Assert.Same(m_TopBar.m_BuffIconTr[0], coinBuff.transform.parent);
        int multiplier = int.Parse(coinBuff.m_BuffValue.text.Substring(1));
        Assert.InRange(multiplier, 2, 10);
        m_Player.AddCoin();
        Assert.Equal(multiplier, m_Player.GetPlayerCoin());

        // Picked up again, the slot keeps the larger of its multiplier and a new roll.
        for (int shown = multiplier, i = 0; i < 20; i++)
        {
            coinBuff.ResetBuff(TestScene.Data.FindBuffData(1), 1);
            Assert.InRange(int.Parse(coinBuff.m_BuffValue.text.Substring(1)), shown, 10);
            shown = int.Parse(coinBuff.m_BuffValue.text.Substring(1));
        }
        // The buff animation's event starts the countdown.
        coinBuff.ShowBuffState();
        // 29 s after the countdown starts the slot still shows; by 31 s it is gone and a pickup
        // pays one coin again.
        EngineHost.RunFrames(29 * 60);
        Assert.True(coinBuff.gameObject.activeSelf);
        EngineHost.RunFrames(2 * 60);
        Assert.False(coinBuff.gameObject.activeSelf);
        Assert.Same(home, coinBuff.transform.parent);
        int coins = m_Player.GetPlayerCoin();
        m_Player.AddCoin();
        Assert.Equal(coins + 1, m_Player.GetPlayerCoin());

        GetBuff shield = BuildBuff();
        shield.StartBuff(TestScene.Data.FindBuffData(3), 3);
        Assert.False(shield.m_BuffValue.gameObject.activeSelf);
        Assert.Equal(99, m_Player.SubEgg());
        Assert.False(shield.gameObject.activeSelf);
        Assert.Equal(0, shield.m_BuffIndex);
        Assert.Equal(50, m_Player.SubEgg());
        Assert.Empty(EngineHost.Errors);
    }

    // A slot as BuffManager prepares it from the Buff prefab: started, then initialised.
    GetBuff BuildBuff()
    {
        // Each call makes a new parent named BuffManager, which the slot returns to once its buff
        // ends.
        GetBuff buff = TestScene.Create<GetBuff>(new GameObject("BuffManager").transform);
        buff.gameObject.AddComponent<Animator>();
        buff.m_BuffIcon_S = TestScene.Make<Image>(buff.transform);
        buff.m_BuffIcon_L = TestScene.Make<Image>(buff.transform);
        buff.m_Mask = TestScene.Make<Image>(buff.transform);
        buff.m_BuffValue = TestScene.Make<Text>(buff.transform);
        buff.gameObject.SetActive(true);
        buff.StartInGame();
        buff.Initialize();
        return buff;
    }

    /// <summary>
    /// SkillSettings arms one save: the first Stiffness call answers true, a second in the same run
    /// answers false, and calling SkillSettings again arms it anew.
    /// </summary>
    [Fact]
    public void ElevatorStiffnessSavesOnceARun()
    {
        TestScene.Boot();
        ElevatorSkill skill = TestScene.Make<ElevatorSkill>();
        var saves = new List<bool>();
        skill.SkillSettings();
        skill.StartSkill_Stiffness(saves.Add);
        skill.StartSkill_Stiffness(saves.Add);
        skill.SkillSettings();
        skill.StartSkill_Stiffness(saves.Add);
        Assert.Equal(new[] { true, false, true }, saves);
    }

    /// <summary>
    /// A height of 60 against a best of 100 opens the continue panel. A finished ad hides it, sets
    /// the eggs to 50 and raises the falling-row event once; the Continue animator flag is set only
    /// after some frames, within 70. A second WhetherToContinue in the same run goes straight to
    /// the result screen.
    /// </summary>
    [Fact]
    public void FinishedContinueAdResumesTheRunAndTheNextFallEndsIt()
    {
        TestScene.Boot();
        TestScene.Data.WriteUserData("bestHeight", "100");
        BuildInGame();
        CameraShake shake = TestScene.Make<CameraShake>();
        TestScene.Set(GameManager.instance, "m_CameraShake", shake);
        Continue playerContinue = TestScene.Create<Continue>();
        Animator continueAnim = playerContinue.gameObject.AddComponent<Animator>();
        playerContinue.gameObject.SetActive(true);
        playerContinue.StartInGame();
        // Stands in for the pooled blocks, which listen for the falling rows.
        int blockFalls = 0;
        GameManager.BlockFalling += () => blockFalls++;
        Climb(60);

        m_UI.WhetherToContinue();
        Assert.True(m_ContinuePanel.gameObject.activeSelf);
        Assert.Equal(InGameUIManager.CurrentState.Continue, m_UI.GetCurrentState());
        m_ContinuePanel.m_ContinueAdsButton.onClick.Invoke();
        Assert.False(m_ContinuePanel.gameObject.activeSelf);
        Assert.Equal(50, m_Player.GetEgg());
        Assert.Equal(1, blockFalls);
        Assert.False(continueAnim.GetBool("Continue"));
        EngineHost.RunFrames(70);
        Assert.True(continueAnim.GetBool("Continue"));
        Assert.Empty(EngineHost.Errors);

        m_UI.WhetherToContinue();
        Assert.False(m_ContinuePanel.gameObject.activeSelf);
        Assert.True(m_ResultPanel.gameObject.activeSelf);
        Assert.Equal(InGameUIManager.CurrentState.Result, m_UI.GetCurrentState());
    }

    /// <summary>
    /// With no coins, the coin button only opens the shop popup. A skipped ad keeps the continue
    /// panel open with the state and the 100 eggs unchanged; a failed ad ends the run on the result
    /// screen.
    /// </summary>
    [Fact]
    public void SkippedContinueAdOrTooFewCoinsChangeNothingAndAFailedAdEndsTheRun()
    {
        TestScene.Boot();
        TestScene.Data.WriteUserData("bestHeight", "100");
        BuildInGame();
        Climb(60);
        m_UI.WhetherToContinue();

        m_ContinuePanel.m_ContinueCoinButton.onClick.Invoke();
        Assert.True(m_ContinuePanel.m_GoToShopPopup.activeSelf);
        Assert.Equal(0, TestScene.Data.GetMyCoin);

        Advertisement.HostResult = ShowResult.Skipped;
        m_ContinuePanel.m_ContinueAdsButton.onClick.Invoke();
        Assert.True(m_ContinuePanel.gameObject.activeSelf);
        Assert.Equal(InGameUIManager.CurrentState.Continue, m_UI.GetCurrentState());
        Assert.Equal(100, m_Player.GetEgg());
        Assert.False(m_ResultPanel.gameObject.activeSelf);

        Advertisement.HostResult = ShowResult.Failed;
        m_ContinuePanel.m_ContinueAdsButton.onClick.Invoke();
        Assert.True(m_ResultPanel.gameObject.activeSelf);
        Assert.False(m_ContinuePanel.gameObject.activeSelf);
        Assert.Equal(InGameUIManager.CurrentState.Result, m_UI.GetCurrentState());
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Each result is shown once with a callback and once without; only the calls with a callback
    /// add to the list, so the three entries are one answer each, true only for Finished.
    /// </summary>
    [Fact]
    public void DoubleCoinAdAnswersTrueOnlyWhenFinishedAndEachCallbackOnce()
    {
        TestScene.Boot();
        AdsManager ads = GPGSManager.instance.GetAds();
        var answers = new List<bool>();
        foreach (ShowResult result in new[] { ShowResult.Finished, ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.HostResult = result;
            ads.ShowRewardedAdDoubleCoin(answers.Add);
            ads.ShowRewardedAdDoubleCoin();
        }
        Assert.Equal(new[] { true, false, false }, answers);
    }

    /// <summary>
    /// Three picked-up coins and 45 taps, scoring 2 + 4 + … + 90 = 2070, end on a result screen
    /// that shows + 2 and, after 90 frames, stores 5 coins. The finished ad hides its button and
    /// pays the run's 5 coins again, and pressing OK twice pays only once: 5 + 5 = 10.
    /// </summary>
    [Fact]
    public void DoubleCoinAdOnTheResultScreenPaysTheRunsCoinsOnceMore()
    {
        TestScene.Boot();
        BuildInGame();
        m_Player.AddCoin(3);
        Tap(45);
        Assert.Equal(2070, m_Player.GetScore());
        m_UI.GameOver();
        EngineHost.RunFrames(90);
        Assert.Equal("+ 2", m_ResultPanel.m_GetCoin.resultText.text);
        Assert.Equal(5, TestScene.Data.GetMyCoin);
        Assert.True(m_ResultPanel.m_ShowAdsButton.gameObject.activeSelf);

        Advertisement.HostResult = ShowResult.Finished;
        m_ResultPanel.m_ShowAdsButton.onClick.Invoke();
        Assert.False(m_ResultPanel.m_ShowAdsButton.gameObject.activeSelf);
        Assert.True(m_ResultPanel.m_AdsSuccessPopup.gameObject.activeSelf);
        Assert.Equal("Acquired 5 coins!", m_ResultPanel.m_AdsSuccessText.text);
        // The popup's OK button, pressed twice.
        m_ResultPanel.m_AdsSuccessPopup.OnClickOkButton();
        m_ResultPanel.m_AdsSuccessPopup.OnClickOkButton();
        Assert.Equal(10, TestScene.Data.GetMyCoin);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Run fifty times because the heights are random. From a player at 95, with 99 already an egg
    /// and a box, CreateEgg adds box heights only between 100 and 199, keeps the list sorted
    /// without repeats, leaves 99 first, and makes every egg height also a box height.
    /// </summary>
    [Fact]
    public void EachNewHundredDrawsItsBoxHeightsFromItsOwnEggHeights()
    {
        TestScene.Boot();
        // left inactive: its Awake pools prefabs
        CreateMapObject map = TestScene.Create<CreateMapObject>();
        for (int i = 0; i < 50; i++)
        {
            // at 95 the next hundred is drawn while 99, already a box, is still ahead
            var eggs = new List<int> { 99 };
            var boxes = new List<int> { 99 };
            // The three fields are reset on each pass, since CreateEgg grows the box list it is
            // given.
            TestScene.Set(map, "m_PlayerCurrentHeight", 95);
            TestScene.Set(map, "m_RandEggHeightToCreated", eggs);
            TestScene.Set(map, "m_RandRandomBoxHeightToCreated", boxes);
            // CreateEgg is a non-public instance method reached by reflection, with 0 passed as
            // its one float argument.
            typeof(CreateMapObject).GetMethod("CreateEgg", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(map, new object[] { 0f });
            Assert.Equal(99, boxes[0]);
            Assert.All(boxes.GetRange(1, boxes.Count - 1), height => Assert.InRange(height, 100, 199));
            Assert.Equal(boxes.Distinct().OrderBy(height => height), boxes);
            Assert.Subset(new HashSet<int>(eggs), new HashSet<int>(boxes));
        }
    }

    // A mover as the player's is, sent back after a hit.
    class BackwardMover : MoveToPosition
    {
        /// <summary>
        /// Makes MoveBackward callable from the test.
        /// </summary>
        public void Back(System.Action onComplete) { MoveBackward(onComplete); }
    }

    /// <summary>
    /// The backward move has not called back after 6 frames (0.1 s), but by 16 frames (about 0.27
    /// s) it has called back exactly once.
    /// </summary>
    [Fact]
    public void ABackwardMoveCallsItsCallbackOnArrival()
    {
        TestScene.Boot();
        BackwardMover mover = TestScene.Make<BackwardMover>();
        int arrived = 0;
        mover.Back(() => arrived++);
        EngineHost.RunFrames(6);
        Assert.Equal(0, arrived);
        EngineHost.RunFrames(10);
        Assert.Equal(1, arrived);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// The flower crash ends the game at once, but the egg burst waits for EnableIsShake, invoked
    /// after 0.2 s; by 15 frames (0.25 s) the burst is playing and m_IsShake is false.
    /// </summary>
    [Fact]
    public void AFlowerCrashDuringAHitKillsThePlayerWhenTheHitEnds()
    {
        TestScene.Boot();
        BuildInGame();
        BuffManager buffs = TestScene.Create<BuffManager>();
        // Given an empty slot dictionary and made the static instance directly, without being
        // activated.
        TestScene.Set(buffs, "m_DicGetBuff", new Dictionary<int, GetBuff>());
        BuffManager.instance = buffs;
        Player player = TestScene.Create<Player>();
        player.m_PlayerCharacter = TestScene.Make<Continue>(player.transform);
        player.m_EggParticleDie = TestScene.Make<ParticleSystem>(player.transform);
        player.gameObject.SetActive(true);
        PlayerCollision collision = TestScene.Make<PlayerCollision>(player.m_PlayerCharacter.transform);
        // The collision is linked by name to GameManager, this test's PlayerInfo and the Player.
        TestScene.Set(collision, "m_GameManager", GameManager.instance);
        TestScene.Set(collision, "m_PlayerInfo", m_Player);
        TestScene.Set(collision, "m_Player", player);

        // Billstar's skill took the block: the hit lasts 0.2 s and shakes no camera.
        collision.m_IsShake = true;
        collision.Invoke("EnableIsShake", 0.2f);
        collision.CrashQueenFlower();
        Assert.True(GameManager.instance.m_IsGameOver);
        Assert.False(player.m_EggParticleDie.isPlaying);
        EngineHost.RunFrames(15);
        Assert.True(player.m_EggParticleDie.isPlaying);
        Assert.False(collision.m_IsShake);
        Assert.Empty(EngineHost.Errors);
    }
}
