/*
 * A skill slot that adjusts its button and level image by skill type and opens a shared
 * description popup when clicked. InitializeSettingSkill must run first, because it stores the
 * popup's container and text component. UpdateSkillData must also run before a click, because it
 * stores the skill whose description is shown. On click, the popup is moved under the container,
 * filled in and shown. A coroutine then polls input each frame until a release lands on the
 * description, and puts the popup back under this slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class SettingSkill : MonoBehaviour
{
    private DataManager m_DataManager;
    private DataSkill m_DataSkill;
    public Image m_SkillIcon;
    public Image m_SkillLevel;
    public Image m_SkillName;
    Transform m_Tr;
    public Transform m_SkillPopup;
    Transform m_SkillPopupTr;
    Text m_DescriptionText;

    void Awake()
    {
        m_Tr = transform;
    }

    /// <summary>
    /// Type 10 turns the Button off and type 0 shows the level image; other types change neither.
    /// </summary>
    public void InitializeSettingSkill(DataSkill data, Transform skillPopupTr)
    {
        if (data.type == 10)
        {
            Utility.Activate(this.GetComponent<Button>(), false);
        }

        if (data.type == 0)
        {
            Utility.Activate(m_SkillLevel.gameObject, true);
        }

        m_SkillPopupTr = skillPopupTr;
        // The first Text found under the popup receives the description.
        m_DescriptionText = m_SkillPopup.GetComponentInChildren<Text>();
    }

    public void UpdateSkillData(DataSkill data, DataCharacter dataCharacter = null)
    {
        m_DataSkill = data;

        if (data.type == 0)
        {
            // For type 0, dataCharacter must be given, because its level is appended to the path;
            // level 3 loads "Image/SkillLevel/setting_skilLv3".
            m_SkillLevel.sprite = Resources.Load<Sprite>("Image/SkillLevel/setting_skilLv" + dataCharacter.GetSkillLevel);
        }
    }

    public void OnClickShowSkillDescription()
    {
        // 클릭하면 팝업 켜고, 스킬 설명 보여주기. 그리고 설명 영역을 누르면 닫기
        m_SkillPopup.SetParent(m_SkillPopupTr);
        Utility.Activate(m_SkillPopup.gameObject, true);
        Utility.Activate(m_SkillPopupTr.gameObject, true);
        m_DescriptionText.text = (m_DataSkill.GetDescription);
        // Each click starts one more polling coroutine.
        StartCoroutine(CoCloseShowSkillDescription());
    }

    IEnumerator CoCloseShowSkillDescription()
    {
        while (true)
        {
            // Yielding before any check means input from the frame in which the coroutine started
            // is not tested.
            yield return null;

            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                Ray ray = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit hit;

                // Only the first touch is checked, and only in the frame it ends.
                if (touch.phase == TouchPhase.Ended)
                {
                    if (Physics.Raycast(ray, out hit))
                    {
                        // Only a 3D physics hit on an object named exactly "SkillDescription"
                        // closes the popup; any other tap keeps the loop running.
                        if(hit.collider.name.CompareTo("SkillDescription") == 0)
                        {
                            m_SkillPopup.SetParent(m_Tr);
                            Utility.Activate(m_SkillPopup.gameObject, false);
                            Utility.Activate(m_SkillPopupTr.gameObject, false);
                            break;
                        }
                    }
                }
            }

            // Mouse releases are handled the same way as touches.
            if (Input.GetMouseButtonUp(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider.name.CompareTo("SkillDescription") == 0)
                    {
                        m_SkillPopup.SetParent(m_Tr);
                        Utility.Activate(m_SkillPopup.gameObject, false);
                        Utility.Activate(m_SkillPopupTr.gameObject, false);
                        break;
                    }
                }
            }

        }
    }
}
