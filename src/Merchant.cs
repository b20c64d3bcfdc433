/*
 * Drives the shop merchant's animations and shop button from the "isNew" flag of player settings
 * entry 4. It listens to ShopPanel.Merchant from RegisterEvent until the active scene changes.
 */
using UnityEngine;

public class Merchant : MonoBehaviour
{
    private DataManager     m_DataManager;
    private Animator        m_MerchantAnim;

    public GameObject       m_ShopButton;

    private void Awake()
    {
        m_DataManager   = Singleton<GameManager>.instance.m_DataManager;
        m_MerchantAnim  = GetComponent<Animator>();
    }

    public void RegisterEvent()
    {
        ShopPanel.Merchant += ItIsNew;

        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnActiveSceneChanged;
    }

    /// <summary>
    /// Removes both handlers on the first scene change, so RegisterEvent has to run again in a new
    /// scene for the merchant to react.
    /// </summary>
    void OnActiveSceneChanged(UnityEngine.SceneManagement.Scene sceneA, UnityEngine.SceneManagement.Scene sceneB)
    {
        ShopPanel.Merchant -= ItIsNew;
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= OnActiveSceneChanged;
    }

    public void CheckAnotherAni()
    {
        // Integer Random.Range excludes its upper bound, so values 0 to 4 give a one-in-five
        // chance of the extra animation.
        if(Random.Range(0,5).CompareTo(0) == 0)
        {
            m_MerchantAnim.SetTrigger("Another");
        }
    }

    public void StartPurchaseAni()
    {
        if (m_DataManager.FindPlayerSettingsData(4).isNew == true)
        {
            m_MerchantAnim.SetTrigger("Purchase");
        }
    }

    public void ItIsNew()
    {
        bool itIsNew = m_DataManager.FindPlayerSettingsData(4).isNew;

        // When the flag is already false, the shop button hides until AnimationComplete shows it
        // again. The flag is then written as false in both cases.
        if (!itIsNew)
        {
            Utility.Activate(m_ShopButton, false);
            m_MerchantAnim.SetTrigger("NotPurchase");
        }
        m_DataManager.WritePlayerSettingsData(4, "isNew", "false");
    }

    public void AnimationComplete()
    {
        Utility.Activate(m_ShopButton, true);
    }
}
