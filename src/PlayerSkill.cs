/*
 * Holds the four character skills, chosen in SkillSettings by the UID of the saved current
 * character: a charge-limited rescue, a timed egg absorption, a chance for a bigger coin reward,
 * and a charge-limited block destruction. Each counter property's setter also updates the left bar
 * display. Because of that, SkillSettings must set m_LeftBarPanel before any counter is assigned.
 * Charge-based skills report through onComplete whether a charge was spent.
 */
using UnityEngine;
using System.Collections;

public class PlayerSkill : MonoBehaviour
{
    private DataManager m_DataManager;

    public DataCharacter m_CurrentCharacter;
    private LeftBarPanel m_LeftBarPanel;

    private CameraShake m_CameraShake;
    private ShakeObject m_ShakeObject;

    // 광인(Edword)
    private int m_IndomitableWillCount;
    /// <summary>
    /// The setter refreshes the left bar display, so any assignment needs m_LeftBarPanel to be set
    /// first.
    /// </summary>
    public int indomitableWillCount
    {
        get { return m_IndomitableWillCount; }
        set
        {
            m_IndomitableWillCount = value;
            UpdateIntSkillNumInfo(m_IndomitableWillCount);
        }
    }

    // 흡인(Colin)
    private float m_AbsorptionTime;
    private float m_CurrentAbsorptionTime;
    public float currentAbsorptionTime
    {
        get { return m_CurrentAbsorptionTime; }
        set
        {
            m_CurrentAbsorptionTime = value;
            UpdateFloatSkillNumInfo(m_CurrentAbsorptionTime, "s");
        }
    }
    public delegate void AbsorptionHandler();
    public static event AbsorptionHandler Absorption;
    [HideInInspector]
    public bool m_IsAbsorption;

    // 사냥꾼(Rokka)
    private int m_BigWalletProbability;
    public int bigWalletProbability
    {
        get { return m_BigWalletProbability; }
        set
        {
            m_BigWalletProbability = value;
            UpdateIntSkillNumInfo(m_BigWalletProbability, "%");
        }
    }

    // 파괴자(Biystar)
    private int m_DestroyBlockCount;
    public int destroyBlockCount
    {
        get { return m_DestroyBlockCount; }
        set
        {
            m_DestroyBlockCount = value;
            UpdateIntSkillNumInfo(m_DestroyBlockCount);
        }
    }

    private float m_SkillNumInfo;

    public float m_ShakeDec;
    public float m_Intensity;
    public float m_ShakeTime;

    void Awake()
    {
        m_DataManager = Singleton<GameManager>.instance.m_DataManager;
        m_ShakeObject = new ShakeObject();
        m_CurrentCharacter = m_DataManager.FindCharacterData(m_DataManager.GetCurrentlyCharacter);
        m_CameraShake = Camera.main.GetComponent<CameraShake>();
    }

    public void SkillSettings()
    {
        m_LeftBarPanel = Singleton<InGameUIManager>.instance.GetLeftBarPanel();
        // UIDs 0 to 3 each configure one skill; any other UID configures none.
        switch (m_CurrentCharacter.UID)
        {
            case 0:
                indomitableWillCount = m_CurrentCharacter.GetSkillLevel;
                m_LeftBarPanel.m_InitSkillNum = indomitableWillCount.ToString();
                break;
            case 1:
                m_AbsorptionTime = m_CurrentCharacter.GetSkillLevel;
                currentAbsorptionTime = m_AbsorptionTime;
                m_LeftBarPanel.m_InitSkillNum = currentAbsorptionTime + "s";
                break;
            case 2:
                // Gives 25 percent per skill level; level 2 gives 50.
                bigWalletProbability = 25 * m_CurrentCharacter.GetSkillLevel;
                m_LeftBarPanel.m_InitSkillNum = bigWalletProbability + "%";
                break;
            case 3:
                destroyBlockCount = m_CurrentCharacter.GetSkillLevel;
                m_LeftBarPanel.m_InitSkillNum = destroyBlockCount.ToString();
                break;
        }
    }

