/*
 * Holds one pet record from a LitJson object; the constructor runs Parse, which fills each field
 * whose key is present and leaves the rest at their defaults. Unlike the other records, it keeps a
 * single description and has no language-dependent getter.
 */
using LitJson;
using System;
using UnityEngine;

[Serializable]
public class DataPet {
    public int index;               // Index
    public int type;                // Type
    public int grade;               // Grade
    public string name;             // 펫 명
    public string desc;             // 설명
    public string objectResources;  // Object 리소스
    public bool isNew;              // New 아이템 확인
    public int skillIndex;          // 스킬 인덱스

    int ability_1;
    int ability_2;
    int ability_3;
    int ability_4;
    int ability_5;

    /// <summary>
    /// JsonData를 파싱하여 클래스로 변경합니다.
    /// </summary>
    public DataPet(JsonData data) {
        Parse(data);
    }

    /// <summary>
    /// Json 데이터의 key를 확인하엿 해당하는 값을 매치합니다.
    /// </summary>
    void Parse(JsonData data) {
        // A present value that fails int.Parse or bool.Parse throws out of the constructor; for
        // example, an index of "2" becomes 2, but "two" throws.
        if (DataManager.JsonDataContainsKey(data, "index")) {
            this.index = int.Parse(data["index"].ToString());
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
        if (DataManager.JsonDataContainsKey(data, "desc")) {
            this.desc = data["desc"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "objectResources")) {
            this.objectResources = data["objectResources"].ToString();
        }
        // isNew accepts only true or false text, ignoring letter case.
        if (DataManager.JsonDataContainsKey(data, "isNew")) {
            this.isNew = bool.Parse(data["isNew"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "skillIndex")) {
            this.skillIndex = int.Parse(data["skillIndex"].ToString());
        }
    }
}
