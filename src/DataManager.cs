/*
 * Holds the player's coins, diamonds, equipped indices and best records, along with the game's
 * lookup tables, and moves them between memory and stored preferences. DataAllLoad fills
 * everything. User values come from SecurityPlayerPrefs integers. The character, elevator, pet,
 * resources, shop and player-settings tables are restored from a saved Base64 BinaryFormatter
 * string when one exists, and are otherwise built from JSON text assets under Resources/Data. The
 * skill, buff, ETC and popup tables are always built from JSON. Each Write method changes at most
 * one field or entry, then re-serializes its whole table under its DIC_ key. ShopDataLoad looks
 * entries up in the character, elevator, pet and resources tables, so it must run after their
 * loaders.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using LitJson;

/// <summary>
/// Serializable lets DataToString hand this whole instance, dictionaries included, to
/// BinaryFormatter, so every type stored in these tables and UserVector2 as a key must be
/// serializable as well.
/// </summary>
[Serializable]
public class DataManager{
	/// 유저 정보
	private int myCoin;
	/// <summary>
	/// Both currency fields are read through GetMyCoin and GetMyDia, which check them against the
	/// stored preference value before returning them.
	/// </summary>
	private int myDia;

	/// 현재 착용 중인 캐릭터 인덱스
	private int currentlyCharacter;
	/// 현재 착용 중인 엘리베이터 인덱스
	private int currentlyElevator;
	/// 현재 착용 중인 펫 인덱스
	private int currentlyPet;
    /// 슬라임(캐릭터) , 엘레베이터의 리소스의 업그레이드 Type
   
    const int characterType = 0;
    /// <summary>
    /// Fixed type codes 0 to 7, readable from outside only through the matching Get...Type
    /// properties below.
    /// </summary>
    const int elevatorType = 1;
    const int petType = 2;
    const int skillUpgradeType = 3;
    const int resourcesType = 4;
    const int firstType = 5;
    const int playerSettingsType = 6;
    const int popupType = 7;

    /// 플레이어 스코어
    private int bestScore;
    private int bestHeight;
	private int bestCombo;
	private int death;

    //파싱 데이터
    private Dictionary<int, DataPlayerSettings> dicPlayerSettingsData;  // 유저 3단계 정보.
    /// <summary>
    /// Keyed by each entry's UID when built from JSON.
    /// </summary>
    private Dictionary<int, DataCharacter> dicCharacterData;                    // 캐릭터 상세 정보
    /// <summary>
    /// Keyed by each entry's index field when built from JSON; the pet and resources tables below
    /// follow the same rule.
    /// </summary>
    private Dictionary<int, DataElevator> dicElevatorData;                    // 엘레베이터 상세 정보
    private Dictionary<int, DataPet> dicPetData;                    // 펫 상세 정보
    private Dictionary<int, DataResources> dicResourcesData;      // 리소스 상세 정보
    /// <summary>
    /// Keyed by a UserVector2 built from each entry's type and index, so two entries may share an
    /// index if their types differ.
    /// </summary>
    private Dictionary<UserVector2, DataSkill> dicSkillData;  // 스킬 강화 상세 정보
    private Dictionary<UserVector2, DataShop> dicShopData;          // 상점 정보
    private Dictionary<int, DataBuff> dicBuffData;                   // 버프 상세 정보
    private Dictionary<UserVector2, DataETC> dicETCData;            // 기타 서브 UI 정보
    /// <summary>
    /// Keyed by the string index field of each popup entry.
    /// </summary>
    private Dictionary<string, DataPopup> dicPopupData;             // 공지사항 , 이미지링크 , 웹링크, 

    /// <summary>
    /// Creates every table empty, so the loaders can Clear and Add without null checks before any
    /// data exists.
    /// </summary>
    public DataManager()
    {
        dicCharacterData = new Dictionary<int, DataCharacter>();
        dicSkillData = new Dictionary<UserVector2, DataSkill>();
        dicElevatorData = new Dictionary<int, DataElevator>();
        dicPetData = new Dictionary<int, DataPet>();
        dicResourcesData = new Dictionary<int, DataResources>();
        dicShopData = new Dictionary<UserVector2, DataShop>();
        dicPlayerSettingsData = new Dictionary<int, DataPlayerSettings>();
        dicBuffData = new Dictionary<int, DataBuff>();
        dicETCData = new Dictionary<UserVector2, DataETC>();
        dicPopupData = new Dictionary<string, DataPopup>();
    }

	/// <summary>
	/// Returns true only when data is a non-null JSON object that contains key; null, arrays and
	/// scalar values all give false rather than throwing.
	/// </summary>
	public static bool JsonDataContainsKey(JsonData data, string key)
	{
		var result = false;
		if (data == null)
		{
			return result;
		}
		if (!data.IsObject)
		{
			return result;
		}
		// The as cast yields null instead of throwing if the dictionary view is not available,
		// which also ends in false.
		var dict = data as IDictionary;
		if (dict == null)
		{
			return result;
		}
		if (dict.Contains(key))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Returns myCoin only when it matches the value stored under MY_COIN, and 0 otherwise; for
	/// example, stored 500 and field 500 give 500, but stored 500 and field 700 give 0.
	/// WriteUserData sets both together, so they stay equal when changes go through it.
	/// </summary>
	public int GetMyCoin
	{
		get
		{
			if (SecurityPlayerPrefs.GetInt("MY_COIN") == myCoin)
			{
				return myCoin;
			}
			else
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// Same check as GetMyCoin, against the MY_DIA preference.
	/// </summary>
	public int GetMyDia
	{
		get
		{
			if (SecurityPlayerPrefs.GetInt("MY_DIA") == myDia)
			{
				return myDia;
			}
			else
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// The equipped indices are returned as last loaded or written, with no preference check.
	/// </summary>
	public int GetCurrentlyCharacter
  {
      get
      {
          return this.currentlyCharacter;
      }
  }

  public int GetCurrentlyElevator
  {
      get
      {
          return this.currentlyElevator;
      }
  }

  public int GetCurrentlyPet
  {
      get
      {
          return this.currentlyPet;
      }
  }

  public int GetCharacterType
  {
      get
      {
          return DataManager.characterType;
      }
  }

  public int GetElevatorType
  {
      get
      {
          return DataManager.elevatorType;
      }
  }

  public int GetPetType
  {
      get
      {
          return DataManager.petType;
      }
  }

  public int GetSkillUpgradeType
  {
      get
      {
          return DataManager.skillUpgradeType;
      }
  }

  public int GetResourcesType
  {
      get
      {
          return DataManager.resourcesType;
      }
  }
  public int GetFirstType
  {
      get
      {
          return DataManager.firstType;
      }
  }
  public int GetPlayerSettingsType
  {
      get
      {
          return DataManager.playerSettingsType;
      }
  }

  public int GetPopupType
  {
      get
      {
          return DataManager.popupType;
      }
  }
  
  /// <summary>
  /// Best records are returned from memory as set by UserDataLoad or WriteUserData.
  /// </summary>
  public int GetBestScore
  {
      get
      {
          return this.bestScore;
      }
  }
  public int GetBestHeight
  {
      get
      {
          return this.bestHeight;
      }
  }
  public int GetBestCombo
  {
      get
      {
          return this.bestCombo;
      }
  }
  public int GetDeath
  {
       get
       {
           return this.death;
       }
  }

    // 데이터 매니저를 스트링으로 변환.
    public string DataToString()
    {
        // Serializes this whole instance, tables included, into memory and returns it as Base64
        // text; StringToData turns such text back into a new DataManager.
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        bf.Serialize(stream, this);
        // Logs the current diamond and coin fields to the Unity console.
        Debug.Log(myDia);
        Debug.Log(myCoin);
        return Convert.ToBase64String(stream.GetBuffer());
    }

    // 스트링을 바이트로 변환
    public byte[] StringToByte(string str)
    {
        // string to byte[]
        Debug.Log("StringToByte : " + str);
        // StringToByte and ByteToString both use Encoding.Default, so text converted by one is
        // converted back by the other with the same encoding.
        return Encoding.Default.GetBytes(str);
    }

    // 바이트를 스트링으로 변환
    public string ByteToString(byte[] bytes)
    {
        return Encoding.Default.GetString(bytes);
    }

    

    // 스트링에서 데이터 매니저로 변환
    public DataManager StringToData(string str)
    {   
        Debug.Log("StringToData : " + str);
        BinaryFormatter bf = new BinaryFormatter();
        // Convert.FromBase64String throws FormatException for text that is not Base64.
        MemoryStream stream = new MemoryStream(Convert.FromBase64String(str));
        // Returns a separate instance built from the string and leaves this one unchanged; the
        // cast throws if the payload is not a DataManager.
        return (DataManager)bf.Deserialize(stream);  // 캐스팅 해서 리턴.
    }

    /// <summary>
    /// ShopDataLoad is placed after the character, elevator, pet and resources loaders because it
    /// reads entries from those four tables.
    /// </summary>
    public void DataAllLoad()
    {
        UserDataLoad();
        CharacterDataLoad();
        ElevatorDataLoad();
        PetDataLoad();
        ResourcesDataLoad();
        SkillDataLoad();
        PlayerSettingDataLoad();
        ShopDataLoad();
        BuffDataLoad();
        ETCDataLoad();
        PopupDataLoad();
    }

    /// <summary>
    /// Writes zeros and empty strings to the stored keys without touching the fields in memory.
    /// Because the tables' keys become empty strings, the next load rebuilds those tables from
    /// JSON. SFX and BGM are deleted and TUTORIAL is set through plain PlayerPrefs rather than
    /// SecurityPlayerPrefs.
    /// </summary>
    public void TestReset() //리셋팅 하기
    {
        SecurityPlayerPrefs.SetInt("MY_COIN", 0);
        SecurityPlayerPrefs.SetInt("MY_DIA", 0);
        SecurityPlayerPrefs.SetInt("CURRENTLY_CHARACTER", 0);
        SecurityPlayerPrefs.SetInt("CURRENTLY_ELEVATOR", 0);
        SecurityPlayerPrefs.SetString("DIC_SHOP", string.Empty);
        SecurityPlayerPrefs.SetString("DIC_CHARACTER", string.Empty);
        SecurityPlayerPrefs.SetString("DIC_ELEVATOR", string.Empty);
        SecurityPlayerPrefs.SetString("DIC_PET", string.Empty);
        SecurityPlayerPrefs.SetString("DIC_RESOURCES", string.Empty);
        SecurityPlayerPrefs.SetString("DIC_PLAYERSETTINGS", string.Empty);
        SecurityPlayerPrefs.SetInt("BEST_SCORE", 0);
        SecurityPlayerPrefs.SetInt("BEST_HEIGHT", 0);
        SecurityPlayerPrefs.SetInt("BEST_COMBO", 0);
        SecurityPlayerPrefs.SetInt("DEATH", 0);
        PlayerPrefs.DeleteKey("SFX");
        PlayerPrefs.DeleteKey("BGM");
        PlayerPrefs.SetInt("TUTORIAL", 0);
    }

    public void TestGetDia()
    {
        // Adds 100000 diamonds and saves through WriteUserData, which also updates the top bar
        // text when the main title UI exists.
        this.myDia += 100000;
        WriteUserData("myDia", myDia.ToString());
   
    }

    public void TestGetGold()
    {
        // Adds 100000 coins and saves the same way as TestGetDia.
        this.myCoin += 100000;
        WriteUserData("myCoin", myCoin.ToString());

    }

    

    /// <summary>
    /// Reads the same preference keys that WriteUserData writes, so values survive between
    /// sessions; a key that was never written yields whatever SecurityPlayerPrefs.GetInt returns by
    /// default.
    /// </summary>
    private void UserDataLoad()   // 유저 데이타 로딩
    {
        myCoin = SecurityPlayerPrefs.GetInt("MY_COIN");
        myDia = SecurityPlayerPrefs.GetInt("MY_DIA");

        currentlyCharacter = SecurityPlayerPrefs.GetInt("CURRENTLY_CHARACTER");
        currentlyElevator = SecurityPlayerPrefs.GetInt("CURRENTLY_ELEVATOR");
        currentlyPet = SecurityPlayerPrefs.GetInt("CURRENTLY_PET");

        bestScore = SecurityPlayerPrefs.GetInt("BEST_SCORE");
        bestHeight = SecurityPlayerPrefs.GetInt("BEST_HEIGHT");
        bestCombo = SecurityPlayerPrefs.GetInt("BEST_COMBO");
        death = SecurityPlayerPrefs.GetInt("DEATH");
    }

    public void CharacterDataLoad()   // 캐릭터 데이터 로딩(업그레이드 포함)
    {
        // An empty string, the default here and what TestReset writes, sends the method to the
        // JSON branch.
        string _str = SecurityPlayerPrefs.GetString("DIC_CHARACTER", string.Empty);
        if (!string.IsNullOrEmpty(_str))
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream stream = new MemoryStream(Convert.FromBase64String(_str));
            // Replaces the dictionary instance itself, so any reference obtained earlier from
            // FindCharacters no longer sees this table.
            this.dicCharacterData = (Dictionary<int, DataCharacter>)bf.Deserialize(stream);
        }
        else
        {
            dicCharacterData.Clear();

            if (dicCharacterData.Count == 0)
            {
                // The as cast gives null if the asset is missing or is not a TextAsset, and
                // reading .text then throws.
                var textAsset = Resources.Load("Data/CharacterData") as TextAsset;

                JsonData jd = JsonMapper.ToObject(textAsset.text);

                // The JSON root is treated as an array with one character object per row.
                for (int i = 0; i < jd.Count; ++i)
                {
                    JsonData itemData = jd[i];
                    DataCharacter data = new DataCharacter(itemData);
                    // Dictionary.Add throws ArgumentException if two rows share a UID.
                    dicCharacterData.Add(data.UID, data);
                }
            }
        } 
    }

    /// <summary>
    /// Follows the same restore-or-build steps as CharacterDataLoad, keying JSON-built entries by
    /// index under DIC_ELEVATOR.
    /// </summary>
    public void ElevatorDataLoad()  // 엘레베이터 데이터 로딩(업그레이드 포함)
    {
        string _str = SecurityPlayerPrefs.GetString("DIC_ELEVATOR", string.Empty);  //암호화된 데이터 
        if (!string.IsNullOrEmpty(_str))
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream stream = new MemoryStream(Convert.FromBase64String(_str));
            this.dicElevatorData = (Dictionary<int, DataElevator>)bf.Deserialize(stream);
        }
        else
        {
            dicElevatorData.Clear();

            if (dicElevatorData.Count == 0)
            {
                var textAsset = Resources.Load("Data/ElevatorData") as TextAsset;

                JsonData jd = JsonMapper.ToObject(textAsset.text);

                for (int i = 0; i < jd.Count; ++i)
                {
                    JsonData itemData = jd[i];
                    DataElevator data = new DataElevator(itemData);
                    dicElevatorData.Add(data.index, data);
                }
            }
        }
    }

    /// <summary>
    /// Follows the same restore-or-build steps, using DIC_PET and Data/PetData and keying entries
    /// by index.
    /// </summary>
    public void PetDataLoad()    // 펫 데이터 로딩
    {
        string _str = SecurityPlayerPrefs.GetString("DIC_PET", string.Empty);  //암호화된 데이터 
        if (!string.IsNullOrEmpty(_str))
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream stream = new MemoryStream(Convert.FromBase64String(_str));
            this.dicPetData = (Dictionary<int, DataPet>)bf.Deserialize(stream);
        }
        else
        {
            dicPetData.Clear();

            if (dicPetData.Count == 0)
            {
                var textAsset = Resources.Load("Data/PetData") as TextAsset;

                JsonData jd = JsonMapper.ToObject(textAsset.text);

                for (int i = 0; i < jd.Count; ++i)
                {
                    JsonData itemData = jd[i];
                    DataPet data = new DataPet(itemData);
                    dicPetData.Add(data.index, data);
                }
            }
        }
    }
    /// <summary>
    /// Follows the same restore-or-build steps, using DIC_RESOURCES and Data/ResourcesData and
    /// keying entries by index.
    /// </summary>
    public void ResourcesDataLoad()     // 리소스 데이터 로딩
    {
        string _str = SecurityPlayerPrefs.GetString("DIC_RESOURCES", string.Empty);
        if (!string.IsNullOrEmpty(_str))
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream stream = new MemoryStream(Convert.FromBase64String(_str));
            this.dicResourcesData = (Dictionary<int, DataResources>)bf.Deserialize(stream);
        }
        else
        {
            dicResourcesData.Clear();

            if (dicResourcesData.Count == 0)
            {
                var textAsset = Resources.Load("Data/ResourcesData") as TextAsset;

                JsonData jd = JsonMapper.ToObject(textAsset.text);
                for (int i = 0; i < jd.Count; ++i)
                {
                    JsonData itemData = jd[i];
                    DataResources data = new DataResources(itemData);
                    dicResourcesData.Add(data.index, data);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the skill table from JSON on every call, since no saved string is read for it here
    /// and no Write method serializes it.
    /// </summary>
    public void SkillDataLoad()   //업그레이드 데이터 로딩
    {
        dicSkillData.Clear();

        if (dicSkillData.Count == 0)
        {
            var textAsset = Resources.Load("Data/SkillData") as TextAsset;

            JsonData jd = JsonMapper.ToObject(textAsset.text);
            
            UserVector2[] userPair = new UserVector2[jd.Count];

            for (int i = 0; i < jd.Count; ++i)
            {
                JsonData itemData = jd[i];
                DataSkill data = new DataSkill(itemData);
                // The same key is stored in userPair and used for Add. A repeated type and index
                // pair throws, as far as UserVector2 treats the two keys as equal.
                userPair[i] = new UserVector2(data.type, data.index);
                dicSkillData.Add(userPair[i], data);

            }
        }      
    }

    /// <summary>
    /// The shop JSON is an object with four arrays: Character, Elevator, Pet and Resources. Row i
    /// of each array is matched with the entry keyed i in the related table. Once a shop table has
    /// been saved under DIC_SHOP, later edits to the JSON take effect only after that key is
    /// emptied.
    /// </summary>
    public void ShopDataLoad()   // 상점 데이터 로딩
    {
        string _str = SecurityPlayerPrefs.GetString("DIC_SHOP", string.Empty);
        if (!string.IsNullOrEmpty(_str))
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream stream = new MemoryStream(Convert.FromBase64String(_str));
            this.dicShopData = (Dictionary<UserVector2, DataShop>)bf.Deserialize(stream);
        }
        else
        {
            dicShopData.Clear();

            if (dicShopData.Count == 0)
            {
               //캐릭터 초기화
                var textAsset = Resources.Load("Data/ShopData") as TextAsset;
                JsonData jd = JsonMapper.ToObject(textAsset.text);

                for (int i = 0; i < jd["Character"].Count; ++i)
                {
                    JsonData itemData = jd["Character"][i];
                    DataShop data = new DataShop(itemData);
                    // Looks up by key, not position, so row 0 pairs with the character whose UID
                    // is 0. If no such character exists, the result is null and the next line
                    // throws NullReferenceException.
                    DataCharacter characterData = FindCharacterData(i);
                    // Type, index, object resource and name are copied from the character entry,
                    // which overrides whatever the shop row held for them.
                    data.type = characterData.type;
                    data.index = characterData.UID;
                    data.objectResources = characterData.objectResources;
                    data.nameResources = characterData.GetNameResources;
                    // The shop key is built from the copied type and index, so FindShopData(type,
                    // index) reaches it with the item's own type and index.
                    UserVector2 userPair = new UserVector2(data.type, data.index);
                    dicShopData.Add(userPair, data);
                }
                //엘레베이터 초기화
                for (int i = 0; i < jd["Elevator"].Count; ++i)
                {
                    JsonData itemData = jd["Elevator"][i];
                    DataShop data = new DataShop(itemData);
                    // Row i pairs with the elevator keyed i, which must exist for the copy below
                    // to work.
                    DataElevator elevatorData = FindElevatorData(i);
                    data.type = elevatorData.type;
                    data.index = elevatorData.index;
                    data.objectResources = elevatorData.objectResources;
                    data.nameResources = elevatorData.GetNameResources;
                    UserVector2 userPair = new UserVector2(data.type, data.index);
                    dicShopData.Add(userPair, data);
                }
                //펫 초기화
                for (int i = 0; i < jd["Pet"].Count; ++i)
                {
                    JsonData itemData = jd["Pet"][i];
                    DataShop data = new DataShop(itemData);
                    // The pet's name field is used here, while the other three sections use
                    // GetNameResources.
                    DataPet petData = FindPetData(i);
                    data.type = petData.type;
                    data.index = petData.index;
                    data.objectResources = petData.objectResources;
                    data.nameResources = petData.name;
                    UserVector2 userPair = new UserVector2(data.type, data.index);
                    dicShopData.Add(userPair, data);
                }
                //리소스 강화 초기화
                for (int i = 0; i < jd["Resources"].Count; ++i)
                {
                    JsonData itemData = jd["Resources"][i];
                    DataShop data = new DataShop(itemData);
                    // Row i pairs with the resources entry keyed i.
                    DataResources resourcesData = FindResourcesData(i);
                    data.type = resourcesData.type;
                    data.index = resourcesData.index;
                    data.objectResources = resourcesData.objectResources;
                    data.nameResources = resourcesData.GetNameResources;
                    UserVector2 userPair = new UserVector2(data.type, data.index);
                    dicShopData.Add(userPair, data);
                }
            }
        }        
    }

    /// <summary>
    /// Follows the same restore-or-build steps under DIC_PLAYERSETTINGS.
    /// </summary>
    public void PlayerSettingDataLoad()   //플레이어 세팅 데이터 로딩
    {
        string _str = SecurityPlayerPrefs.GetString("DIC_PLAYERSETTINGS", string.Empty);
        if (!string.IsNullOrEmpty(_str))
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream stream = new MemoryStream(Convert.FromBase64String(_str));
            this.dicPlayerSettingsData = (Dictionary<int, DataPlayerSettings>)bf.Deserialize(stream);
        }
        else
        {
            dicPlayerSettingsData.Clear();

            if (dicPlayerSettingsData.Count == 0)
            {
                var textAsset = Resources.Load("Data/PlayerSettingsData") as TextAsset;

                JsonData jd = JsonMapper.ToObject(textAsset.text);

                for (int i = 0; i < jd.Count; ++i)
                {
                    JsonData itemData = jd[i];
                    DataPlayerSettings data = new DataPlayerSettings(itemData);
                    // Entries are keyed by row position, so the first JSON row is found with
                    // FindPlayerSettingsData(0).
                    dicPlayerSettingsData.Add(i, data);
                }
            }
        }
    }

    /// <summary>
    /// Always rebuilt from JSON and keyed by row position; nothing in this class saves the buff
    /// table.
    /// </summary>
    private void BuffDataLoad()    //버프 데이터 로드
    {
      
        dicBuffData.Clear();

        if (dicBuffData.Count == 0)
        {
            var textAsset = Resources.Load("Data/BuffData") as TextAsset;

            JsonData jd = JsonMapper.ToObject(textAsset.text);

            for (int i = 0; i < jd.Count; ++i)
            {
                JsonData itemData = jd[i];
                DataBuff data = new DataBuff(itemData);
                dicBuffData.Add(i, data);
            }
        }
    }

    /// <summary>
    /// Always rebuilt from JSON and keyed by each entry's type and index pair.
    /// </summary>
    private void ETCDataLoad() // 기타 서브 UI 데이터 로딩
    {
        dicETCData.Clear();

        if (dicETCData.Count == 0)
        {
            var textAsset = Resources.Load("Data/ETCData") as TextAsset;

            JsonData jd = JsonMapper.ToObject(textAsset.text);

            for (int i = 0; i < jd.Count; ++i)
            {
                JsonData itemData = jd[i];
                DataETC data = new DataETC(itemData);
                UserVector2 userPair = new UserVector2(data.type, data.index);
                dicETCData.Add(userPair, data);
            }
        }
    }

    /// <summary>
    /// Always rebuilt from JSON and keyed by each popup's string index, so two rows with the same
    /// index make Add throw.
    /// </summary>
    private void PopupDataLoad()   // 웹 팝업 로딩
    {
        dicPopupData.Clear();

        if (dicPopupData.Count == 0)
        {
            var textAsset = Resources.Load("Data/PopupData") as TextAsset;

            JsonData jd = JsonMapper.ToObject(textAsset.text);

            for (int i = 0; i < jd.Count; ++i)
            {
                JsonData itemData = jd[i];
                DataPopup data = new DataPopup(itemData);  
                string key = data.index;
                dicPopupData.Add(key, data);
            }
        }
    }

    // 쓰기
    public void AllWriteData()
    {
        //유저 정보 쓰기.
        WriteUserData("myCoin", myCoin.ToString());
        WriteUserData("myDia", myDia.ToString());
        WriteUserData("currentlyCharacter", currentlyCharacter.ToString());
        WriteUserData("currentlyElevator", currentlyElevator.ToString());
        WriteUserData("currentlyPet", currentlyPet.ToString());
        WriteUserData("bestScore", bestScore.ToString());
        WriteUserData("bestHeight", bestHeight.ToString());
        WriteUserData("bestCombo", bestCombo.ToString());
        WriteUserData("death", death.ToString());
        // 딕셔너리 파일 저장
        WriteCharacterData();
        WriteElevatorData();
        WritePetData();
        WriteResourcesData();
        WriteShopData();        
        WritePlayerSettingsData();
    }

    // 코인 / 다이아 구입으로 획득.
    public void CoinPurchaseSuccess(int coin)
    {
        this.myCoin += coin;
        if (MainTitleUIManager.instance != null)
        {
            MainTitleUIManager.instance.GetMainTopBarPanel().MainTopBarPanelInitialization();
        }
        WriteUserData("myCoin", myCoin.ToString());
    }

    /// <summary>
    /// Same steps as CoinPurchaseSuccess, for diamonds.
    /// </summary>
    public void DiaPurchaseSuccess(int dia)
    {
        this.myDia += dia;
        if (MainTitleUIManager.instance != null)
        {
            MainTitleUIManager.instance.GetMainTopBarPanel().MainTopBarPanelInitialization();
        }
        WriteUserData("myDia", myDia.ToString());
    }
    /// <summary>
    /// var names the field to set, and value is parsed with Int32.Parse, which throws on text such
    /// as "1.5" or a number above Int32.MaxValue before anything is stored. An unknown name matches
    /// no branch, so nothing changes and no error is raised.
    /// </summary>
    public void WriteUserData(string var,string value)
    {
        if (var.CompareTo("myCoin") == 0)
        {
            //보안 업데이트 데이터 치팅 예방
           SecurityPlayerPrefs.SetInt("MY_COIN", System.Int32.Parse(value.ToString()));
           this.myCoin = System.Int32.Parse(value.ToString());

            if (MainTitleUIManager.instance != null)
            {
                // Updates only the coin label, formatted through Utility.GetThousandCommaText, and
                // only when the main title UI exists.
                MainTitleUIManager.instance.GetMainTopBarPanel().m_CoinText.text = Utility.GetThousandCommaText(myCoin);
            }
        }

        else if (var.CompareTo("myDia") == 0)
        {
            //보안 업데이트 데이터 치팅 예방
            SecurityPlayerPrefs.SetInt("MY_DIA", System.Int32.Parse(value.ToString()));
            this.myDia = System.Int32.Parse(value.ToString());
            if (MainTitleUIManager.instance != null)
            {
                MainTitleUIManager.instance.GetMainTopBarPanel().m_DiaText.text = Utility.GetThousandCommaText(myDia);
            }
        }

        else if (var.CompareTo("currentlyCharacter") == 0)
        {
            SecurityPlayerPrefs.SetInt("CURRENTLY_CHARACTER", System.Int32.Parse(value.ToString()));
            this.currentlyCharacter = System.Int32.Parse(value.ToString());
        }
        else if (var.CompareTo("currentlyElevator") == 0)
        {
            SecurityPlayerPrefs.SetInt("CURRENTLY_ELEVATOR", System.Int32.Parse(value.ToString()));
            this.currentlyElevator = System.Int32.Parse(value.ToString());
        }
        else if (var.CompareTo("currentlyPet") == 0)
        {
            SecurityPlayerPrefs.SetInt("CURRENTLY_PET", System.Int32.Parse(value.ToString()));
            this.currentlyPet = System.Int32.Parse(value.ToString());
        }
        else if (var.CompareTo("bestScore") == 0)
        {
            SecurityPlayerPrefs.SetInt("BEST_SCORE",System.Int32.Parse(value.ToString()));
            this.bestScore = System.Int32.Parse(value.ToString());
        }
        else if (var.CompareTo("bestHeight") == 0)
        {
            SecurityPlayerPrefs.SetInt("BEST_HEIGHT", System.Int32.Parse(value.ToString()));
            this.bestHeight = System.Int32.Parse(value.ToString());
        }
        else if (var.CompareTo("bestCombo") == 0)
        {
            SecurityPlayerPrefs.SetInt("BEST_COMBO", System.Int32.Parse(value.ToString()));
            this.bestCombo = System.Int32.Parse(value.ToString());
        }
		else if (var.CompareTo("death") == 0)
		{
			SecurityPlayerPrefs.SetInt("DEATH", System.Int32.Parse(value.ToString()));
			this.death = System.Int32.Parse(value.ToString());
		}
    }

    /// <summary>
    /// With no arguments, only the serialization below runs. "isNew" and "skillLevel" first change
    /// the character keyed index, and that entry must exist or the lookup returns null and the
    /// assignment throws. The whole table is serialized on every call.
    /// </summary>
    public void WriteCharacterData(int index = 0, string var = "", string value="")
    {
        if (var.CompareTo("isNew") == 0)
        {
            // Boolean.Parse accepts "true" or "false" in any letter case and throws
            // FormatException on other text.
            FindCharacterData(index).isNew = System.Boolean.Parse(value.ToString());
        }
        else if (var.CompareTo("skillLevel") == 0)
        {
            FindCharacterData(index).SetSkillLevel = System.Int32.Parse(value.ToString());
        }      
        //이진화 한 데이터를 보관.
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        bf.Serialize(stream, dicCharacterData);
        //보안 업데이트 데이터 치팅 예방
        SecurityPlayerPrefs.SetString("DIC_CHARACTER", System.Convert.ToBase64String(stream.GetBuffer()));
    }

    /// <summary>
    /// Only "isNew" is recognized here; any other var just re-saves the elevator table under
    /// DIC_ELEVATOR.
    /// </summary>
    public void WriteElevatorData(int index = 0, string var = "", string value = "")
    {
        if (var.CompareTo("isNew") == 0)
        {
            FindElevatorData(index).isNew = System.Boolean.Parse(value.ToString());
        }
        //이진화 한 데이터를 보관.
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        bf.Serialize(stream, dicElevatorData);
        //보안 업데이트 데이터 치팅 예방
        SecurityPlayerPrefs.SetString("DIC_ELEVATOR", System.Convert.ToBase64String(stream.GetBuffer()));
    }

    /// <summary>
    /// Only "isNew" is recognized; the pet table is then saved under DIC_PET.
    /// </summary>
    public void WritePetData(int index = 0, string var = "", string value = "")
    {
        if (var.CompareTo("isNew") == 0)
        {
            FindPetData(index).isNew = System.Boolean.Parse(value.ToString());
        }
        //이진화 한 데이터를 보관.(펫)
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        bf.Serialize(stream, dicPetData);
        //보안 업데이트 데이터 치팅 예방
        SecurityPlayerPrefs.SetString("DIC_PET", System.Convert.ToBase64String(stream.GetBuffer()));
    }

    /// <summary>
    /// Only "skillLevel" is recognized, set directly on the entry's skillLevel field; the table is
    /// then saved under DIC_RESOURCES.
    /// </summary>
    public void WriteResourcesData(int index = 0, string var = "", string value = "")
    {
        if (var.CompareTo("skillLevel") == 0)
        {
            FindResourcesData(index).skillLevel = System.Int32.Parse(value.ToString());
        }      
        //이진화 한 데이터를 보관.
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        bf.Serialize(stream, dicResourcesData);
        //보안 업데이트 데이터 치팅 예방
        SecurityPlayerPrefs.SetString("DIC_RESOURCES", System.Convert.ToBase64String(stream.GetBuffer()));
    }

    /// <summary>
    /// The entry is found by its type and index pair, and "isSoldOut" or "price" changes it before
    /// the whole shop table is saved under DIC_SHOP.
    /// </summary>
    public void WriteShopData(int type = 0 , int index = 0 , string var = "", string value = "")
    {
        if (var.CompareTo("isSoldOut") == 0)
        {
            FindShopData(type, index).isSoldOut = System.Boolean.Parse(value.ToString());
        }
  
        else if (var.CompareTo("price") == 0)
        {
            FindShopData(type, index).price = System.Int32.Parse(value.ToString());
        }  
        //이진화 한 데이터를 보관.
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        bf.Serialize(stream, dicShopData);
        //보안 업데이트 데이터 치팅 예방
        SecurityPlayerPrefs.SetString("DIC_SHOP", System.Convert.ToBase64String(stream.GetBuffer()));
    }

    /// <summary>
    /// "currentCount" and "isNew" change the entry keyed index, which is its JSON row position when
    /// the table was built; the table is then saved under DIC_PLAYERSETTINGS.
    /// </summary>
    public void WritePlayerSettingsData(int index = 0, string var = "", string value = "")
    {
        if (var.CompareTo("currentCount") == 0)
        {
            FindPlayerSettingsData(index).currentCount = System.Int32.Parse(value.ToString());
        }  
        else if (var.CompareTo("isNew") == 0)
        {
            FindPlayerSettingsData(index).isNew = System.Boolean.Parse(value.ToString());
        }
        //이진화 한 데이터를 보관.
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        bf.Serialize(stream, dicPlayerSettingsData);
        //보안 업데이트 데이터 치팅 예방
        SecurityPlayerPrefs.SetString("DIC_PLAYERSETTINGS", System.Convert.ToBase64String(stream.GetBuffer()));
    }


    /// <summary>
    /// Returns null for a missing key instead of letting the indexer throw KeyNotFoundException;
    /// each Find...Data method below does the same.
    /// </summary>
    public DataCharacter FindCharacterData(int index)  //데이터 검색 
    {
        if (dicCharacterData.ContainsKey(index))
        {
            return dicCharacterData[index];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the table object itself, so changes made by callers go straight into it and are
    /// saved by the next WriteCharacterData call.
    /// </summary>
    public Dictionary<int, DataCharacter> FindCharacters()
    {
        return dicCharacterData;
    }


    public DataElevator FindElevatorData(int index)  //데이터 검색 (엘레베이터)
    {
        if (dicElevatorData.ContainsKey(index))
        {
            return dicElevatorData[index];
        }
        else
        {
            return null;
        }
    }

    public Dictionary<int, DataElevator> FindElevators()
    {
        return dicElevatorData;
    }

    public DataPet FindPetData(int index)      //데이터 검색 (펫)
    {
        if (dicPetData.ContainsKey(index))
        {
            return dicPetData[index];
        }
        else
        {
            return null;
        }
    }

    public Dictionary<int, DataPet> FindPets()
    {
        return dicPetData;
    }
    public DataResources FindResourcesData(int index)  //데이터 검색 
    {
        if (dicResourcesData.ContainsKey(index))
        {
            return dicResourcesData[index];
        }
        else
        {
            return null;
        }
    }
    public Dictionary<int, DataResources> FindResources()
    {
        return dicResourcesData;
    }

    /// <summary>
    /// Builds a new UserVector2 for the lookup, so a match depends on how UserVector2 defines
    /// equality and hashing.
    /// </summary>
    public DataSkill FindSkillData(int type, int index)  //데이터 검색 
    {
        UserVector2 findPair = new UserVector2(type, index);
        if (dicSkillData.ContainsKey(findPair))
        {
            return dicSkillData[findPair];
        }
        else
        {
            return null;
        }
    }

    public Dictionary<UserVector2, DataSkill> FindSkills()
    {
        return dicSkillData;
    }

    /// <summary>
    /// Uses the same type and index pair that ShopDataLoad puts into each key.
    /// </summary>
    public DataShop FindShopData(int type, int index)  //데이터 검색 
    {
                
        UserVector2 findPair = new UserVector2(type, index);

        if (dicShopData.ContainsKey(findPair))
        {
            return dicShopData[findPair];
        }
        else
        {
            return null;
        }
    }

    public Dictionary<UserVector2, DataShop> FindShops()
    {
        return dicShopData;
    }

    /// <summary>
    /// index is the JSON row position the entry was stored under.
    /// </summary>
    public DataPlayerSettings FindPlayerSettingsData(int index)  //데이터 검색 
    {
        if (dicPlayerSettingsData.ContainsKey(index))
        {
            return dicPlayerSettingsData[index];
        }
        else
        {
            return null;
        }
    }
    public Dictionary<int , DataPlayerSettings> FindPlayerSettings() //  유저정보.
    {
        return dicPlayerSettingsData;
    }

    /// <summary>
    /// index is the entry's row position in Data/BuffData.
    /// </summary>
    public DataBuff FindBuffData(int index)  //데이터 검색 
    {
        if (dicBuffData.ContainsKey(index))
        {
            return dicBuffData[index];
        }
        else
        {
            return null;
        }
    }

    public Dictionary<int, DataBuff> FindBuffs()
    {
        return dicBuffData;
    }

    /// <summary>
    /// Looks up by type and index pair, in the same way as FindSkillData.
    /// </summary>
    public DataETC FindETCData(int type, int index)  //데이터 검색 
    {
        UserVector2 findPair = new UserVector2(type, index);
        if (dicETCData.ContainsKey(findPair))
        {
            return dicETCData[findPair];
        }
        else
        {
            return null;
        }
    }

    public Dictionary<UserVector2, DataETC> FindETCs()
    {
        return dicETCData;
    }

    /// <summary>
    /// A null index makes ContainsKey throw ArgumentNullException.
    /// </summary>
    public DataPopup FindPopupData(string index)  //데이터 검색 
    {
        if (dicPopupData.ContainsKey(index))
        {
            return dicPopupData[index];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the live popup table, which is rebuilt from JSON on each PopupDataLoad.
    /// </summary>
    public Dictionary<string, DataPopup> FindCloudPopups()
    {
        return dicPopupData;
    }


}
