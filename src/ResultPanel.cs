/*
 * Builds the end-of-run result screen. Initialized sets InGameUIManager to Result, which gates
 * input, resets each counter text to zero and starts coroutines that roll up score, combo, height,
 * coins and diamonds over m_LimitTime, lighting an icon for each value equal to its stored best.
 * Coins reach the player through WriteCoin, which saves them and rolls the top bar's counter.
 * m_CurrentGetCoinValue holds the coin total shown here and is the starting point for the egg
 * conversion and the rewarded-ad bonus. Runs of height 1000 or more that still have eggs hide the
 * buttons and start the egg conversion animation half a second after the counting time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using LitJson;

public class ResultPanel : InputManager
{
    private DataManager     m_DataManager;
    private InGamePanel     m_InGamePanel;
    private PlayerInfo      m_PlayerInfo;

    [Header("보상형 동영상 관련")]
    public AdsSuccessPopup m_AdsSuccessPopup;
    public Text m_AdsSuccessText;

    public GameObject m_AdsFailedPopup;


    public Button m_ShowAdsButton;
    public Image m_ShowAdsImage;

    public Button m_RetryButton;
    public Button m_ExitButton;

    public CountStruct m_Score;
    public CountStruct m_Combo;
    public CountStruct m_Distance;
    public CountStruct m_GetCoin;
    public CountStruct m_GetDia;

    [Header("슬롯")]
    public RectTransform m_Slot;
    public Image m_CharacterIcon;
    public RectTransform m_ElevatorIcon;

    [Header("네임")]
    public RectTransform m_CharacterName;
    public RectTransform m_ElevatorName;

    [Header("최고기록 아이콘")]
    public GameObject m_BestScoreIcon;
    public GameObject m_BestComboIcon;
    public GameObject m_BestDistanceIcon;

    /// <summary>
    /// Holds the slot sprite's pixel size, the slot's laid-out size, and the value derived from
    /// both that scales the name images.
    /// </summary>
    private Vector2     m_OriginSize;
    private Vector2     m_CurrentSize;
    private Vector2     m_SetSizePercent;
    private Action<bool> m_RollingCompleteCallback;

    public GameObject   m_ConvertEggsToCoins;
    private Animator m_ConvertEggsToCoinsAnim;

    [Header("변환 코인 변수")]
    public float m_LimitTime = 1.0f;
    /// <summary>
    /// The coin total shown in the result coin counter. It is reset to zero in Initialized and
    /// grows with score coins and converted eggs.
    /// </summary>
    private int  m_CurrentGetCoinValue;


    private void Awake()
    {
        
        m_DataManager = Singleton<GameManager>.instance.m_DataManager;
        m_InGamePanel = Singleton<InGamePanel>.instance;

        m_PlayerInfo = Singleton<PlayerInfo>.instance;


        m_Score.numberCount = new NumberCount();
        m_Combo.numberCount = new NumberCount();
        m_Distance.numberCount = new NumberCount();
        m_GetCoin.numberCount = new NumberCount();
        m_GetDia.numberCount = new NumberCount();

        m_OriginSize = m_Slot.GetComponent<Image>().sprite.rect.size;
        m_CurrentSize = m_Slot.rect.size;

        // Computed here and again in each slot setter, so Awake's value is overwritten before it
        // is used.
        m_SetSizePercent = new Vector2(Utility.GetSomeValueOfTotalValue(m_OriginSize.x, m_CurrentSize.x), Utility.GetSomeValueOfTotalValue(m_OriginSize.y, m_CurrentSize.y));


        m_EscapeDelegate = OnClickGoToMain;

        // Language 0 loads the Korean ads label, and any other value loads the English one.
        string language = (Singleton<GameManager>.instance.Language == 0) ? "Kor" : "Eng";
        m_ShowAdsImage.sprite = (Sprite)Resources.Load("Image/Text_view-ads_" + language, typeof(Sprite));
        m_ShowAdsImage.SetNativeSize();

        m_ShowAdsButton.onClick.AddListener(delegate
        {
            OnClickDoubleCoin();
        }
        );

        m_ConvertEggsToCoinsAnim = GetComponent<Animator>();
    }


    public void Initialized()
    {
        Singleton<InGameUIManager>.instance.SetCurrentState(InGameUIManager.CurrentState.Result);

        Utility.Activate(m_BestScoreIcon, false);
        Utility.Activate(m_BestComboIcon, false);
        Utility.Activate(m_BestDistanceIcon, false);

        // The ad button appears only when the run earned coins: in-game coins plus one per full
        // 1000 score.
        int earnedCoins = m_PlayerInfo.GetGameCoin() + ConvertScoreToCoins();

        if (earnedCoins > 0)
        {
            Utility.Activate(m_ShowAdsButton.gameObject, true);
        }
        else
        {
            Utility.Activate(m_ShowAdsButton.gameObject, false);
        }

        SetCharacterSlot();
        SetElevatorSlot(m_ElevatorIcon);

        m_CurrentGetCoinValue = 0;

        // Counters start at zero. A Show method that sees a zero value returns early and leaves
        // this text as it is.
        m_Score.resultText.text = 0.ToString();
        m_Combo.resultText.text = 0.ToString();
        m_Distance.resultText.text = "0M";
        m_GetCoin.resultText.text = "+ " + 0.ToString();
        m_GetDia.resultText.text = "+ " + 0.ToString();

        ShowResultScore();
        ShowResultDistance();
        ShowCombo();
        ShowResultGetCoin();
        ShowResultGetDia();

        m_InGamePanel.m_QueenFlowerMove.HideQueenFlower(m_LimitTime);


        // Egg conversion needs a height of at least 1000 and at least one egg. The buttons then
        // stay hidden until CoinTextRolling enables them again.
        if (m_PlayerInfo.GetHeight() >= 1000 && m_PlayerInfo.GetEgg() > 0)
        {
            Utility.Activate(m_RetryButton, false);
            Utility.Activate(m_ExitButton, false);
            Utility.Activate(m_ShowAdsButton.gameObject, false);
            // Invoke finds the method by its name string, so renaming ConvertEggsToCoins breaks
            // this without a compile error.
            Invoke("ConvertEggsToCoins", m_LimitTime + 0.5f);
        }
    }



  

    protected override void Update()
    {
        // Inherited input handling runs only in the Result state, and retrying leaves that state
        // at once.
        if (Singleton<InGameUIManager>.instance.GetCurrentState() != InGameUIManager.CurrentState.Result)
        {
            return;
        }

        base.Update();
    }


    private void SetElevatorSlot(RectTransform rect)
    {
        DataElevator elevator = m_DataManager.FindElevatorData(m_DataManager.GetCurrentlyElevator);
        Vector2 hardSize;
        Vector2 hardSetSize;


        m_OriginSize = m_Slot.GetComponent<Image>().sprite.rect.size;
        m_CurrentSize = m_Slot.rect.size;

        m_SetSizePercent = new Vector2(Utility.GetSomeValueOfTotalValue(m_OriginSize.x, m_CurrentSize.x), Utility.GetSomeValueOfTotalValue(m_OriginSize.y, m_CurrentSize.y));

        #region Set Icon
        Image image = rect.GetComponent<Image>();
        // A missing resource path leaves the sprite null, and reading its rect below then throws.
        image.sprite = (Sprite)Resources.Load(elevator.settingResources, typeof(Sprite));


        hardSize = image.sprite.rect.size;
        // Each sprite dimension is scaled by the slot's derived value, so the icon and the name
        // follow the slot's scale relative to their native pixel size.
        hardSetSize = new Vector2(Utility.GetPercentOfTotalValue(hardSize.x, m_SetSizePercent.x), Utility.GetPercentOfTotalValue(hardSize.y, m_SetSizePercent.y));

        rect.sizeDelta = hardSetSize;
        #endregion

        #region Set NameImage
        Image nameImage = m_ElevatorName.GetComponent<Image>();
        nameImage.sprite = (Sprite)Resources.Load(elevator.nameResources_Result, typeof(Sprite));

        hardSize = nameImage.sprite.rect.size;
        hardSetSize = new Vector2(Utility.GetPercentOfTotalValue(hardSize.x, m_SetSizePercent.x), Utility.GetPercentOfTotalValue(hardSize.y, m_SetSizePercent.y));

        m_ElevatorName.sizeDelta = hardSetSize;
        #endregion
    }

    private void SetCharacterSlot()
    {
        DataCharacter character = m_DataManager.FindCharacterData(m_DataManager.GetCurrentlyCharacter);
        Vector2 hardSize;
        Vector2 hardSetSize;
        
        m_OriginSize = m_Slot.GetComponent<Image>().sprite.rect.size;
        m_CurrentSize = m_Slot.rect.size;

        m_SetSizePercent = new Vector2(Utility.GetSomeValueOfTotalValue(m_OriginSize.x, m_CurrentSize.x), Utility.GetSomeValueOfTotalValue(m_OriginSize.y, m_CurrentSize.y));

        #region Set Icon
        Image nameImage = m_CharacterName.GetComponent<Image>();
        // The character icon keeps its layout size; only the name image is resized.
        m_CharacterIcon.sprite = (Sprite)Resources.Load(character.objectResources, typeof(Sprite));
        nameImage.sprite = (Sprite)Resources.Load(character.GetNameResources, typeof(Sprite));

        hardSize = nameImage.sprite.rect.size;
        hardSetSize = new Vector2(Utility.GetPercentOfTotalValue(hardSize.x,m_SetSizePercent.x), Utility.GetPercentOfTotalValue(hardSize.y, m_SetSizePercent.y));

        m_CharacterName.sizeDelta = hardSetSize;
        #endregion
    }

    private void SetElevatorPosition(RectTransform rect)
    {
        DataElevator elevator = m_DataManager.FindElevatorData(m_DataManager.GetCurrentlyElevator);
        // Places the given rect at the elevator's configured position, with z set to 0.
        rect.localPosition = new Vector2(elevator.elevatorSetPos.x, elevator.elevatorSetPos.y);
    }

    // 재시도 버튼
    public void OnClickRetryGame()
    {
        // Leaving Result first stops input, and the buttons return only when RetryGame runs its
        // callback.
        Singleton<InGameUIManager>.instance.SetCurrentState(InGameUIManager.CurrentState.Normal);
        Utility.Activate(m_RetryButton, false);
        Utility.Activate(m_ExitButton, false);
        Utility.Activate(m_ShowAdsButton, false);

        Singleton<GameManager>.instance.RetryGame(() =>
        {
            Utility.Activate(m_RetryButton, true);
            Utility.Activate(m_ExitButton, true);
            Utility.Activate(m_ShowAdsButton, true);
        });
    }

    public void OnClickGoToMain()
    {
        // The buttons hide before the scene change so they cannot be pressed twice, and the
        // background music pauses.
        Utility.Activate(m_ExitButton, false);
        Utility.Activate(m_RetryButton, false);
        Utility.Activate(m_ShowAdsButton, false);
        DontDestroySingleton<SoundManager>.Instance.PauseBGM();
        Singleton<GameManager>.instance.GoToMain();
    }


    #region Result Show
    private void ShowResultScore()
    {
        int score = m_PlayerInfo.GetScore();
        if (score == 0)
        {
            return;
        }

        // Equality with the stored best lights the record icon, which covers both new and tied
        // bests.
        if (score == m_PlayerInfo.GetBestScore())
        {
            Utility.Activate(m_BestScoreIcon, true);
        }

        StartCoroutine(m_Score.numberCount.CoIncreaseNumberCount(0, score, m_LimitTime, m_Score.resultText, string.Empty, "R"));
    }

    private void ShowCombo()
    {
        int combo = m_PlayerInfo.GetResultCombo();
        if (combo == 0)
        {
            return;
        }

        if (combo == m_PlayerInfo.GetBestCombo())
        {
            Utility.Activate(m_BestComboIcon, true);
        }
        StartCoroutine(m_Combo.numberCount.CoIncreaseNumberCount(0, combo, m_LimitTime, m_Combo.resultText, string.Empty, "R"));
    }

    private void ShowResultDistance()
    {
        int height = m_PlayerInfo.GetHeight();
        if (height == 0)
        {
            return;
        }

        if (height == m_PlayerInfo.GetBestHeight())
        {
            Utility.Activate(m_BestDistanceIcon, true);
        }
        StartCoroutine(m_Distance.numberCount.CoIncreaseNumberCount(0, height, m_LimitTime, m_Distance.resultText, "M", "R"));
    }

    private void ShowResultGetCoin()
    {
        // Only score coins go into this counter, e.g. a score of 2500 adds 2. In-game coins are
        // not added here.
        m_CurrentGetCoinValue += ConvertScoreToCoins();

        // The balance is read before WriteCoin, so the top bar rolls from the old balance.
        int firstGetCoinValue = m_PlayerInfo.GetPlayerCoin();

        if (m_CurrentGetCoinValue == 0)
        {
            return;
        }

        WriteCoin(firstGetCoinValue, m_CurrentGetCoinValue);

        StartCoroutine(m_GetCoin.numberCount.CoIncreaseNumberCount(0, m_CurrentGetCoinValue, m_LimitTime, m_GetCoin.resultText, "+", "L"));
    }

    private int ConvertScoreToCoins()
    {
        int coins = 0;

        if (m_PlayerInfo.GetScore() >= 1000)
        {
            // Integer truncation gives one coin per full 1000, e.g. 2999 gives 2, and anything
            // below 1000 gives 0.
            coins = (int)(m_PlayerInfo.GetScore() / 1000f);
        }

        return coins;
    }

    private void ConvertEggsToCoins()
    {
        m_ConvertEggsToCoinsAnim.SetTrigger("Start");
    }

    private void CoinTextRolling()
    {
        // The balance is read before the eggs are added, for the top bar roll.
        int playerCoin = m_PlayerInfo.GetPlayerCoin();
        Debug.Log(m_PlayerInfo.GetPlayerCoin());
        int playerEgg  = m_PlayerInfo.GetEgg();

        // Eggs convert one to one, e.g. 2 coins shown plus 5 eggs counts the display from 2 to 7.
        int totalCoin = m_CurrentGetCoinValue + playerEgg;

        WriteCoin(playerCoin, playerEgg);

        StartCoroutine(m_GetCoin.numberCount.CoIncreaseNumberCount(m_CurrentGetCoinValue, totalCoin, m_LimitTime, m_GetCoin.resultText, "+", "L", () =>
        {
            // Tells the conversion animator that the count has finished.
            m_ConvertEggsToCoinsAnim.SetTrigger("RollingEnd");
        }));

        // Updated right after the roll starts, so a later ad bonus counts from the post-egg total.
        m_CurrentGetCoinValue = totalCoin;

        Utility.Activate(m_RetryButton, true);
        Utility.Activate(m_ExitButton, true);
        Utility.Activate(m_ShowAdsButton.gameObject, true);
    }

    private void ShowResultGetDia()
    {
        int dia = m_PlayerInfo.GetDia();
        if (dia == 0)
        {
            return;
        }

        // Diamonds are saved before the count animates, and a zero amount skips the save.
        m_PlayerInfo.WritePlayerDia();
        StartCoroutine(m_GetDia.numberCount.CoIncreaseNumberCount(0, dia, m_LimitTime, m_GetDia.resultText, string.Empty, "R"));
    }

    private void OnClickDoubleCoin()
    {
        // On a finished ad, the bonus is the in-game coins plus the displayed total, e.g. 10 and 2
        // award 12 more, shown rolling from 2 to 14. The balance is read now, but the coins are
        // saved only when the success popup runs its callback.
        GPGSManager.instance.GetAds().ShowRewardedAdDoubleCoin(new Action<bool>((bool finished) =>
        {
            if (finished)
            {
                int getCoins = m_PlayerInfo.GetGameCoin() + m_CurrentGetCoinValue;

                int playerCoin = m_PlayerInfo.GetPlayerCoin();

                if (Singleton<GameManager>.instance.Language == 0)
                {
                    m_AdsSuccessText.text = "코인 " + getCoins + " 획득!";
                }
                else
                {
                    m_AdsSuccessText.text = "Acquired " + getCoins + " coins!";
                }

                m_AdsSuccessPopup.ShowPopup(() =>
                {
                    WriteCoin(playerCoin, getCoins);

                    StartCoroutine(m_GetCoin.numberCount.CoIncreaseNumberCount(m_CurrentGetCoinValue, m_CurrentGetCoinValue + getCoins, m_LimitTime, m_GetCoin.resultText, "+", "L"));
                });

                Debug.Log(m_PlayerInfo.GetPlayerCoin() + "   " + m_PlayerInfo.GetGameCoin() + "   " + ConvertScoreToCoins());

                // Hiding the button limits the bonus to one per result screen, until
                // CoinTextRolling or the retry callback shows it again.
                Utility.Activate(m_ShowAdsButton.gameObject, false);
            }
            else
            {
                // An unfinished ad only shows the failure popup, and no coins are written.
                Utility.Activate(m_AdsFailedPopup, true);
            }
        }));

    }

    private void WriteCoin(int playerCoin, int addCoin)
    {
        // The caller passes the balance it read before this call, and the top bar rolls from that
        // value to that value plus addCoin.
        m_PlayerInfo.AddCoin(addCoin, false);
        m_PlayerInfo.WritePlayerCoin();

        int afterPlusCoin = playerCoin + addCoin;
        Singleton<InGameUIManager>.instance.GetTopBarPanel().ResultGetCoinCount(playerCoin, afterPlusCoin);
    }


    public void OnClickOKButton(GameObject obj)
    {
        // Hides whichever popup object the button passes in.
        Utility.Activate(obj, false);
    }
    #endregion

}
