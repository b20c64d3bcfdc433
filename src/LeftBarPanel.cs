using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Left bar with combo count, skill icon and count, and the GetDia jackpot animation.
/// </summary>
public class LeftBarPanel : MonoBehaviour
{
    private DataManager m_DataManager;
    private DataCharacter m_DataCharacter;
    public EffCombo m_EffCombo;
    public Text m_ComboText;
    public Transform m_SkillBar; // 스킬 바 Transform

    public Vector2 m_SkillBarInitPos;
    public Image m_SkillIcon; // 스킬 아이콘
    public Text m_SkillNumText; // 스킬 갯수 출력 텍스트
    [HideInInspector] public string m_InitSkillNum; // 스킬 갯수 초기 자리 잡기 용도의 String변수
    public Animator m_SkillIconAnim; // Skill Icon의 Animator입니다.

    public Animator m_GetDiaAnim;       // GetDia잭팟인 경우의 연출 애니메이터.
    public Text m_GetDiaValue;          // GetDia가 로테이션 되면 나오는 텍스트값.
    public Image m_Description;      // GetDia가 로테이션 되면 나오는 이미지.

    private void Awake()
    {
        m_DataManager = GameManager.instance.m_DataManager;

        // Character data is looked up once, in Awake, from the character selected at that moment.
        m_DataCharacter = m_DataManager.FindCharacterData(
            m_DataManager.GetCurrentlyCharacter);

        // Read in Awake, so any value set in the Inspector is overwritten.
        m_SkillBarInitPos = m_SkillBar.localPosition;
    }

    /// <summary>
    /// 참조하는 데이터에 따라 스킬 아이콘 초기화
    /// </summary>
    public void SetSkillIcon()
    {
        m_SkillIcon.sprite = 
            Resources.Load<Sprite>(m_DataManager.FindSkillData(
                m_DataCharacter.type, m_DataCharacter.UID).resources);
    }

    public void LanguageSettings()
    {
        // Language 0 loads the Korean description sprite; any other value loads English.
        string language = GameManager.instance.Language == 0 ? "Kor" : "Eng";
        m_Description.sprite =
            Resources.Load<Sprite>("Image/buff_info_" + language + "_GetDia");
        m_Description.SetNativeSize();
    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void Initialize()
    {
        m_SkillNumText.text = m_InitSkillNum;
    }

    /// <summary>
    /// 정수 스킬 갯수를 단위와 함께 보여줍니다.
    /// </summary>
    public void ShowIntSkillNum(int intSkillNum, string unit = "")
    {
        // The unit follows the number, so 5 with "x" shows "5x".
        m_SkillNumText.text = intSkillNum + unit;
    }

    public void ShowFloatSkillNum(float floatSkillNum, string unit = "")
    {
        // Rounded to one decimal place, so 3.46 with unit "s" shows "3.5s".
        m_SkillNumText.text = Math.Round(floatSkillNum, 1) + unit;
    }

    public void ShowCombo(int combo)
    {
        m_EffCombo.ChangeComboCount(combo);
    }

    public void ShowGetDiaAni(int value)
    {
        m_GetDiaValue.text = "+" + value;
        m_GetDiaAnim.SetTrigger("GetDia");
    }
}
