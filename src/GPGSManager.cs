/*
 * Connects the game to Google Play Games: at Start it caches the purchase and ad components on the
 * same object, configures and activates the platform with saved games, and starts sign-in. The
 * sign-in outcome is kept in m_SignState, which gates the three achievement methods. Each of those
 * looks up an achievement's unlocked flag and reports 100 percent progress for one that is still
 * locked. Leaderboard posting and the built-in achievement and leaderboard screens go through the
 * same platform, and the screens first call SignCheck to retry sign-in when the local user is not
 * authenticated.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// 구글플레이서비스와 연결하는데 필요한 클래스
/// </summary>

public class GPGSManager : MonoBehaviour
{
    static private GPGSManager Instance = null;

    PurchaserManager m_PurchaserManager;        // 인앱 결제 관리하는 매니저
    AdsManager m_AdsManager;                    // 광고 관리하는 매니저

    /// <summary>
    /// Set inside the Authenticate callback and cleared by SignOut; the achievement methods do
    /// nothing while it is false.
    /// </summary>
    bool m_SignState;                           // 로그인 여부

    /// <summary>
    /// Lazy lookup: the first get searches the loaded scene for a GPGSManager and caches it, and
    /// later gets reuse it. If none exists the property returns null and searches again on the next
    /// get.
    /// </summary>
    public static GPGSManager instance
    {
        get
        {
            if (Instance == null)
                Instance = FindObjectOfType<GPGSManager>();
            return Instance;
        }
    }

    private void Start()
    {
        // 인앱 결제 매니저와 광고 매니저 캐싱
        m_PurchaserManager = GetComponent<PurchaserManager>();
        m_AdsManager = GetComponent<AdsManager>();

        // 저장된 게임 사용 설정
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        // config를 매계변수로 PlatformInstance 생성
        PlayGamesPlatform.InitializeInstance(config);
        // 디버그 로그 사용
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate로 Platform의 활성화
        PlayGamesPlatform.Activate();

        // 로그인
        SignIn();
    }

    /// <summary>
    /// Returns the component cached in Start, or null when Start has not run or no PurchaserManager
    /// sits on this GameObject.
    /// </summary>
    public PurchaserManager GetPurchaser()
    {
        if (m_PurchaserManager != null)
            return m_PurchaserManager;
        else
            return null;
    }

    /// <summary>
    /// Same as GetPurchaser, for the AdsManager cached in Start.
    /// </summary>
    public AdsManager GetAds()
    {
        if (m_AdsManager != null)
            return m_AdsManager;
        else
            return null;
    }

    // 유저의 고유번호를 반환하는 함수
    public string GetUserId()
    {
        // Reads the id from Social.localUser, so it reflects whichever user the activated platform
        // holds.
        return Social.localUser.id;
    }

    /// <summary>
    /// 로그인하는 함수
    /// 구글 플레이 서비스의 Authenticate를 이용하여 로그인
    /// 로그인 성공 여부를 판단하고 콜백으로 성공여부를 받게끔 구현
    /// </summary>
    /// <returns></returns>
    public bool SignIn()
    {
        bool result = false;
        // Authenticate reports its result through the callback, so the value returned below is the
        // one the callback has written by then, and false while it is still pending.
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                // if signed in
                Debug.Log("SignIn Success");
                Debug.Log(Social.localUser.id);
            }
            else
            {
                Debug.Log("SignIn failed");
            }
            result = success;
            // Keeping the flag in step with each result means a failed retry from SignCheck also
            // switches the achievement methods off.
            m_SignState = result;
        });
        return result;
    }

    // 구글 로그아웃
    public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
        // Cleared here because the achievement methods do not consult Social.localUser; they rely
        // only on this flag.
        m_SignState = false;
    }

    /// <summary>
    /// Only the exact milestones 500, 1000, 2000, 3000 and 5000 match. A call with 1500 or 5001
    /// hits no case and does nothing, so the caller has to pass the milestone value itself.
    /// </summary>
    public void UnlockAchievement_Distance(int distance)
    {
        if (!m_SignState)
            return;

        switch(distance)
        {
            case 500: 
                // Reporting 100 percent progress unlocks the achievement, and the IsUnlocked test
                // skips the report when it is already unlocked. The null callback means the
                // outcome is not observed.
                if(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_distance500).IsUnlocked.Equals(false))
                {
                    Debug.Log("Distance Achieve Unlock : " + distance);
                    PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_distance500, 100f, null);
                }
                break;
            case 1000: 
                if(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_distance1000).IsUnlocked.Equals(false))
                {
                    Debug.Log("Distance Achieve Unlock : " + distance);
                    PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_distance1000, 100f, null);
                }
                break;
            case 2000: 
                if(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_distance2000).IsUnlocked.Equals(false))
                {
                    Debug.Log("Distance Achieve Unlock : " + distance);
                    PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_distance2000, 100f, null);
                }
                break;
            case 3000: 
                if(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_distance3000).IsUnlocked.Equals(false))
                {
                    Debug.Log("Distance Achieve Unlock : " + distance);
                    PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_distance3000, 100f, null);
                }
                break;
            case 5000: 
                if(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_distance5000).IsUnlocked.Equals(false))
                {
                    Debug.Log("Distance Achieve Unlock : " + distance);
                    PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_distance5000, 100f, null);
                }
                break;
        }
    }

    /// <summary>
    /// Same pattern as the distance method, for combo milestones 50, 150, 300, 500 and 1000; any
    /// other count, such as 51, does nothing.
    /// </summary>
    public void UnlockAchievement_Combo(int combo)
    {
        if (!m_SignState)
            return;

        switch(combo)
        {
            case 50 : 
                // The first three cases also log the current IsUnlocked value before deciding.
                Debug.Log(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_tapCombo50).IsUnlocked);
                if(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_tapCombo50).IsUnlocked.Equals(false))
                {
                    Debug.Log("Distance Achieve Unlock : " + combo);
                    PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_tapCombo50, 100f, null);
                }
                break;
            case 150 : 
                Debug.Log(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_tapCombo150).IsUnlocked);
                if(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_tapCombo150).IsUnlocked.Equals(false))
                {
                    Debug.Log("Distance Achieve Unlock : " + combo);
                    PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_tapCombo150, 100f, null);
                }
                break;
            case 300 : 
                Debug.Log(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_tapCombo300).IsUnlocked);
                if(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_tapCombo300).IsUnlocked.Equals(false))
                {
                    Debug.Log("Distance Achieve Unlock : " + combo);
                    PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_tapCombo300, 100f, null);
                }
                break;
            case 500 : 
                if(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_tapCombo500).IsUnlocked.Equals(false))
                {
                    Debug.Log("Distance Achieve Unlock : " + combo);
                    PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_tapCombo500, 100f, null);
                }
                break;
            case 1000 : 
                if(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_tapCombo1000).IsUnlocked.Equals(false))
                {
                    Debug.Log("Distance Achieve Unlock : " + combo);
                    PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_tapCombo1000, 100f, null);
                }
                break;
        }
    }

    /// <summary>
    /// Unlike the exact-match switches, this uses thresholds in an else-if chain, so at most one
    /// achievement is reported per call: the lowest one still locked whose threshold the score
    /// reaches. Example: with 50000 already unlocked and score 320000, the first test fails and the
    /// second finds 150000 locked with 320000 &gt;= 150000, so it reports that one and stops. The
    /// 300000 achievement waits for a later call.
    /// </summary>
    public void UnlockAchievement_Score(int score)
    {
        if (!m_SignState)
            return;

        if(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_score50000).IsUnlocked.Equals(false) && score >= 50000)
        {
            Debug.Log("Score Achieve Unlock : " + score);
            PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_score50000, 100f, null);
        }
        else if(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_score150000).IsUnlocked.Equals(false) && score >= 150000)
        {
            Debug.Log("Score Achieve Unlock : " + score);
            PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_score150000, 100f, null);
        }
        else if(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_score300000).IsUnlocked.Equals(false) && score >= 300000)
        {            
            Debug.Log("Score Achieve Unlock : " + score);
            PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_score300000, 100f, null);
        }
        else if(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_score500000).IsUnlocked.Equals(false) && score >= 500000)
        {            
            Debug.Log("Score Achieve Unlock : " + score);
            PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_score500000, 100f, null);
        }
        else if(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_score1000000).IsUnlocked.Equals(false) && score >= 1000000)
        {          
            Debug.Log("Score Achieve Unlock : " + score);
            PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_score1000000, 100f, null);
        }
    }

    /// <summary>
    /// Posts to the high-score leaderboard without checking m_SignState; the callback only logs
    /// whether the platform accepted the score.
    /// </summary>
    public void ReportScore(int score) 
    {
        PlayGamesPlatform.Instance.ReportScore(score, GPGSIds.leaderboard_highscore, 
            (bool success) => {
            if(success)
                Debug.Log("Leaderboard Success");
            else
                Debug.Log("Leaderboard Failed");
        });
    }

    /// <summary>
    /// 업적 Ui를 보여주는 함수
    /// Social.ShowAchievementsUI를 이용한다.
    /// </summary>
    public void ShowAchievementUI()
    {
        // SignCheck may start a new sign-in. If that attempt has not succeeded by the time it
        // returns, the screen is not opened on this call.
        if(!SignCheck())
            return;
        
        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// 리더보드 Ui를 보여주는 함수
    /// Social.ShowLeaderboardUI를 이용한다.
    /// </summary>
    public void ShowLeaderboardUI()
    {
        // Same gate as ShowAchievementUI, with the outcome logged either way.
        if(SignCheck())
        {
                Debug.Log("ShowLeaderboard Success");
            Social.ShowLeaderboardUI();
        }
        else
            Debug.Log("ShowLeaderboard Failed");
    }

    /// <summary>
    /// 로그인 체크하는 함수
    /// 로그인 실패 시 로그인 시도
    /// </summary>
    /// <returns></returns>
    public bool SignCheck()
    {
        bool result = true;
        // CompareTo(false) == 0 holds only when authenticated is false. An already authenticated
        // user skips SignIn, and the method returns true without touching m_SignState.
        if(Social.localUser.authenticated.CompareTo(false) == 0)
        {
            // Returns SignIn's value, which is false while the authentication callback has not yet
            // run.
            result = SignIn();
        }
        return result;
    }
}
