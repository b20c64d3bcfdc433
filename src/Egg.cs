/*
 * Egg pickup. Collecting it by collision gives one egg, and collecting it through HolinessSkill
 * gives two. Either way it hides the egg art, plays a pickup particle aimed at the player, fires a
 * pooled shot toward the top bar's egg icon, and deactivates 1.5 seconds later. During a game it
 * also reacts to the panel's position reset and taps, and to the player's absorption skill, which
 * pulls eggs that are visible low enough on screen toward the player. Every path that ends the egg
 * removes its index from the creator's egg table.
 */
using UnityEngine;
using System.Collections;

public class Egg : MapObjects
{
    private PlayerInfo m_PlayerInfo;

    public GameObject m_EggAni;

    public ParticleSystem m_EggGet;
    private ParticleSystem.MainModule m_EggIn;
    private ParticleSystem m_SmokeIn;

    protected override void Awake()
    {
        base.Awake();
        // The child named egg_in must exist; its main module is kept so the aiming coroutine can
        // change its start speed.
        ParticleSystem eggIn = m_EggGet.transform.Find("egg_in").GetComponent<ParticleSystem>();
        m_EggIn = eggIn.main;
    }
    void Start()
    {
        m_PlayerInfo = Singleton<PlayerInfo>.instance;
    }
    public void StartInGame(int idx)
    {
        InGamePanel.DataInitialization += GameInitialization;
        InGamePanel.InitPosition += InitPosition;
        InGamePanel.Tap += TapInActiveCheck;
        // QuitInGame removes all four handlers; subscribing twice without it would run each
        // handler twice.
        PlayerSkill.Absorption += AbsorptionSkill;

        m_MyIndex = idx;
    }
    public void QuitInGame()
    {
        InGamePanel.DataInitialization -= GameInitialization;
        InGamePanel.InitPosition -= InitPosition;
        InGamePanel.Tap -= TapInActiveCheck;
        PlayerSkill.Absorption -= AbsorptionSkill;
    }
    public void Initialize()
    {
        Utility.Activate(m_EggAni, true);
    }

    private void InitPosition(float initPosY)
    {
        if(Utility.IsActive(gameObject))
            m_Tr.localPosition = new Vector2(m_Tr.localPosition.x, m_Tr.localPosition.y - initPosY);
    }

    public override void ObjectCollision()
    {
        base.ObjectCollision();
        m_PlayerInfo.AddEgg(1);
        PlayEffect();

        Invoke("ObjectInActive", 1.5f);

        // 달걀 먹는 소리 출력
        DontDestroySingleton<SoundManager>.Instance.PlayEffect("Sound/Effect/InGame/Egg_1", 1.0f, 1.0f);
    }

    protected override void ObjectInActive()
    {
        m_CreateMapObject.RemoveEggDictionary(m_MyIndex);
        StopAllCoroutines();
        base.ObjectInActive();
    }
    protected override void GameInitialization()
    {
        base.GameInitialization();
    }
    private void TapInActiveCheck()
    {
        if (InActiveCheck())
        {
            m_CreateMapObject.RemoveEggDictionary(m_MyIndex);
        }

        // This runs on every tap, so an egg that becomes active while the absorption skill is
        // already on is pulled in as well; m_IsAbsorption stops a second pull from starting.
        if (m_PlayerSkill.m_IsAbsorption && !m_IsAbsorption)
            AbsorptionSkill();
    }
    private void PlayEffect()
    {
        Utility.Activate(m_EggAni, false);
        m_EggGet.Play();

        StartCoroutine(CoEggLookRotation());

        // The shot starts under the in-game UI at the egg's x and a fixed y of -75, then flies to
        // the egg icon's world position.
        int idx = m_CreateMapObject.m_EggShotPool.UseObject(m_InGameUITr, new Vector2(m_Tr.localPosition.x, -75f));

        ObjectShot script = m_CreateMapObject.m_EggShotPool.listObj[idx].GetComponent<ObjectShot>();
        script.StartEggShotEffect(m_InGameUIManager.GetTopBarPanel().m_EggIconRect.position);
    }
    IEnumerator CoEggLookRotation()
    {
        float startTime = Time.time;
        float speed = 10f;
        float leftTime = 1.5f;
        // The loop runs until StopAllCoroutines in ObjectInActive ends it, 1.5 seconds after
        // collection.
        while (true)
        {
            yield return null;
            Vector3 playerPos = new Vector3(m_Player.m_ElevatorTr.localPosition.x, m_PlayerTr.localPosition.y);
            Vector3 targetPos = (playerPos - m_Tr.localPosition).normalized;
            if (targetPos != Vector3.zero)
            {
                Quaternion direction = Quaternion.LookRotation(targetPos);
                Vector3 rotationToEuler = Utility.RotationToEuler(m_EggGet.transform, direction);
                float dist = Vector2.Distance(playerPos, m_Tr.localPosition);
                // distCovered grows by 10 per second and Lerp clamps it to 1, so after about 0.1
                // seconds the particle snaps to the aim each frame.
                float distCovered = (Time.time - startTime) * speed;
                // The start speed is set from the distance to the player as a share of 365,
                // negated.
                m_EggIn.startSpeedMultiplier = -Utility.GetPercentOfTotalValue(dist, 365f);

                if (rotationToEuler.y == 0)
                    m_EggGet.transform.eulerAngles = Vector3.Lerp(m_EggGet.transform.eulerAngles, new Vector2(rotationToEuler.x, 90f), distCovered);
                else
                    m_EggGet.transform.eulerAngles = Vector3.Lerp(m_EggGet.transform.eulerAngles, rotationToEuler, distCovered);
            }
            leftTime -= Time.deltaTime;
        }
    }

    public void HolinessSkill()
    {
        m_PlayerInfo.AddEgg(2);
        PlayEffect();

        // 달걀 먹는 소리 출력
        DontDestroySingleton<SoundManager>.Instance.PlayEffect("Sound/Effect/InGame/Egg_2", 1.0f, 1.0f);

        Invoke("ObjectInActive", 1.5f);
    }

    private void AbsorptionSkill()
    {
        if (Utility.IsActive(m_EggAni))
        {
            Vector2 viewPoint = Camera.main.WorldToScreenPoint(m_Tr.position);
            float pixelHeight = Camera.main.pixelHeight / 100f;
            // Only eggs whose screen y is below 90 percent of the screen height are pulled; on a
            // 1080-pixel screen, for example, that means below 972.
            if (viewPoint.y < pixelHeight * 90f && Utility.IsActive(gameObject))
            {
                // The egg is removed from the table before the pull begins, and moving it to the
                // last sibling draws it above the other UI children.
                m_CreateMapObject.RemoveEggDictionary(m_MyIndex);
                m_Tr.SetAsLastSibling();

                StartCoroutine(CoAbsorptionSkill(() =>
                {
                    m_PlayerCollision.GetEgg(this);
                }));
            }
        }
    }
}
