using LitJson;
using System;

[Serializable]
public class DataShop {

    public int index;                       // Index
    public int type;                        // Type
    public float price;                     // 가격
    string priceType;                       // 가격 값 타입
    public string priceTypeResources;       // 가격 값 타입 이미지 리소스
    string productID;                       // Product ID
    public bool isSoldOut;                  // 판매 여부
    public string objectResources;          // Object 리소스
    public string nameResources;            // 캐릭터명 Resources Kor

    /// <summary>
    /// Parse never sets these references, so they stay null until other code assigns them.
    /// </summary>
    public DataCharacter dataCharacter;
    public DataElevator dataElevator;
    public DataPet dataPet;
    public DataResources dataResources;


    /// <summary>
    /// JsonData를 파싱하여 클래스로 변경합니다.
    /// </summary>
    public DataShop(JsonData data) {
        Parse(data);
    }

    /// <summary>
    /// Json 데이터의 key를 확인하엿 해당하는 값을 매치합니다.
    /// </summary>
    void Parse(JsonData data) {
        // Only the price fields, the sold-out flag and the product ID are read here. index, type,
        // objectResources and nameResources keep their default values.
        if (DataManager.JsonDataContainsKey(data, "priceType")) {
            this.priceType = data["priceType"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "priceTypeResources")) {
            this.priceTypeResources = data["priceTypeResources"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "isSoldOut")) {
            this.isSoldOut = bool.Parse(data["isSoldOut"].ToString());
        }
        if (DataManager.JsonDataContainsKey(data, "productID")) {
            this.productID = data["productID"].ToString();
        }
        if (DataManager.JsonDataContainsKey(data, "price")) {
            // float.Parse depends on the culture, so price text like "0.99" is read according to
            // the device locale.
            this.price = float.Parse(data["price"].ToString());
        }
    }

    #region GET, SET
    /// <summary>
    /// GET USER MONEY TYPE
    /// </summary>
    public string GetPriceType {
        // This value is null when the row has no "priceType" key.
        get { return this.priceType; }
    }

    /// <summary>
    /// GET PRODUCT ID Form Data Settings
    /// </summary>
    public string GetProductID {
        get { return this.productID; }
    }
    #endregion
}
