/*
 * Chasing enemy that rises toward the player. CoStartPlayerChase moves it up each frame at a speed
 * chosen from the player's height and keeps it between the player and 1000 units below. Based on
 * distance, it also drives a particle effect under the camera and a looping monster sound until
 * the game is over. The enemy reacts to the panel's data reset and position shift, and
 * HideQueenFlower tweens it back to its start.
 */
using UnityEngine;
using System.Collections;

public class QueenFlowerMove : MoveToPosition
{
    private GameManager m_GameManager;
    public Transform m_PlayerTr;
    public Transform m_PlayerCharTr;
    private PlayerCollision m_PlayerCollision;

    private ParticleSystem m_StoneEff;
    private ParticleSystem.MainModule m_StoneEffModule;

    public float m_TestSpeed;
    public float m_TestQueenDownTap;

    private string m_Sound_Monster;

    private float m_MoveSpeed;
    private float m_InitMoveSpeed;

    public float MoveSpeed
    {
        get
        {
            // Speed is looked up from the current height on every read: 50 below 200, then
            // 55/60/65/75 per 200-unit band, 85 from 1000.
            int playerHeight = Singleton<PlayerInfo>.instance.GetHeight();
            if (playerHeight >= 200 && playerHeight < 400) m_MoveSpeed = 55f;
            else if (playerHeight >= 400 && playerHeight < 600) m_MoveSpeed = 60f;
            else if (playerHeight >= 600 && playerHeight < 800) m_MoveSpeed = 65f;
            else if (playerHeight >= 800 && playerHeight < 1000) m_MoveSpeed = 75f;
            else if (playerHeight >= 1000) m_MoveSpeed = 85f;
            else m_MoveSpeed = 50f;
            return m_MoveSpeed;
        }
        set { m_MoveSpeed = value; }
    }

    protected override void Awake()
    {
        base.Awake();
        m_PlayerCollision = FindObjectOfType<PlayerCollision>();
        m_GameManager = Singleton<GameManager>.instance;

        // This is a shorter tween time than the 0.2-second base default.
        m_Time = 0.1f;

        // The effect used is the first ParticleSystem found under the main camera.
        m_StoneEff = Camera.main.GetComponentInChildren<ParticleSystem>();
        m_StoneEffModule = m_StoneEff.main;

        m_Sound_Monster = "Sound/Effect/InGame/Monster";
    }
    void Start()
    {
        // This stores the speed for the height at start, which is restored on data reset.
        m_InitMoveSpeed = MoveSpeed;
    }
    private void Update()
    {
        
    }
    public void StartInGame(PlayerCharMove pcm)
    {
        InGamePanel.DataInitialization += GameInitialization;
        InGamePanel.InitPosition += InitPosition;
     
        m_PlayerCharTr = pcm.transform;
    }
    public void QuitInGame()
    {
        InGamePanel.DataInitialization -= GameInitialization;
        InGamePanel.InitPosition -= InitPosition;
    }
    protected override void GameInitialization()
    {
        m_Tr.localPosition = m_InitPosition;
        MoveSpeed = m_InitMoveSpeed;
    }
    private void InitPosition(float initPosY)
    {
        float posY = m_Tr.localPosition.y - initPosY;
        Vector2 pos = new Vector2(m_Tr.localPosition.x, posY);
        m_Tr.localPosition = pos;
    }
    public void Test()
    {
        StartCoroutine(CoStartPlayerChase());
    }

    public IEnumerator CoStartPlayerChase()
    {
        float soundvol = 0f;

        // The ambient loop starts at volume 0, and the loop below raises it through MonsterVol
        // once the effect plays.
        DontDestroySingleton<SoundManager>.Instance.PlayAMB(m_Sound_Monster, true, soundvol, 1f, true);

        float time = 0f;
        while (true)
        {
            // The clamp runs first, keeping the enemy never above the player and never more than
            // 1000 units below.
            m_Tr.localPosition = new Vector2(m_Tr.localPosition.x, Mathf.Clamp(m_Tr.localPosition.y, m_PlayerTr.localPosition.y - 1000f, m_PlayerTr.localPosition.y));
            m_Tr.Translate(Vector3.up * MoveSpeed * Time.deltaTime);
            time += Time.deltaTime;

            float dis = Mathf.Abs(m_PlayerTr.localPosition.y - m_Tr.localPosition.y);
            // The effect runs within 700 units and stops beyond that; at exactly 700 it keeps its
            // current state.
            if (dis < 700f && !m_StoneEff.isPlaying)
                m_StoneEff.Play();
            if (dis > 700f && m_StoneEff.isPlaying)
                m_StoneEff.Stop();

            // The crash check fires on every frame where the gap is strictly between 100 and 150.
            if (dis < 150f && dis > 100f)
                m_PlayerCollision.CrashQueenFlower();

            if (m_StoneEff.isPlaying)
            {
                // This equals 130 minus dis/5. At 400 units it is 100 - (40 + 10) = 50, so percent
                // is about 64 and volume about 0.64; at 250 units the size is 80 and the volume
                // about 1.03.
                float startSize = 100 - (dis / 10f + ((dis - 300f) / 10f));
                float percent = (startSize / 78f) * 100f;

                soundvol = (1f * percent) / 100f;

                DontDestroySingleton<SoundManager>.Instance.MonsterVol = soundvol;

                m_StoneEffModule.startSizeMultiplier = startSize;
            }

            // The loop waits for the next physics step, then checks for game over, which stops
            // both the effect and the sound.
            yield return new WaitForFixedUpdate();

            if (m_GameManager.m_IsGameOver)
            {
                m_StoneEff.Stop();

                DontDestroySingleton<SoundManager>.Instance.StopAMB(m_Sound_Monster);

                break;
            }
        }
    }
    public void HideQueenFlower(float invokeTime = 0f)
    {
        // Invoke calls MoveToHidePosition by name after invokeTime seconds.
        Invoke("MoveToHidePosition", invokeTime);
    }
    public void MoveToHidePosition()
    {
        MoveTo(gameObject, m_InitPosition, 0.5f);
    }
}
