/*
 * Holds one elevator record read from a LitJson object. Parse copies each known key into its
 * field, turning two nested coordinate pairs into UserVector2 values, and the two getters return
 * Korean or English text by the current language. A key that is absent leaves its field at the
 * default.
 */
using LitJson;
using System;

[Serializable]
public class DataElevator {
    public int index;                   // Index
    public int type;                    // Type
    public int grade;                   // Grade
    public string name;                 // 엘리베이터 명
    public string desc_Kor;             // 설명 Kor
    public string desc_Eng;             // 설명 Eng
    public string objectResources;      // Area Object 리소스
    public string settingResources;     // Area Setting Image 리소스
    public string unknownResources;     // Area Setting Unknown Image 리소스
    public string nameResources_Kor;    // 엘리베이터명 Resources Kor
    public string nameResources_Eng;    // 엘리베이터명 Resources Eng
    public string nameResources_Result; // 결과창 엘리베이터명 Resources
    public float nameResourcesScale;    // 결과창 엘리베이터명 Scale
    public bool isNew;                  // New 아이템 확인
    public int skillIndex;              // 스킬 인덱스
    public UserVector2 characterSetPos; // 캐릭터 설정 지표 좌표
    public UserVector2 elevatorSetPos;  // 엘리베이터 설정 지표 좌표

    int ability_1;
    int ability_2;
    int ability_3;
    int ability_4;
    int ability_5;

    /// <summary>
    /// JsonData를 파싱하여 클래스로 변경합니다.
    /// </summary>
    public DataElevator(JsonData data) {
        Parse(data);
    }

    /// <summary>
    /// Json 데이터의 key를 확인하엿 해당하는 값을 매치합니다.
    /// </summary>
    void Parse(JsonData data) {
        // Keys are checked one by one, so their order in the JSON does not matter and extra keys
        // are ignored. A present key whose text cannot be converted makes the matching Parse call
        // throw.
        if (DataManager.JsonDataContainsKey(data, "index")) {
            this.index = int.Parse(data["index"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "type")) {
            this.type = int.Parse(data["type"].ToString());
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
        if (DataManager.JsonDataContainsKey(data, "settingResources")) {
            this.settingResources = data["settingResources"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "unknownResources")) {
            this.unknownResources = data["unknownResources"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "nameResources_Kor")) {
            this.nameResources_Kor = data["nameResources_Kor"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "nameResources_Eng")) {
            this.nameResources_Eng = data["nameResources_Eng"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "nameResources_Result")) {
            this.nameResources_Result = data["nameResources_Result"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "isNew")) {
            // isNew marks a new item; bool.Parse throws on anything other than true or false, in
            // any letter case.
            this.isNew = bool.Parse(data["isNew"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "nameResourcesScale")) {
            // This is the scale for the name image on the result screen, read with float.Parse,
            // which follows the current culture's decimal separator.
            this.nameResourcesScale = float.Parse(data["nameResourcesScale"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "skillIndex")) {
            this.skillIndex = int.Parse(data["skillIndex"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "characterSetPos")) {
            // Only the outer key is checked, and the nested x and y are indexed directly, so both
            // must be present and numeric. For {"x": 12.5, "y": -40} this builds UserVector2(12.5,
            // -40).
            this.characterSetPos = new UserVector2(float.Parse(data["characterSetPos"]["x"].ToString()), float.Parse(data["characterSetPos"]["y"].ToString()));
        }
        if (DataManager.JsonDataContainsKey(data, "elevatorSetPos")) {
            // The same rule as characterSetPos applies: a present elevatorSetPos must carry both x
            // and y.
            this.elevatorSetPos = new UserVector2(float.Parse(data["elevatorSetPos"]["x"].ToString()), float.Parse(data["elevatorSetPos"]["y"].ToString()));
        }
    }

    #region GET, SET
    public string GetNameResources {
        get {
            // Language 0 returns the Korean name resource; every other value returns the English
            // one, so an unexpected value such as 3 still yields English.
            switch (Singleton<GameManager>.instance.Language) {
                case 0:
                    return this.nameResources_Kor;
                default:
                    return this.nameResources_Eng;
            }
        }
    }

    /// <summary>
    /// Uses the same language rule as GetNameResources, choosing between desc_Kor and desc_Eng.
    /// </summary>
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
    #endregion
}
