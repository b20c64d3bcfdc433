/*
 * Shows a single popup, with one text and one icon, for coin gains, egg gains and egg losses. Each
 * method sets a signed amount, a color and an icon sprite loaded in Awake, then fires the animator
 * trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowGetItem : MonoBehaviour
{
    public Text m_ShowGetItemText;
    public Image m_ShowGetItemIcon;
    private Sprite m_Coin;
    private Sprite m_Egg;

    public Color m_AddCoinColor = new Color(255, 255, 0, 255);
    public Color m_AddEggColor = new Color(255, 255, 0, 255);
    public Color m_SubEggColor = new Color(255, 0, 0, 255);

    private Animator m_ShowGetItemAnim;

    void Awake()
    {
        m_ShowGetItemAnim = GetComponent<Animator>();

        m_Coin = Resources.Load<Sprite>("Image/CoinIcon");
        m_Egg = Resources.Load<Sprite>("Image/EggIcon");
    }

    public void PlayShowAddCoin(int add)
    {
        m_ShowGetItemText.text = "+" + add.ToString();
        m_ShowGetItemText.color = m_AddCoinColor;
        m_ShowGetItemIcon.sprite = m_Coin;
        // All three popups use the same "Add" trigger and differ only in sign, color and icon.
        m_ShowGetItemAnim.SetTrigger("Add");
    }
    public void PlayShowAddEgg(int add)
    {
        m_ShowGetItemText.text = "+" + add.ToString();
        m_ShowGetItemText.color = m_AddEggColor;
        m_ShowGetItemIcon.sprite = m_Egg;
        m_ShowGetItemAnim.SetTrigger("Add");
    }
    public void PlayShowSubEgg(int sub)
    {
        m_ShowGetItemText.text = "-" + sub.ToString();
        m_ShowGetItemText.color = m_SubEggColor;
        m_ShowGetItemIcon.sprite = m_Egg;
        m_ShowGetItemAnim.SetTrigger("Add");
    }
}
