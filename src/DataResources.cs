/*
 * Holds one resource record from a LitJson object. Parse copies each key that is present into its
 * field, and the getters return the Korean or English name resource and description by the game's
 * language.
 */
using LitJson;
using System;

[Serializable]
public class DataResources {
    public int index;               // index
    public int type;                // type
    public string desc_Kor;         // 설명 Kor
    public string desc_Eng;         // 설명 Eng
    public string nameResources_Kor;// 스킬명 Resources Kor
    public string nameResources_Eng;// 스킬명 Resources Eng
    public string objectResources;  // Object 리소스
    public bool isNew;              // New 아이템 확인
    /// <summary>
    /// Unlike DataCharacter, the skill level here is a public field filled directly from the
    /// skillLevel key.
    /// </summary>
    public int skillLevel;          // 스킬 레벨

    /// <summary>
    /// JsonData를 파싱하여 클래스로 변경합니다.
    /// </summary>
    public DataResources(JsonData data) {
        Parse(data);
    }

    /// <summary>
    /// Json 데이터의 key를 확인하엿 해당하는 값을 매치합니다.
    /// </summary>
    void Parse(JsonData data) {
        // Each key is optional, and a missing one leaves 0, null or false. A present one that does
        // not convert throws from the constructor.
        if (DataManager.JsonDataContainsKey(data, "index")) {
            this.index = int.Parse(data["index"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "type")) {
            this.type = int.Parse(data["type"].ToString());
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
        if (DataManager.JsonDataContainsKey(data, "objectResources")) {
            this.objectResources = data["objectResources"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "isNew")) {
            // Only true or false text, in any letter case, is accepted here.
            this.isNew = bool.Parse(data["isNew"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "skillLevel")) {
            this.skillLevel = int.Parse(data["skillLevel"].ToString());
        }
    }

    #region GET, SET
    /// <summary>
    /// Language 0 means Korean; any other value, such as 1, gives the English name resource.
    /// </summary>
    public string GetNameResources {
        get {
            switch (Singleton<GameManager>.instance.Language) {
                case 0:
                    return this.nameResources_Kor;
                default:
                    return this.nameResources_Eng;
            }
        }
    }

    /// <summary>
    /// Descriptions follow the same rule: 0 returns desc_Kor, and anything else returns desc_Eng.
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
