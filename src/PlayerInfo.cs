/*
 * Keeps one run's player statistics, applies the item buffs and the egg shield, and saves new
 * records through DataManager. Awake loads the saved best score, height, combo and death count.
 * DataInitialization or ContinueInitialization then resets the per-run values. StartInGame must be
 * called before any method that refreshes the top or left bar, because the UI manager reference is
 * only set there. PlayerMove drives most of the per-tap calls, and GameOver writes a best value
 * only when the run beat it.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class PlayerInfo : Singleton<PlayerInfo>
{
    private InGameUIManager m_InGameUIManager;
    private DataManager m_DataManager;
    private ShowGetItem m_ShowGetItem;

    private int m_PlayerScore;
    private int m_PlayerBestScore;

    private int m_PlayerHeight;
    private int m_PlayerTapCount;
    private int m_PlayerBestHeight;

    private int m_PlayerCoin;
    private int m_CoinsFromGetTheGame;
    private int m_BuffCoin;

    private int m_PlayerEgg;
    private int m_BuffEgg;
    private bool m_BuffDivine;

    private int m_PlayerDia;

    private int m_PlayerCombo;
    private int m_PlayerLastCombo; // Continue Combo 초기화용
    private int m_PlayerResultCombo;
    private int m_PlayerBestCombo;
    /// <summary>
    /// Longest gap, in seconds, allowed between taps for CheckCombo to extend the combo. With 0.5,
    /// taps at 10.0 s and 10.4 s continue the combo, while taps at 10.0 s and 10.6 s reset it.
    /// </summary>
    private float m_ComboLeftTime = 0.5f;

    /// <summary>
    /// Set by SetBuff_Crash and invoked by SubEgg when the shield absorbs a hit.
    /// </summary>
    private System.Action m_DivineCrashCallback;

    private int m_PlayerDeath;
    private bool m_IsContinue;
    private float m_ComboTime;

    protected override void Awake()
    {
        base.Awake();
        // Reads the data manager from the GameManager singleton, so that singleton must already
        // exist when this Awake runs.
        m_DataManager = Singleton<GameManager>.instance.m_DataManager;
        m_ShowGetItem = FindObjectOfType<ShowGetItem>();

        // The best values are loaded once here and afterwards change only in GameOver.
        m_PlayerBestScore = m_DataManager.GetBestScore;
        m_PlayerBestHeight = m_DataManager.GetBestHeight;
        m_PlayerBestCombo = m_DataManager.GetBestCombo;

        m_PlayerDeath = m_DataManager.GetDeath;
    }
    public void StartInGame()
    {
        m_InGameUIManager = Singleton<InGameUIManager>.instance;
        // Each StartInGame subscription needs a matching QuitInGame removal, or CoinPurchase would
        // run once for each extra subscription.
        MainTitleUIManager.DataUpdate += CoinPurchase;
    }
    public void QuitInGame()
    {
        MainTitleUIManager.DataUpdate -= CoinPurchase;
    }

    /// <summary>
    /// 점수,높이,탭 횟수 초기화
    /// </summary>
    public void DataInitialization(int startEgg = 100)
    {
        m_PlayerScore = 0;
        m_PlayerHeight = 0;
        m_PlayerTapCount = 0;
        m_PlayerEgg = startEgg;
        m_BuffDivine = false;
        m_PlayerCombo = 0;
        m_PlayerResultCombo = 0;
        // Coins start from the saved balance, so m_PlayerCoin is a running total, while
        // m_CoinsFromGetTheGame counts only this run's animated gains.
        m_PlayerCoin = m_DataManager.GetMyCoin;
        m_CoinsFromGetTheGame = 0;
        m_PlayerDia = 0;
    }
    public void InitTapCount()
    {
        m_PlayerTapCount = 4;
    }

    public void CoinPurchase()
    {
        // Panel_TopBar에 Display 해줌
        m_PlayerCoin = m_DataManager.GetMyCoin;
        m_InGameUIManager.GetTopBarPanel().ShowCoinText(m_PlayerCoin);
    }

    public void ContinueInitialization()
    {
        m_IsContinue = true;
        // A continue refills eggs to 50 and restores the combo saved by the last AddCombo. It also
        // sets m_IsContinue, so the first tap afterwards always counts as a combo.
        m_PlayerEgg = 50;
        m_PlayerCombo = m_PlayerLastCombo;
        m_PlayerCoin = m_DataManager.GetMyCoin;
    }

    public void SetBuff_Coin(int value)
    {
        m_BuffCoin = value;
    }
    public void SetBuff_Egg(int value)
    {
        m_BuffEgg = value;
    }
    public void SetBuff_Crash(System.Action callback = null)
    {
        if(callback != null)
        {
            // A null callback keeps the previous one; SubEgg calls it, if any, when the shield is
            // used.
            m_DivineCrashCallback = null;
            m_DivineCrashCallback = callback;
        }
        // The shield stays armed until SubEgg uses it or DataInitialization clears it.
        m_BuffDivine = true;
    }
    public void EndBuff(int index)
    {
        // Index 1 ends the coin multiplier and index 2 ends the egg multiplier; any other index
        // changes nothing, including the shield.
        switch (index)
        {
            case 1:
                m_BuffCoin = 0;
                break;
            case 2:
                m_BuffEgg = 0;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 점수 추가
    /// </summary>
    public void AddScore()
    {
        // Uses the current combo. PlayerMove calls AddCombo before this method, so a tap that
        // raises the combo to 3 adds 6 points.
        m_PlayerScore = m_PlayerScore + GetCombo() * 2;
        GPGSManager.instance.UnlockAchievement_Score(m_PlayerScore);
        m_InGameUIManager.GetTopBarPanel().ShowScoreText(m_PlayerScore);
    }
    public int GetScore()
    {
        return m_PlayerScore;
    }

    public int GetBestScore()
    {
        return m_PlayerBestScore;
    }

    public void AddHeight()
    {
        m_PlayerHeight++;
        GPGSManager.instance.UnlockAchievement_Distance(m_PlayerHeight);
    }
    public void SubHeight()
    {
        m_PlayerHeight--;
    }
    public int GetHeight()
    {
        return m_PlayerHeight;
    }
    public int GetBestHeight()
    {
        return m_PlayerBestHeight;
    }

    public void AddTapCount()
    {
        m_PlayerTapCount++;
    }
    public void SubTapCount()
    {
        m_PlayerTapCount--;
    }
    public int GetTapCount()
    {
        return m_PlayerTapCount;
    }

    public void AddCoin(int add = 1, bool playAni = true)
    {
        // A multiplier of 0 means no buff. A buff of 3 turns add = 2 into 6.
        if(m_BuffCoin != 0)
        {
            add *= m_BuffCoin;
        }

        // Only animated gains count toward the per-run coin total; both kinds raise m_PlayerCoin.
        if(playAni)
        {
            m_ShowGetItem.PlayShowAddCoin(add);
            m_CoinsFromGetTheGame += add;
        }

        m_PlayerCoin += add;
        m_InGameUIManager.GetTopBarPanel().ShowCoinText(m_PlayerCoin);
    }
    public int GetPlayerCoin()
    {
        return m_PlayerCoin;
    }
    public int GetGameCoin()
    {
        return m_CoinsFromGetTheGame;
    }

    public void AddEgg(int add = 1)
    {
        if (m_BuffEgg != 0)
        {
            add *= m_BuffEgg;
        }

        m_ShowGetItem.PlayShowAddEgg(add);
        m_PlayerEgg += add;
        m_InGameUIManager.GetTopBarPanel().ShowEggText(m_PlayerEgg);
    }
    public int SubEgg()
    {
        // Below 20 eggs the player loses all of them, with no loss popup, and 0 is returned.
        if(m_PlayerEgg < 20)
        {
            m_PlayerEgg = 0;
            m_InGameUIManager.GetTopBarPanel().ShowEggText(m_PlayerEgg);
            return m_PlayerEgg;
        }

        int sub = 0;
        // An armed shield costs a single egg, is used up, and fires the stored callback.
        if (m_BuffDivine)
        {
            sub = 1;
            m_BuffDivine = false;
            m_DivineCrashCallback?.Invoke();
        }
        else
        {
            // Halves the eggs with integer division. For example, 45 eggs lose 22 and keep 23, and
            // 20 eggs lose 10.
            sub = Mathf.FloorToInt(m_PlayerEgg / 2);
        }
        
        m_ShowGetItem.PlayShowSubEgg(sub);
        m_PlayerEgg -= sub;
        m_InGameUIManager.GetTopBarPanel().ShowEggText(m_PlayerEgg);
        // Returns the egg count left after the loss.
        return m_PlayerEgg;
    }
    public int GetEgg()
    {
        return m_PlayerEgg;
    }

    public void AddDia(int add = 1)
    {
        m_PlayerDia += add;
        m_InGameUIManager.GetLeftBarPanel().ShowGetDiaAni(add);
    }
    public int GetDia()
    {
        return m_PlayerDia;
    }

    public void AddCombo()
    {
        // A tap inside the time window, or the first tap after a continue, raises the combo and
        // the run's highest combo. Otherwise the combo restarts at 1.
        if(CheckCombo())
        {
            m_PlayerCombo++;
            if (m_PlayerCombo > m_PlayerResultCombo)
            {
                m_PlayerResultCombo = m_PlayerCombo;
            }

            GPGSManager.instance.UnlockAchievement_Combo(m_PlayerCombo);
        }
        else
        {
            ClearCombo();
        }
        
        m_InGameUIManager.GetLeftBarPanel().ShowCombo(m_PlayerCombo);
        // Saved so that ContinueInitialization can restore this combo.
        m_PlayerLastCombo = m_PlayerCombo;
    }
    public void ClearCombo()
    {
        // Resets to 1 because the current tap counts. IndomitableWill resets to 0 instead, so the
        // next counted tap gives 1.
        m_PlayerCombo = 1;
    }
    public void IndomitableWill()
    {
        m_PlayerCombo = 0;
    }
    public int GetCombo()
    {
        return m_PlayerCombo;
    }
    public int GetResultCombo()
    {
        return m_PlayerResultCombo;
    }
    public int GetBestCombo()
    {
        return m_PlayerBestCombo;
    }

    public void AddDeath()
    {
        m_PlayerDeath++;
    }
    public int GetDeath()
    {
        return m_PlayerDeath;
    }
    
    /// <summary>
    /// 게임 오버 되었을 시 최고 기록 담기
    /// </summary>
    public void GameOver()
    {
        Debug.Log("GameOver");

        // Each record is reported and written only when strictly beaten; a tie writes nothing.
        if (m_PlayerScore > m_PlayerBestScore)
        {
            m_PlayerBestScore = m_PlayerScore;
            GPGSManager.instance.ReportScore(m_PlayerBestScore);
            WritePlayerBestScore(m_PlayerBestScore);
        }

        if (m_PlayerHeight > m_PlayerBestHeight)
        {
            m_PlayerBestHeight = m_PlayerHeight;
            WritePlayerBestHeight(m_PlayerBestHeight);
        }

        if (m_PlayerResultCombo > m_PlayerBestCombo)
        {
            m_PlayerBestCombo = m_PlayerResultCombo;
            WritePlayerBestCombo(m_PlayerBestCombo);
        }
    }

    /// <summary>
    /// Player가 Tap했을 때 연속기 계산해줌
    /// </summary>
    private bool CheckCombo()
    {
        bool isCheck = false;
        // After a continue, the first tap always counts and restarts the timer.
        if(m_IsContinue)
        {
            m_ComboTime = Time.time;
            m_IsContinue = false;
            return true;
        }

        if(Time.time - m_ComboTime <= m_ComboLeftTime)
        {
            isCheck = true;
        }
        else
        {
            isCheck = false;
        }
        // The timer restarts on every tap, so the window is measured from the previous tap and not
        // from the start of the combo.
        m_ComboTime = Time.time;
        return isCheck;
    }
    public bool CheckContinue()
    {
        Debug.Log("CheckContinue");
        float getScorePersent = Utility.GetSomeValueOfTotalValue(m_PlayerBestScore, m_PlayerScore, true);
        float getDistancePersent = Utility.GetSomeValueOfTotalValue(m_PlayerBestHeight, m_PlayerHeight, true);
        Debug.Log(m_PlayerScore + " " + m_PlayerBestScore);
        Debug.Log(m_PlayerHeight + " " + m_PlayerBestHeight);
        // No continue is offered until the best height reaches 100, whatever the current values
        // are.
        if (m_PlayerBestHeight < 100)
        {
            return false;
        }
        Debug.Log("getScorePersent : " + getScorePersent);
        Debug.Log("getDistancePersent : " + getDistancePersent);
		bool isCheck = false;
        // Offers a continue when either value is above 50, but never when either value equals
        // exactly 100.
        if (getScorePersent > 50f || getDistancePersent > 50f)
        {
            if(getScorePersent == 100f || getDistancePersent == 100f)
            {
                return false;
            }
            isCheck = true;
        }
        else
		{
            isCheck = false;
        }
        return isCheck;
    }
    
    public void WritePlayerCoin()
    {
        m_DataManager.WriteUserData("myCoin", m_PlayerCoin.ToString());
    }
    public void WritePlayerDia()
    {
        // Adds the saved diamonds into the field before writing, so afterwards m_PlayerDia holds
        // the saved total rather than this run's count.
        m_PlayerDia += m_DataManager.GetMyDia;
        m_DataManager.WriteUserData("myDia", m_PlayerDia.ToString());
    }
    private void WritePlayerBestScore(int bestScore)
    {
        m_DataManager.WriteUserData("bestScore", bestScore.ToString());
    }
    private void WritePlayerBestHeight(int bestHeight)
    {
        m_DataManager.WriteUserData("bestHeight", bestHeight.ToString());
    }
    private void WritePlayerBestCombo(int bestCombo)
    {
        m_DataManager.WriteUserData("bestCombo", bestCombo.ToString());
    }
    public void WritePlayerDeath()
    {
        // The death count is increased before it is written.
        AddDeath();
        m_DataManager.WriteUserData("death", m_PlayerDeath.ToString());
    }
}
