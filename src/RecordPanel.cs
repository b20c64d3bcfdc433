/*
 * Fills the record screen with the player's best score, best height, best combo and death count.
 * InitializeRecordPanel switches the UI state to Record and fills the four labels. A zero value is
 * written directly. Any other value counts up from zero over m_LimitTime seconds, driven by that
 * field's NumberCount coroutine. Awake must run first, since it creates the NumberCount instances
 * and fetches the data manager. Update forwards to the InputManager base only in the Record state,
 * and the exit handler returns to the main menu and hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class RecordPanel : InputManager {

    /// <summary>
    /// DataManger参照生成
    /// </summary>
    private DataManager m_DataManager;

    /// <summary>
    /// それぞれのデータを保持するクラス
    /// </summary>
    public CountStruct m_BestScore;
    public CountStruct m_BestDistance;
    public CountStruct m_BestCombo;
    public CountStruct m_Death;

    /// <summary>
    /// ローリング、コンプリート専用コールバック
    /// </summary>
    Action<bool> m_RollingCompleteCallback;

    /// <summary>
    /// ローリング、リミット時間
    /// </summary>
    float m_LimitTime = 1.0f;

    /// <summary>
    /// 初期化ロード
    /// </summary>
    void Awake()
    {
        m_DataManager = Singleton<GameManager>.instance.m_DataManager;

        //ESCボタンに実行する処理をIDに保存(Escキー入力で処理を実行)
        m_EscapeDelegate = OnClickExitButton;

        // The counters are created here rather than assigned, so numberCount is usable only after
        // Awake.
        m_BestScore.numberCount = new NumberCount();
        m_BestCombo.numberCount = new NumberCount();
        m_BestDistance.numberCount = new NumberCount();
        m_Death.numberCount = new NumberCount();
    }
    
    /// <summary>
    /// 毎フレーム更新
    /// </summary>
    protected override void Update()
    {
        if(Singleton<MainTitleUIManager>.instance.GetCurrentState() != MainTitleUIManager.CurrentState.Record)
        {
            return;
        }
        base.Update();
    }

    /// <summary>
    /// 初期化準備
    /// </summary>
    public void InitializeRecordPanel()
    {
        // The state is set before the counters start, so Update forwards input from the first
        // frame of the panel.
        Singleton<MainTitleUIManager>.instance.SetCurrentState(MainTitleUIManager.CurrentState.Record);

        ShowBestScore();
        ShowBestHeight();
        ShowBestCombo();
        ShowDeath();
    }

    /// <summary>
    /// ベストスコアの数値をローリング表示(メソッド引数に移行値、現在値などの調整です)
    /// </summary>
    void ShowBestScore()
    {
        // Zero skips the animation, and the label is set to the value's own text.
        if(m_DataManager.GetBestScore.CompareTo(0) == 0)
        {
            m_BestScore.resultText.text = m_DataManager.GetBestScore.ToString();
            return;
        }
        StartCoroutine(
            m_BestScore.numberCount.CoIncreaseNumberCount(
                0.0f,
                m_DataManager.GetBestScore,
                m_LimitTime,
                m_BestScore.resultText,
                string.Empty,
                "R",
                null,
                null)
        );
    }

    /// <summary>
    /// ベスト高さの数値をローリング表示(メソッド引数に移行値、現在値などの調整です)
    /// </summary>
    void ShowBestHeight()
    {
        if(m_DataManager.GetBestHeight.CompareTo(0) == 0)
        {
            m_BestDistance.resultText.text = m_DataManager.GetBestHeight.ToString();
            return;
        }
        // Height is the only record shown with a unit, "m".
        StartCoroutine(
            m_BestDistance.numberCount.CoIncreaseNumberCount(
                0.0f,
                m_DataManager.GetBestHeight,
                m_LimitTime,
                m_BestDistance.resultText,
                "m",
                "R",
                null,
                null)
        );
    }

    /// <summary>
    /// ベストコンボの数値をローリング表示(メソッド引数に移行値、現在値などの調整です)
    /// </summary>
    void ShowBestCombo()
    {
        if(m_DataManager.GetBestCombo.CompareTo(0) == 0)
        {
            m_BestCombo.resultText.text = m_DataManager.GetBestCombo.ToString();
            return;
        }
        StartCoroutine(
            m_BestCombo.numberCount.CoIncreaseNumberCount(
                0.0f,
                m_DataManager.GetBestCombo,
                m_LimitTime,
                m_BestCombo.resultText,
                string.Empty,
                "R",
                null,
                null)
        );
    }

    /// <summary>
    /// リタイアの数値をローリング表示(メソッド引数に移行値、現在値などの調整です)
    /// </summary>
    void ShowDeath()
    {
        if(m_DataManager.GetDeath.CompareTo(0) == 0)
        {
            m_Death.resultText.text = m_DataManager.GetDeath.ToString();
            return;
        }
        StartCoroutine(
            m_Death.numberCount.CoIncreaseNumberCount(
                0.0f,
                m_DataManager.GetDeath,
                m_LimitTime,
                m_Death.resultText,
                string.Empty,
                "R",
                null,
                null)
        );
    }

    /// <summary>
    /// ローリング
    /// </summary>
    /// <param name="max">超えてはいけない最終値</param>
    /// <param name="limitTime">ローリングに必要な時間,リミット</param>
    /// <param name="uiText">実際に表示しているuiTextオブジェクトをバインド</param>
    /// <param name="unit">ローリングが終わったあとに付く単位</param>
    /// <returns></returns>
    IEnumerator CoShowRolling(float max, float limitTime, Text uiText, string unit = "", Action<bool> onComplete = null)
    {
        // Each frame adds max / limitTime × deltaTime, so max 500 over 1 s climbs about 500 per
        // second. The displayed value is capped at max and truncated to int with separators, with
        // the unit appended.
        m_RollingCompleteCallback = onComplete;
        float currentValue = 0f;
        bool rollingComplete = false;

        float valueToAdd = max / limitTime;

        while(true)
        {
            //１フレーム休憩して次を実行(while文による停止を防ぐ)
            yield return null;
            
            currentValue += valueToAdd * Time.deltaTime;

            float valueToApplies = Mathf.Clamp(currentValue, currentValue, max);

            uiText.text = Utility.GetThousandCommaText((int)valueToApplies) + unit; 


            // limitTime counts down by deltaTime after each update. Once it is zero or below, the
            // callback is invoked with true, cleared, and the loop ends.
            if(limitTime <= 0.0f)
            {
                if(m_RollingCompleteCallback != null)
                {
                    rollingComplete = true;
                    m_RollingCompleteCallback.Invoke(rollingComplete);
                    m_RollingCompleteCallback = null;
                }
                break;
            }
            limitTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// タイトル帰還
    /// </summary>
    public void OnClickExitButton()
    {
        // Leaving the Record state stops Update from forwarding Escape before the panel is hidden.
        Singleton<MainTitleUIManager>.instance.SetCurrentState(MainTitleUIManager.CurrentState.MainMenu);
        Utility.Activate(this.gameObject, false);
    }
}
