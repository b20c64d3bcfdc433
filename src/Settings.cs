using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One loadout slot (character, elevator or pet): its preview objects and its skill widget.
/// </summary>
[Serializable]
public class Settings
{
    public Transform tr;
    public GameObject[] objects;
    public int count;
    public SettingSkill settingSkill;
    public Transform settingSkillTr;
    public Image itemImage;
}
