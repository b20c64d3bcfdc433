/*
 * Checks the distance between the queen flower and the player each frame and drives a warning
 * indicator from it. StartWarning launches the loop. Once the distance has stayed under the active
 * threshold for half a second, the shake coroutine and the "Active" trigger start, and leaving
 * range stops and resets them. Inside the shake distance the indicator grows with closeness and
 * shakes at full progress. On game over the loop resets everything and ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Warning : MonoBehaviour
{
    private Transform       m_Tr;
    private Transform       m_PlayerTr;
    private Transform       m_QueenTr;
    private RectTransform   m_WarningRect;
    private Animator        m_WarningAnim;
    private ShakeObject     m_ShakeObject;

    private IEnumerator     m_CoWarning;
    private IEnumerator     m_CoShake;

    private Vector2         m_InitSize;

    private void Awake()
    {
        m_Tr            = transform;
        m_PlayerTr      = Singleton<InGamePanel>.instance.m_Player.transform;
        m_QueenTr       = Singleton<InGamePanel>.instance.m_QueenFlowerMove.transform;
        m_WarningRect   = transform.Find("Warning").GetComponent<RectTransform>();
        m_WarningAnim   = GetComponent<Animator>();
        m_ShakeObject   = new ShakeObject();

        m_InitSize      = m_WarningRect.sizeDelta;


        // One enumerator instance is reused, so starting it again after StopCoroutine continues
        // from where it stopped rather than from its beginning.
        m_CoShake = m_ShakeObject.CoShake(m_WarningRect);
    }

    public void StartWarning()
    {

        // Thresholds: the warning arms at distances under 900, growth is measured between 600 and
        // 500, and the growth target is 100 by 100.
        m_CoWarning = CoWarning(m_InitSize, new Vector2(100, 100), 900, 600, 500);
        StartCoroutine(m_CoWarning);


    }

    public void StopWarning()
    {

    }

    private void Update()
    {

    }

    IEnumerator CoWarning(Vector2 originSize, Vector2 maxSize, float startWarningActiveDistance, float startShakeDistance, float minDistance)
    {
        float delay = 0;
        bool isRunning = false;

        while (true)
        {

            float distance = Vector2.Distance(m_QueenTr.localPosition, m_PlayerTr.localPosition);

            if(distance < startWarningActiveDistance)
            {
                delay += Time.deltaTime;
            }
            else
            {
                // Leaving range zeroes the delay, which the exit check below detects in the same
                // frame.
                delay = 0;
            }

            if (delay >= 0.5f && !isRunning)
            {
                isRunning = true;
                StartCoroutine(m_CoShake);
                m_WarningAnim.SetTrigger("Active");
            }

            if(delay == 0 && isRunning)
            {
                isRunning = false;
                StopCoroutine(m_CoShake);
                m_WarningAnim.SetTrigger("InActive");
                m_WarningRect.sizeDelta = originSize;
            }


            if (isRunning && distance <= startShakeDistance)
            {
                // 쉐이킹 실행시키기
                float progress = Utility.GetSomeValueOfTotalValue(startShakeDistance-minDistance, (startShakeDistance-minDistance)- (distance-minDistance), false);
                // progress comes from the span 600-500=100 and how far into it the player is, e.g.
                // 50 at a distance of 550. resultSize scales maxSize.x by it.
                float resultSize = Utility.GetPercentOfTotalValue(maxSize.x, progress);

                // Only sizes above the initial width are applied, and the rect stays square while
                // it grows.
                if (resultSize > originSize.x)
                {
                    m_WarningRect.sizeDelta = new Vector2(resultSize, resultSize);
                }

                // The intensity checks stop the animator bool from being set again on every frame.
                if (progress == 100 && m_ShakeObject.m_intensity != 5)
                {
                    m_ShakeObject.m_intensity = 5;
                    m_WarningAnim.SetBool("Shake", true);
                }else if(progress != 100 && m_ShakeObject.m_intensity != 0)
                {
                    m_ShakeObject.m_intensity = 0;
                    m_WarningAnim.SetBool("Shake", false);
                }

            }
            

            yield return null;

            if (Singleton<GameManager>.instance.m_IsGameOver == true)
            {
                m_WarningRect.sizeDelta = originSize;
                m_ShakeObject.m_intensity = 0;
                m_WarningAnim.SetBool("Shake", false);
                // "InActive" fires only while this object's local x is below 150.
                if (m_Tr.localPosition.x < 150f)
                {
                    m_WarningAnim.SetTrigger("InActive");
                }
                StopCoroutine(m_CoShake);
                break;
            }
        }
      
    }
}
