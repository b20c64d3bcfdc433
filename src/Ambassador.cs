/*
 * Shows a line of shopkeeper dialogue on this object's Text component to match the shop menu being
 * viewed. Awake caches the data manager and the Text, so ReplaceAmbassador depends on Awake having
 * run first. Each call picks one of three dialogue entries at random from the group that belongs
 * to that menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ambassador : MonoBehaviour
{
    /// <summary>
    /// DataManger参照生成
    /// </summary>
    private DataManager m_DataManager;

    /// <summary>
    /// ショッピングメニュー大使
    /// </summary>
    Text m_Ambassador;

    /// <summary>
    /// 初期化ロード
    /// </summary>
    void Awake()
    {
        m_DataManager = Singleton<GameManager>.instance.m_DataManager;
        m_Ambassador = GetComponent<Text>();
    }

    /// <summary>
    /// 大使入れ替え
    /// </summary>
    /// <param name="menu"></param>
    public void ReplaceAmbassador(string menu)
    {
        m_Ambassador.text = GetMerchantAmbassador(menu);
    }

    /// <summary>
    /// 商人の大使取得
    /// </summary>
    /// <param name="menu">見ているメニュー</param>
    /// <returns></returns>
    string GetMerchantAmbassador(string menu)
    {
        string data = string.Empty;
        // Integer Random.Range excludes its upper bound, so rand is 0, 1 or 2. It is the entry
        // index within the group chosen below.
        int rand = UnityEngine.Random.Range(0, 3);

        // A menu name with no matching case leaves data empty, so the label is cleared.
        switch(menu)
        {
            case "First": // パネル１
                data = m_DataManager.FindETCData(4, rand).GetDescription;
                break;
            case "Character": //キャラ
                data = m_DataManager.FindETCData(0, rand).GetDescription;
                break;
            case "Elevator": //エレベーター
                data = m_DataManager.FindETCData(1, rand).GetDescription;
                break;
            case "ComingSoon": //もなもな
                Debug.Log("Pets");
                data = m_DataManager.FindETCData(2, rand).GetDescription;
                break;
            case "Resources": //レズー
                data = m_DataManager.FindETCData(3, rand).GetDescription;
                break;
        }

        return data;
    }
}
