/*
 * Shows Unity rewarded video ads and turns each result into a game action. The continue path
 * counts the attempt first. It then resumes the game only when the ad finished, and sends the
 * player to the result screen when the ad failed. The double-coin path keeps the caller's callback
 * in a field and reports true only for a finished ad and false for a skipped or failed one,
 * clearing the field after the call. When the ad placement is not ready, neither method shows
 * anything and no callback runs.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class AdsManager : MonoBehaviour
{
    private Action<bool> m_ShowAdsDoubleCoinCallback;

    // Initialize the Ads service:
    void Awake()
    {
        // The second argument puts the Ads service in test mode.
        Advertisement.Initialize("YOUR_GAME_ID", true);
    }

    public void ShowRewardedAdContinue()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult_Continue };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    public void ShowRewardedAdDoubleCoin(Action<bool> callback = null)
    {
        // A null argument leaves any earlier stored callback in place, so the next double-coin
        // result still reports to it.
        if (callback != null)
        {
            m_ShowAdsDoubleCoinCallback = callback;
        }

        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult_DoubleCoin };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult_Continue(ShowResult result)
    {
        // This is counted before the switch, so skipped and failed attempts count as well.
        Singleton<InGameUIManager>.instance.AddContinueCount();
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Singleton<GameManager>.instance.ContinueGame();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                Singleton<InGameUIManager>.instance.GetContinuePanel().OnClickGoToResult();
                break;
        }
    }

    private void HandleShowResult_DoubleCoin(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                if (m_ShowAdsDoubleCoinCallback != null)
                {
                    m_ShowAdsDoubleCoinCallback(true);
                    m_ShowAdsDoubleCoinCallback = null;
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                if (m_ShowAdsDoubleCoinCallback != null)
                {
                    m_ShowAdsDoubleCoinCallback(false);
                    m_ShowAdsDoubleCoinCallback = null;
                }
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                if (m_ShowAdsDoubleCoinCallback != null)
                {
                    m_ShowAdsDoubleCoinCallback(false);
                    m_ShowAdsDoubleCoinCallback = null;
                }
                break;
        }
    }
}
