/*
 * Holds one skill's display data read from a LitJson object. Parse fills the index, type, names,
 * descriptions, resource path and name-image scale for keys that are present, and the getters pick
 * Korean or English text by language.
 */
using LitJson;
using System;

[Serializable]
public class DataSkill {
    public int index;               // index
    public int type;                // type
    public int level;               // 레벨
    public string name;             // 스킬 명
    public string nameResources_Kor;// 스킬명 Resources Kor
    public string nameResources_Eng;// 스킬명 Resources Eng
    public string desc_Kor;         // 설명 Kor
    public string desc_Eng;         // 설명 Eng
    public string resources;        // Object 리소스
    public float nameResourcesScale;// 스킬 이미지 Scale

    int ability_1;
    int ability_2;
    int ability_3;
    int ability_4;
    int ability_5;
    int coolTime;
    int upgradeCost;

    /// <summary>
    /// JsonData를 파싱하여 클래스로 변경합니다.
    /// </summary>
    public DataSkill(JsonData data) {
        Parse(data);
    }

    /// <summary>
    /// Json 데이터의 key를 확인하엿 해당하는 값을 매치합니다.
    /// </summary>
    void Parse(JsonData data) {
        // Missing keys leave defaults; a present index or type that is not an integer, like "1.0",
        // makes int.Parse throw.
        if (DataManager.JsonDataContainsKey(data, "index")) {
            this.index = int.Parse(data["index"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "type")) {
            this.type = int.Parse(data["type"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "name")) {
            this.name = data["name"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "nameResources_Kor")) {
            this.nameResources_Kor = data["nameResources_Kor"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "nameResources_Eng")) {
            this.nameResources_Eng = data["nameResources_Eng"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "desc_Kor")) {
            this.desc_Kor = data["desc_Kor"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "desc_Eng")) {
            this.desc_Eng = data["desc_Eng"].ToString();
        }
        // The resource path is stored as given; this class does not load it.
        if (DataManager.JsonDataContainsKey(data, "resources")) {
            this.resources = data["resources"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "nameResourcesScale")) {
            // float.Parse reads the scale using the current culture, so the decimal separator in
            // the JSON has to match it.
            this.nameResourcesScale = float.Parse(data["nameResourcesScale"].ToString());
        }
    }

    #region GET, SET
    public string GetSkillNameResources {
        get {
            // Language 0 returns the Korean skill name resource; every other value returns the
            // English one.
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
            // Descriptions follow the same rule: 0 gives desc_Kor, and any other value gives
            // desc_Eng.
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
