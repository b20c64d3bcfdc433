/*
 * Holds one character record built from a LitJson object. The constructor hands the data to Parse,
 * which copies each known key into the matching field, and the getters pick Korean or English text
 * by the game's language setting. Skill level, egg count and defence are private; they are set
 * only by Parse, and skill level can also be written through SetSkillLevel.
 */
using LitJson;
using System;
using UnityEngine;

[Serializable]
public class DataCharacter {

    public int UID;                     // UID
    public int type;                    // Type
    public int grade;                   // Grade
    public string name;                 // 캐릭터 명
    public string desc_Kor;             // 설명 Kor
    public string desc_Eng;             // 설명 Eng
    public string objectResources;      // Object 리소스
    public string headResources;        // Head 리소스
    public string nameResources_Kor;    // 캐릭터명 Resources Kor
    public string nameResources_Eng;    // 캐릭터명 Resources Eng

    public float continuePosition;      // 이어하기 이동 더하기 값
    public bool isNew;                  // New 아이템 확인
    public int skillIndex;              // 스킬 인덱스

    /// <summary>
    /// These three have no [SerializeField], so Unity's serializer leaves them out even though the
    /// class is [Serializable]; they are reachable only through the getters below.
    /// </summary>
    int skillLevel;               // 스킬 레벨
    int myEggCount;               // 보유 개수
    int eggDefence;               // 방어력


    /// <summary>
    /// JsonData를 파싱하여 클래스로 변경합니다.
    /// </summary>
    public DataCharacter(JsonData data) {
        Parse(data);
    }

    /// <summary>
    /// Json 데이터의 key를 확인하엿 해당하는 값을 매치합니다.
    /// </summary>
    void Parse(JsonData data) {
        // Every key is optional, and a missing one leaves the field at its default of 0, null or
        // false. A present value is converted from its string form, so int.Parse throws on text
        // such as "3.5" or "abc", and the exception escapes the constructor.
        if (DataManager.JsonDataContainsKey(data, "UID")) {
            this.UID = int.Parse(data["UID"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "type")) {
            this.type = int.Parse(data["type"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "grade")) {
            this.grade = int.Parse(data["grade"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "name")) {
            this.name = data["name"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "desc_Kor")) {
            this.desc_Kor = data["desc_Kor"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "desc_Eng")) {
            this.desc_Eng = data["desc_Eng"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "objectResources")) {
            this.objectResources = data["objectResources"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "headResources")) {
            this.headResources = data["headResources"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "nameResources_Kor")) {
            this.nameResources_Kor = data["nameResources_Kor"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "nameResources_Eng")) {
            this.nameResources_Eng = data["nameResources_Eng"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "continuePosition")) {
            // float.Parse follows the current culture, so a value like "1.5" can be read
            // differently where the decimal separator is a comma.
            this.continuePosition = float.Parse(data["continuePosition"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "isNew")) {
            // bool.Parse accepts only true or false, in any letter case, and throws on other text
            // such as 1.
            this.isNew = bool.Parse(data["isNew"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "skillIndex")) {
            this.skillIndex = int.Parse(data["skillIndex"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "myEggCount")) {
            this.myEggCount = int.Parse(data["myEggCount"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "eggDefence")) {
            this.eggDefence = int.Parse(data["eggDefence"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "skillLevel")) {
            this.skillLevel = int.Parse(data["skillLevel"].ToString());
        }
    }

    #region GET, SET
    public string GetNameResources {
        get {
            // Language 0 selects Korean; any other value, for example 1 or 7, falls through to
            // English.
            switch (Singleton<GameManager>.instance.Language) {
                case 0:
                    return this.nameResources_Kor;
                default:
                    return this.nameResources_Eng;
            }
        }
    }

    public string GetDescription {
        get {
            switch (Singleton<GameManager>.instance.Language) {
                case 0:
                    return this.desc_Kor;
                default:
                    return this.desc_Eng;
            }
        }
    }

    public int GetSkillLevel {
        get {
            return this.skillLevel;
        }
    }

    /// <summary>
    /// Write-only; the value is read back through GetSkillLevel.
    /// </summary>
    public int SetSkillLevel {
        set {
            this.skillLevel = value;
        }
    }

    public int GetEggCount {
        get {
            return this.myEggCount;
        }
    }

    public int GetEggDefence {
        get {
            return this.eggDefence;
        }
    }
    #endregion
}
