/*
 * Shows the notice panel unless the player chose to hide it today, which is stored as the day of
 * the month under the "DAY" player pref.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class NoticePanel : MonoBehaviour
{
    public Text m_NoticeText;

    public void NoticeInitialization()
    {
        int iDay = 0;

        iDay = PlayerPrefs.GetInt("DAY", 0);

        // Only the day of the month (1-31) is compared. A 0 from NoticeReset, or from a missing
        // key, never matches, so the panel shows.
        if(iDay.CompareTo(int.Parse(DateTime.Now.ToString("dd"))) == 0)
        {
            Utility.Activate(this.gameObject, false);
            return;
        }
        else
        {
            Utility.Activate(this.gameObject, true);
        }
    }

    public void DoNotShowTodayPopup()
    {
        int iDay = 0;

        //오늘
        iDay = int.Parse(DateTime.Now.ToString("dd"));
        PlayerPrefs.SetInt("DAY", iDay);
    }

    public void OnClickOKButton()
    {
        Utility.Activate(this.gameObject, false);
    }

    public void NoticeReset()
    {
        PlayerPrefs.SetInt("DAY", 0);
    }
}
