/*
 * Keeps the in-game top bar in step with play: score, coin and egg counters, bar particles, a coin
 * count-up with a one-shot callback, buff icon slots and the glass-box buff animation. Awake must
 * run before ResultGetCoinCount or PlayGetBoxAni, as it creates the counter helper and caches this
 * GameObject's Animator.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class InGameTopBarPanel : MonoBehaviour
{
    public Warning m_Warning;
    public RectTransform m_CoinIconRect;
    public RectTransform m_EggIconRect;
    public ParticleSystem m_CoinBar;
    public ParticleSystem m_EggBar;
    public Button m_PauseButton;
    public Text m_ScoreText;
    public Text m_CoinText;
    public Text m_EggText;
    NumberCount m_CoinCount;

    /// <summary>
    /// Completion callback for the coin count-up, kept until the count finishes, then run once and
    /// cleared.
    /// </summary>
    System.Action m_ResultGetCoinCallback;

    // 유리박스 연출을 위한 요소들.
    Animator m_GetBoxAnim;
    public Transform[] m_BuffIconTr;
    public Image m_GetBuffIcon;
    public Image m_GetBuffDescription;
    public Text m_BuffValue;

    private void Awake()
    {
        m_CoinCount = new NumberCount();
        m_GetBoxAnim = GetComponent<Animator>();
    }

    public void RegisterButtonEvent()
    {
        // Each call adds one more listener to the pause button.
        m_PauseButton.onClick.AddListener(delegate
        {
            InGameUIManager.instance.GetPauseMenuPanel().OnClickPause();
        });
    }

    public void Initialize()
    {
        ShowCoinText(PlayerInfo.instance.GetPlayerCoin());
        ShowScoreText(PlayerInfo.instance.GetScore());
        ShowEggText(PlayerInfo.instance.GetEgg());
    }

    /// <summary>
    /// 위험 연출을 시작합니다.
    /// </summary>
    public void StartWarning()
    {
        m_Warning.StartWarning();
    }

    public void ShowScoreText(int score)
    {
        m_ScoreText.text = score.GetThousandCommaText();
    }

    public void ShowCoinText(int coin)
    {
        m_CoinText.text = coin.GetThousandCommaText();
    }

    public void ShowEggText(int egg)
    {
        m_EggText.text = egg.GetThousandCommaText();
    }

    /// <summary>
    /// 돈 필드가 나올 때 파티클 이펙트를 실행합니다.
    /// </summary>
    public void PlayCoinEffect()
    {
        // Checking isPlaying keeps repeated calls from restarting a bar effect that is already
        // running.
        if (!m_CoinBar.isPlaying)
        {
            m_CoinBar.Play();
        }
    }

    public void PlayEggEffect()
    {
        if (!m_EggBar.isPlaying)
        {
            m_EggBar.Play();
        }
    }

    /// <summary>
    /// 결과 화면에서 코인 카운트를 보여줍니다.
    /// </summary>
    public void ResultGetCoinCount(int curCoin, int resultCoin, Action onComplete = null)
    {
        // A null onComplete keeps any callback stored by an earlier call instead of clearing it.
        if (onComplete != null)
        {
            m_ResultGetCoinCallback = onComplete;
        }

        StartCoroutine(m_CoinCount.CoIncreaseNumberCount(
            curCoin, resultCoin, 1f,
            m_CoinText, string.Empty, "R", delegate
            {
                // Clearing after the call makes the callback fire once, even if another count-up
                // finishes later.
                if (m_ResultGetCoinCallback != null)
                {
                    m_ResultGetCoinCallback();
                    m_ResultGetCoinCallback = null;
                }
            }));
    }

    /// <summary>
    /// 오른쪽 상단쓰의 버프 아이콘에 아이콘을 초기화 해줍니다.
    /// </summary>
    public void SetBuffIcon(Transform buff)
    {
        // The buff goes into the first slot, in array order, that has no children, centered at
        // local zero; with slot 0 filled and slot 1 empty it lands in slot 1. If all slots are
        // filled it is not reparented.
        for(int i = 0; i < m_BuffIconTr.Length; ++i)
        {
            // 비어있는 Transform을 찾아서 넣어줍니다.
            if(m_BuffIconTr[i].transform.childCount < 1)
            {
                buff.SetParent(m_BuffIconTr[i].transform);
                buff.localPosition = Vector2.zero;
                break;
            }
        }
    }

    /// <summary>
    /// 유리박스 팝업에서 호출됩니다. 초기에 버프 항목 외에 어떤 버프인지 설정합니다.
    /// </summary>
    /// <param name="dataBuff"></param>
    public void SetGetBox(DataBuff dataBuff)
    {
        // The icon sprite path is the buff's icon path with "_M" appended.
        m_GetBuffIcon.sprite = Resources.Load<Sprite>(dataBuff.iconResources + "_M");
        m_GetBuffDescription.sprite = Resources.Load<Sprite>(dataBuff.GetBuffDescResources);
        m_GetBuffDescription.SetNativeSize();
    }

    /// <summary>
    /// 유리박스 팝업의 버프 설정.
    /// 인덱스가 3이면 텍스트를 출력하지 않도록 설정합니다.
    /// </summary>
    public void SetGetBoxValue(int index, int value)
    {
        // For any other index a value of 2 shows as "x2".
        if(index == 3)
        {
            m_BuffValue.text = string.Empty;
        }
        else
        {
            m_BuffValue.text = "x" + value.ToString();
        }
    }

    /// <summary>
    /// 유리박스 버프 타임 박스 아이콘 연출.
    /// </summary>
    public void PlayGetBoxAni(DataBuff dataBuff, int buffIndex, int currentValue)
    {
        // Sprites and value text are set before the trigger so the animation shows this buff's
        // content.
        SetGetBox(dataBuff);
        SetGetBoxValue(buffIndex, currentValue);
        m_GetBoxAnim.SetTrigger("GetBox");
    }

}
