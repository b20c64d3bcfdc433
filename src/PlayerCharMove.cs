/*
 * Moves the instantiated character image. It restores a start position each new game and plays two
 * death motions: a cubic Bezier tumble after a block and a rise-then-drop after the queen flower.
 * Both motions hide the queen flower and stop the warning once the character is below the screen,
 * then call WhetherToContinue. During the continue steps the image is moved into a Ghost transform
 * and back. StartInGame must run before the other methods.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerCharMove : MoveToPosition
{
    /*멤버 변수*/
    private Image m_CharacterImage;
    public Image CharacterImage
    {
        get
        {
            if (m_CharacterImage == null) { m_CharacterImage = GetComponent<Image>();}
            return m_CharacterImage;

        }
    }
    private DataManager m_DataManager;
    private InGamePanel m_InGamePanel;
    private GetPlayerPosition m_GetPlayerPosition;
    private Vector3[] m_Path;
    private Transform m_CharacterTr;
    private Animator m_CharacterAnim;
    public Transform m_GhostTr;

    /*초기화*/
    protected override void Awake()
    {
        base.Awake();
        m_DataManager = Singleton<GameManager>.instance.m_DataManager;
        m_InGamePanel = Singleton<InGamePanel>.instance;
        m_Path = new Vector3[4];
        // The parent is the Continue object the character was instantiated under; the death and
        // continue steps rotate it and move the image in and out of it.
        m_CharacterTr = transform.parent.GetComponent<Transform>();
        m_CharacterAnim = GetComponent<Animator>();
    }

    public void StartInGame(GetPlayerPosition getPlayerPosition, Vector2 initPos)
    {
        
        m_GhostTr = m_CharacterTr.Find("Ghost");

        InGamePanel.DataInitialization += GameInitialization;

        m_GetPlayerPosition = getPlayerPosition;
        m_InitPosition = initPos;
    }

    public void QuitInGame()
    {
        InGamePanel.DataInitialization -= GameInitialization;
    }

    /*초기화(외부에서 사용)*/
    protected override void GameInitialization()
    {
        base.GameInitialization();
        m_Tr.localPosition= m_InitPosition;
    }

    /*사운드 호출*/
    public void PlayDieSound()
    {
        DontDestroySingleton<SoundManager>.Instance.PlayEffect("Sound/Effect/InGame/FunnyFall");
    }

    /*장애물 충돌시 호출*/
    public void PlayerDie_Block()
    {
        DontDestroySingleton<SoundManager>.Instance.PlayEffect("Sound/Effect/InGame/Player_Die_Swings");
        m_Path[0] = m_Tr.localPosition;
        float posX = m_GetPlayerPosition.GetPositionX();
        // Lane x values are -60, 0 and 60, so only the side lanes flip the parent: the right lane
        // faces 180, the left faces 0, and the middle keeps its rotation.
        if (posX > 50)
        {
            m_CharacterTr.eulerAngles = new Vector3(0,180, 0);
        }
        else if (posX < -50)
        {
            m_CharacterTr.eulerAngles = new Vector3(0, 0, 0);
        }

        // Control points are taken from the current spot; for example, from (0, 100) they are (80,
        // 165), then (100, 10) with a fixed y, then (60, -300).
        m_Path[1] = new Vector3(m_Tr.localPosition.x + 80f, m_Tr.localPosition.y + 65f, 0f);
        m_Path[2] = new Vector3(m_Tr.localPosition.x + 100f, 10, 0);
        m_Path[3] = new Vector3(m_Tr.localPosition.x + 60f, m_Tr.localPosition.y - 400f, 0);

        StartCoroutine(Curve());
    }

    /*여왕화분 충돌시 호출*/
    public void PlayerDie_Queen()
    {
        Debug.Log("PlayerDieQueen : " + gameObject.name);
        bool WhetherToUpdate = true;
        // The first target is 80 above the current spot with 0.4f; the nested call then targets
        // 400 below the raised spot with 1f.
        m_GetPosition = new Vector3(m_Tr.localPosition.x, m_Tr.localPosition.y + 80, 0);
        MoveToComplete(gameObject, m_GetPosition, 0.4f, () => {
            m_GetPosition = new Vector3(m_Tr.localPosition.x, m_Tr.localPosition.y - 400, 0);
            MoveToCompleteAndUpdate(gameObject, m_GetPosition, 1f, 
                () => {
                    Debug.Log("Con : "+ gameObject.name);
                    Singleton<InGameUIManager>.instance.WhetherToContinue();
            },
                () => {
                    // The local flag limits the hide and stop-warning calls to the first update
                    // that finds the character below y -80 in screen space.
                    if (WhetherToUpdate)
                    {
                        Vector2 screenPoint = Camera.main.WorldToScreenPoint(m_Tr.position);
                        if (screenPoint.y < -80f)
                        {
                            m_InGamePanel.m_QueenFlowerMove.HideQueenFlower(0f);
                            Singleton<InGameUIManager>.instance.GetTopBarPanel().m_Warning.StopWarning();
                            WhetherToUpdate = false;
                        }
                    }
                }
                ,true);
        }
        ,true);
    }

    /*베지어 곡선*/
    Vector2 GetPoint(float t)
    {
        float smallerT = 1f - t;
        float a = smallerT * smallerT * smallerT, // t의 0승
            b = 3f * t * smallerT * smallerT, // t의 1승
            c = 3f * t * t * smallerT, // t의 2승
            d = t * t * t;

        // Cubic Bezier weights that sum to 1: t of 0 gives m_Path[0], t of 1 gives m_Path[3], and
        // the Vector2 conversion drops the z of the points.
        return a * m_Path[0] + b * m_Path[1] + c * m_Path[2] + d * m_Path[3];
    }

    /*베지어 곡선*/
    IEnumerator Curve()
    {
        for (float way = 0f; way < 1f;)
        {
            Vector2 pos = transform.localPosition;
            // Steps along t by distance. dist is the gap to the point 0.01 further on, so each
            // frame moves roughly 250 times deltaTime along the curve, however unevenly t is
            // spaced.
            float dist = (GetPoint(way + 0.01f) - pos).magnitude,
                  f = 0.01f / dist;
            way += 250f * f * Time.deltaTime;
            way = Mathf.Clamp01(way);
            transform.localPosition = GetPoint(way);

            Vector2 screenPoint = Camera.main.WorldToScreenPoint(m_Tr.position);
            if (screenPoint.y < -80f)
            {
                m_InGamePanel.m_QueenFlowerMove.HideQueenFlower(0f);
                Singleton<InGameUIManager>.instance.GetTopBarPanel().m_Warning.StopWarning();
            }

            yield return null;
        }
        Debug.Log("Con");
        Singleton<InGameUIManager>.instance.WhetherToContinue();
        yield break;
    }

    void Update()
    {
    }

    public void Continue_First()
    {
        m_CharacterTr.eulerAngles = new Vector3(0, 0, 0);
        // The image keeps its world position while changing parent, so the local position and
        // pivot are set afterwards, relative to the Ghost.
        m_Tr.SetParent(m_GhostTr);
        m_Tr.GetComponent<RectTransform>().pivot = new Vector2(0.5f,1f);
        m_Tr.localPosition = new Vector2(0,m_DataManager.FindCharacterData(m_DataManager.GetCurrentlyCharacter).continuePosition);
        m_CharacterAnim.SetTrigger("Continue1");
    }
    public void Continue_Second()
    {
        m_CharacterAnim.SetTrigger("Continue2");
    }
    public void Continue_Third()
    {
        m_Tr.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        m_Tr.localPosition = new Vector2(0, -46);
        // The position (0, -46) is set while the image is still under the Ghost; SetParent then
        // keeps that world spot and converts it into the parent's space.
        m_Tr.SetParent(m_CharacterTr);
        MoveTo(gameObject, m_InitPosition.y, 0.5f, true);
        m_CharacterAnim.SetTrigger("Continue3");
        // This also stops a Curve that is still running, so it cannot move the image or call
        // WhetherToContinue after the revival.
        StopAllCoroutines();

    }
    private void SetNativeSize()
    {
        Debug.Log("SetNativeSize");
        CharacterImage.SetNativeSize();
    }

    private float Test()
    {
        return 6.0f;

    }
}
