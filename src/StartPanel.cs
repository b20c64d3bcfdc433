using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The title's start screen: it shows the chosen character, and its button starts a run.
/// </summary>
public class StartPanel : MonoBehaviour
{
    public Image m_CharacterImage;
    public Button m_StartButton;

    private void Awake()
    {
        m_StartButton.onClick.AddListener(delegate { Singleton<GameManager>.instance.StartGame(); });
    }

    public void InitializeStartPanel()
    {
        DataManager dataManager = Singleton<GameManager>.instance.m_DataManager;
        DataCharacter character = dataManager.FindCharacterData(dataManager.GetCurrentlyCharacter);

        m_CharacterImage.sprite = Resources.Load<Sprite>(character.objectResources);
        m_CharacterImage.SetNativeSize();
    }
}
