/*
 * Replaces the shown character with a fresh instance of Prefabs/Character/ plus resPath: it
 * destroys any previous one, centers the new one on this transform and fires its PickIdle animator
 * trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player_Main : MonoBehaviour {
    public Image m_Character;
    GameObject m_CurrentlyCharacter;
    
    public void CharacterUpdate(string resPath) {
        if(m_CurrentlyCharacter != null) {
            Destroy(m_CurrentlyCharacter);
        }

        GameObject prefab = Resources.Load("Prefabs/Character/" + resPath) as GameObject;
        m_CurrentlyCharacter = Instantiate(prefab, this.transform);
        m_CurrentlyCharacter.transform.localPosition = Vector2.zero;

        m_CurrentlyCharacter.GetComponent<Animator>().SetTrigger("PickIdle");
    }
}
