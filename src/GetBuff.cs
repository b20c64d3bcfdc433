/*
 * Top-bar buff slot. StartBuff shows a buff's icons. For the coin and egg buffs (index 1 and 2) it
 * rolls a multiplier and hands it to PlayerInfo, while the crash buff (index 3) registers a
 * callback that clears the slot. ShowBuffState runs a 30-second mask fill that ends the buff and
 * resets the slot, and ResetBuff rerolls a running buff without lowering its multiplier.
 * Initialize returns the slot to its parent, ends coin or egg buffs and hides the slot.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GetBuff : MonoBehaviour
{
    private PlayerInfo m_PlayerInfo;
    private InGameTopBarPanel m_InGameTopBarPanel;

    [HideInInspector]
    public int m_BuffIndex;

    private Transform m_Tr;
    private Transform m_ParentTr;
    private DataBuff m_DataBuff;

    public Image m_BuffIcon_S;
    public Image m_BuffIcon_L;
    public Image m_Mask;
    private int m_CurrentValue;
    public Text m_BuffValue;
    private Animator m_BuffAnim;

    private IEnumerator m_CoStartBuff;

    protected void Awake()
    {
        m_Tr = transform;
        m_ParentTr = m_Tr.parent;
        m_PlayerInfo = Singleton<PlayerInfo>.instance;
        m_BuffAnim = GetComponent<Animator>();
        // The coroutine is created here so that Initialize and ShowBuffState always have one to
        // stop, even before the first start.
        m_CoStartBuff = CoShowBuffState();
    }

    public void StartInGame()
    {
        
    }
    public void QuitInGame()
    {
        
    }
    private void DataInitialization()
    {
        Debug.Log("DataInitialization()");
    }
    public void Initialize()
    {
        if (m_InGameTopBarPanel == null)
        {
            m_InGameTopBarPanel = Singleton<InGameUIManager>.instance.GetTopBarPanel();
        }
        if (m_Tr.parent != m_ParentTr)
        {
            m_Tr.SetParent(m_ParentTr);
        }
        // Indexes below 3 cover the timed coin and egg buffs, plus 0 for an empty slot; the crash
        // buff is cleared through its own callback instead.
        if (m_BuffIndex < 3)
        {
            m_PlayerInfo.EndBuff(m_BuffIndex);
            StopCoroutine(m_CoStartBuff);
        }
        m_BuffIndex = 0;
        Utility.Activate(gameObject, false);
    }
    public void StartBuff(DataBuff dataBuff, int index)
    {
        int randomValue = 0;
        m_DataBuff = dataBuff;
        Utility.Activate(gameObject, true);
        m_BuffIcon_S.sprite = Resources.Load<Sprite>(m_DataBuff.iconResources);
        m_BuffIcon_L.sprite = Resources.Load<Sprite>(m_DataBuff.iconResources + "_L");
        m_BuffIndex = index;

        // The crash buff has no multiplier, so its value text is hidden.
        if (m_BuffIndex != 3)
            Utility.Activate(m_BuffValue.gameObject, true);
        else
            Utility.Activate(m_BuffValue.gameObject, false);

        switch (index)
        {
            case 1: // 코인 버프
                // Random.Range with ints excludes the upper bound, giving 2 to 10.
                randomValue = Random.Range(2, 11);
                m_CurrentValue = randomValue;
                m_PlayerInfo.SetBuff_Coin(randomValue);
                SetBuffValueText();
                break;
            case 2: // 알 버프
                randomValue = Random.Range(2, 11);
                m_CurrentValue = randomValue;
                m_PlayerInfo.SetBuff_Egg(randomValue);
                SetBuffValueText();
                break;
            case 3: // 충돌 버프
                m_PlayerInfo.SetBuff_Crash(delegate () {
                    Initialize();
                });
                break;
        }

        m_BuffAnim.SetTrigger("StartBuff");

        Singleton<InGameUIManager>.instance.GetTopBarPanel().SetBuffIcon(m_Tr);
    }
    public void ResetBuff(DataBuff dataBuff, int index)
    {
        int randomValue = 0;
        m_DataBuff = dataBuff;
        m_BuffIndex = index;
        switch (index)
        {
            case 1: // 코인 버프
                randomValue = Random.Range(2, 11);
                // This keeps the larger value: a current 7 with a roll of 4 stays 7, while a roll
                // of 9 becomes 9.
                randomValue = m_CurrentValue <= randomValue ? randomValue : m_CurrentValue;
                m_CurrentValue = randomValue;
                m_PlayerInfo.SetBuff_Coin(randomValue);
                SetBuffValueText();
                break;
            case 2: // 알 버프
                randomValue = Random.Range(2, 11);
                randomValue = m_CurrentValue <= randomValue ? randomValue : m_CurrentValue;
                m_CurrentValue = randomValue;
                m_PlayerInfo.SetBuff_Egg(randomValue);
                SetBuffValueText();
                break;
        }
        m_BuffAnim.SetTrigger("StartBuff");
    }
    public void ShowBuffState()
    {
        if (m_BuffIndex == 3) return;

        // Restarting with a fresh enumerator resets the 30-second timer and empties the mask.
        StopCoroutine(m_CoStartBuff);
        m_CoStartBuff = CoShowBuffState();
        StartCoroutine(m_CoStartBuff);
    }

    public void PlayGetBoxAni()
    {
        Singleton<InGameUIManager>.instance.GetTopBarPanel().PlayGetBoxAni(m_DataBuff, m_BuffIndex, m_CurrentValue);
    }

    private void SetBuffValueText()
    {
        // The two-digit format shows 5 as x05 and 10 as x10.
        m_BuffValue.text = "x" + m_CurrentValue.ToString("00");
    }

    IEnumerator CoShowBuffState()
    {
        float currentValue = 0f;
        float targetValue = 1f;
        float limitTime = 30f;
        // The mask fills by 1/30 per second, going from 0 to full over 30 seconds.
        float valueToAdd = targetValue / limitTime;

        while (true)
        {
            yield return null;

            currentValue += valueToAdd * Time.deltaTime;
            // The lower bound equals the value itself, so this only caps the fill at 1.
            float valueToApplies = Mathf.Clamp(currentValue, currentValue, targetValue);
            m_Mask.fillAmount = valueToApplies;

            // limitTime is checked before it is decremented, so the end comes on the frame after
            // the 30 seconds run out.
            if(limitTime <= 0f)
            {
                m_PlayerInfo.EndBuff(m_BuffIndex);
                Initialize();
                break;
            }
            limitTime -= Time.deltaTime;
        }
    }
}
