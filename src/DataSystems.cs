using LitJson;
using System;
using UnityEngine;

[Serializable]
public class DataPlayerSettings {

    public int index;               // Index
    public int totalCount;          // 전체 도전 횟수
    public int currentCount;        // 현재 획득 횟수
    public bool isNew;                  // New 아이템 확인

    /// <summary>
    /// JsonData를 파싱하여 클래스로 변경합니다.
    /// </summary>
    public DataPlayerSettings(JsonData data) {
        Parse(data);
    }

    /// <summary>
    /// Json 데이터의 key를 확인하엿 해당하는 값을 매치합니다.
    /// </summary>
    void Parse(JsonData data) {
        // Each key is optional, and a missing key leaves the field at its default value.
        if (DataManager.JsonDataContainsKey(data, "index")) {
            this.index = int.Parse(data["index"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "totalCount")) {
            this.totalCount = int.Parse(data["totalCount"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "currentCount")) {
            this.currentCount = int.Parse(data["currentCount"].ToString());
        }
        // bool.Parse accepts only "true" or "false" text, in any letter case.
        if (DataManager.JsonDataContainsKey(data, "isNew")) {
            this.isNew = bool.Parse(data["isNew"].ToString());
        }
    }
}

[Serializable]
public class DataBuff {
    /// <summary>
    /// Parse reads every field here, but only the description resources have a language switch.
    /// </summary>
    public string iconResources;              // 아이콘 리소스 경로
    public string nameResources_Kor;        // 버프 명 리소스 경로 KOR
    public string nameResources_Eng;        // 버프 명 리소스 경로 ENG
    public string descResources_Kor;        // 버프 설명 리소스 경로 KOR
    public string descResources_Eng;        // 버프 설명 리소스 경로 ENG
    public string description;       // 버프 설명

    /// <summary>
    /// JsonData를 파싱하여 클래스로 변경합니다.
    /// </summary>
    public DataBuff(JsonData data) {
        Parse(data);
    }

    /// <summary>
    /// Json 데이터의 key를 확인하엿 해당하는 값을 매치합니다.
    /// </summary>
    void Parse(JsonData data) {
        // Each key is optional, and a missing key leaves the field at its default value.
        if (DataManager.JsonDataContainsKey(data, "iconResources")) {
            this.iconResources = data["iconResources"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "nameResources_Kor")) {
            this.nameResources_Kor = data["nameResources_Kor"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "nameResources_Eng")) {
            this.nameResources_Eng = data["nameResources_Eng"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "descResources_Kor")) {
            this.descResources_Kor = data["descResources_Kor"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "descResources_Eng")) {
            this.descResources_Eng = data["descResources_Eng"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "description")) {
            this.description = data["description"].ToString();
        }
    }

    #region GET, SET
    public string GetBuffDescResources {
        get {
            // Language 0 gives the Korean description resource and every other value gives
            // English. There is no getter for the name resources that switches by language.
            switch (Singleton<GameManager>.instance.Language) {
                case 0:
                    return this.descResources_Kor;
                default:
                    return this.descResources_Eng;
            }
        }
    }
    #endregion
}

[Serializable]
public class DataETC {
    public int index;               // Index
    public int type;                // Type
    public string desc_Kor;         // 설명 Kor
    public string desc_Eng;         // 설명 Eng

    /// <summary>
    /// JsonData를 파싱하여 클래스로 변경합니다.
    /// </summary>
    public DataETC(JsonData data) {
        Parse(data);
    }

    /// <summary>
    /// Json 데이터의 key를 확인하엿 해당하는 값을 매치합니다.
    /// </summary>
    void Parse(JsonData data) {
        // Each key is optional, and a missing key leaves the field at its default value.
        if (DataManager.JsonDataContainsKey(data, "index")) {
            this.index = int.Parse(data["index"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "type")) {
            this.type = int.Parse(data["type"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "desc_Kor")) {
            this.desc_Kor = data["desc_Kor"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "desc_Eng")) {
            this.desc_Eng = data["desc_Eng"].ToString();
        }
    }

    #region GET, SET
    public string GetDescription {
        get {
            // Language 0 means Korean and every other value falls back to English.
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

[Serializable]
public class DataPopup {
    /// <summary>
    /// The key is kept as a string, so lookups must match the text exactly and not a number.
    /// </summary>
    public string index;            // Key 값
    public string desc_Kor;         // 설명 Kor
    public string desc_Eng;         // 설명 Eng

    /// <summary>
    /// JsonData를 파싱하여 클래스로 변경합니다.
    /// </summary>
    public DataPopup(JsonData data) {
        Parse(data);
    }

    /// <summary>
    /// Json 데이터의 key를 확인하엿 해당하는 값을 매치합니다.
    /// </summary>
    void Parse(JsonData data) {
        // Each key is optional, and a missing key leaves the field at its default value.
        if (DataManager.JsonDataContainsKey(data, "index")) {
            this.index = data["index"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "desc_Kor")) {
            this.desc_Kor = data["desc_Kor"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "desc_Eng")) {
            this.desc_Eng = data["desc_Eng"].ToString();
        }
    }

    #region GET, SET
    public string GetDescription {
        get {
            // Language 0 means Korean and every other value falls back to English.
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