    public void StartSkill_Edword(System.Action<bool> onComplete)
    {
        if (indomitableWillCount > 0)
        {
            m_LeftBarPanel.m_SkillIconAnim.SetTrigger("Edword");
            // Invoke finds IndomitableWill by its name string and calls it after 0.2 seconds, so
            // renaming that method breaks the call without a compile error.
            Invoke("IndomitableWill", 0.2f);
            indomitableWillCount -= 1;
            // true means a charge was spent; false means none was left.
            onComplete(true);
        }
        else
        {
            onComplete(false);
        }
    }
    private void IndomitableWill()
    {
        Singleton<InGamePanel>.instance.IndomitableWill();
    }

    public void StartSkill_Colin(Egg egg, bool alreadyGetEgg = false)
    {
        // 이미 흡인이 동작중이면
        if (egg.m_IsAbsorption == true)
        {
            // The egg is still collected, unless the caller already collected it.
            if (alreadyGetEgg == false)
            {
                egg.ObjectCollision();
            }
            return;
        }

        if (alreadyGetEgg == false)
        {
            egg.ObjectCollision();
        }

        // Absorption starts only when the skill has a duration and none is running; otherwise the
        // egg is just collected.
        if (m_AbsorptionTime > 0f && m_IsAbsorption == false)
        {
            Absorption();
            StartCoroutine(CoStartAbsorption());
        }
    }
    private IEnumerator CoStartAbsorption()
    {
        m_IsAbsorption = true;
        currentAbsorptionTime = m_AbsorptionTime;
        m_LeftBarPanel.m_SkillIconAnim.SetFloat("Colin", currentAbsorptionTime);
        // Counts down by frame time and updates the animator every frame. At zero it resets the
        // displayed time to full and clears the running flag.
        while (true)
        {
            yield return null;
            m_LeftBarPanel.m_SkillIconAnim.SetFloat("Colin", currentAbsorptionTime);
            if (currentAbsorptionTime <= 0f)
            {
                currentAbsorptionTime = m_AbsorptionTime;
                m_IsAbsorption = false;
                break;
            }
            currentAbsorptionTime -= Time.deltaTime;
        }
    }

    public void StartSkill_Rokka(Coin coin)
    {
        // Integer Random.Range excludes its upper bound, so it rolls 1 to 99, and a roll at or
        // below the probability succeeds.
        int createCoinPercent = Random.Range(1, 100);
        if (createCoinPercent <= bigWalletProbability)
        {
            m_LeftBarPanel.m_SkillIconAnim.SetTrigger("Rokka");
            coin.BigWalletSkill();
        }
        else
        {
            coin.ObjectCollision();
        }
    }

    public void StartSkill_Billstar(Block block, System.Action<bool> onComplete)
    {
        Debug.Log(destroyBlockCount);
        if (destroyBlockCount > 0)
        {
            block.DestroyBlock();
            // Puts the skill bar back at its starting position before the shake begins.
            m_LeftBarPanel.m_SkillBar.localPosition = m_LeftBarPanel.m_SkillBarInitPos;
            m_CameraShake.DestroyerShake();
            StartCoroutine(m_ShakeObject.CoShake(m_LeftBarPanel.m_SkillBar, m_Intensity, m_ShakeDec, m_ShakeTime));
            SoundManager.Instance.PlayEffect("Sound/Effect/InGame/Destroy");
            destroyBlockCount -= 1;
            onComplete(true);
        }
        else
        {
            onComplete(false);
        }
    }

    private void UpdateIntSkillNumInfo(int skillNum, string unit = "")
    {
        m_LeftBarPanel.ShowIntSkillNum(skillNum, unit);
    }
    private void UpdateFloatSkillNumInfo(float skillNum, string unit = "")
    {
        m_LeftBarPanel.ShowFloatSkillNum(skillNum, unit);
    }
}
