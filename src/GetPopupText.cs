/*
 * Fills a UI Text on start with the popup description that the data manager finds under this
 * GameObject's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetPopupText : MonoBehaviour
{
    private DataManager m_DataManager;
    public Text m_PopupText;

    private void Awake()
    {
        m_DataManager = Singleton<GameManager>.instance.m_DataManager;
    }

    private void Start()
    {
        m_PopupText.text = m_DataManager.FindPopupData(name).GetDescription;
    }
}
