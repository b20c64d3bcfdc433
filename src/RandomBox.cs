/*
 * A collectable map box. When touched, it grants a random buff, plays its effect and sound, hides
 * its image after 0.2 s and deactivates after 1 s, removing its index from the map object
 * dictionary. StartInGame and QuitInGame add and remove the same three InGamePanel handlers, so
 * they must be called in pairs.
 */
using UnityEngine;

public class RandomBox : MapObjects
{
    public GameObject m_ObjectImage;     //박스 이미지

    public ParticleSystem m_GetRandomBoxEffect;

    protected override void Awake()
    {
        base.Awake();
    }

    /*외부에서 초기화*/
    public void StartInGame(int idx)
    {
        InGamePanel.DataInitialization += GameInitialization;
        InGamePanel.InitPosition += InitPosition;
        InGamePanel.Tap += TapInActiveCheck;
        m_MyIndex = idx;
    }

    /*게임오브젝트 InActive시 호출*/
    public void QuitInGame()
    {
        InGamePanel.DataInitialization -= GameInitialization;
        InGamePanel.InitPosition -= InitPosition;
        InGamePanel.Tap -= TapInActiveCheck;
    }

    /*초기화 위치 설정*/
    private void InitPosition(float initPosY)
    {
        if (Utility.IsActive(gameObject))
        {
            // Only active boxes move, and they move down by initPosY: a box at y 500 with initPosY
            // 300 ends at 200.
            m_Tr.localPosition = new Vector2(m_Tr.localPosition.x,m_Tr.localPosition.y-initPosY);
        }
    }

    /*충돌시 작동*/
    public override void ObjectCollision()
    {
        base.ObjectCollision();
        GetRandomBox();
        m_GetRandomBoxEffect.Play();
        DontDestroySingleton<SoundManager>.Instance.PlayEffect("Sound/Effect/InGame/GetRandomBox");
        Invoke("BoxImageInactive", 0.2f);
        Invoke("ObjectInActive", 1f);
    }

    /*박스 이미지 InActive*/
    private void BoxImageInactive()
    {
        Utility.Activate(m_ObjectImage, false);
    }

    public void GetRandomBox()
    {
        // Buff 1 comes up half the time, otherwise 2 or 3, because the int Range upper bound is
        // exclusive; the chances are 1/2, 1/4 and 1/4.
        int buffType = Random.Range(0, 2) == 0 ? 1 : Random.Range(2, 4);
        Singleton<BuffManager>.instance.SetBuff(buffType);
    }

    /*오브젝트 InActive시 등록해놓은 Dictionary에서 인덱스번호 삭제 과 뒷정리*/
    protected override void ObjectInActive()
    {
        m_CreateMapObject.RemoveRandomBoxDictionary(m_MyIndex);
        base.ObjectInActive();
        // The image hidden by BoxImageInactive is shown again, so the box is visible the next time
        // it is activated.
        Utility.Activate(m_ObjectImage, true);
    }

    /*새로운 게임 스타트*/
    protected override void GameInitialization()
    {
        base.GameInitialization();
    }

    /*화면 터치시 빠져나간 오브젝트의 경우 리턴*/
    private void TapInActiveCheck()
    {
        if (InActiveCheck())
        {
            m_CreateMapObject.RemoveRandomBoxDictionary(m_MyIndex);
        }
    }
}
