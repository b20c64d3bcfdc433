/*
 * Decides what contact with each map object does to the player. Blocks cost an egg unless a
 * character or elevator skill takes over, coins and eggs may be routed through skills, and the
 * queen flower ends the game. m_IsShake is raised during a block hit and cleared by EnableIsShake;
 * a queen flower hit that arrives meanwhile is held in m_IsQueenFlowerCollision. StartInGame must
 * run after Player has created its character, because it reads m_PlayerCharMove.
 */
using UnityEngine;
using System;

public class PlayerCollision : MonoBehaviour
{
    //충돌 이벤트
    public static event CollisionHandler Backward;
    public static event CollisionHandler Shake;

    /*멤버 변수*/
    private GameManager m_GameManager;
    private DataManager m_DataManager;
    private Player m_Player;
    private PlayerInfo m_PlayerInfo;
    private PlayerSkill m_PlayerSkill;
    private ElevatorSkill m_ElevatorSkill;
    private PlayerCharMove m_PlayerCharMove;
    private CameraShake m_CameraShake;
    [HideInInspector]
    public bool m_IsShake;
    private bool m_IsQueenFlowerCollision;
    private Animator m_CharacterAnim;

    public delegate void AbsorptionHandler();

    /// <summary>
    /// Handlers take an optional completion action; this class raises Shake and Backward with null.
    /// </summary>
    public delegate void CollisionHandler(Action onComplete = null);

    public void StartInGame()
    {
        //해상도 변경, 게임 일시정지등으로 인한 인스턴스 변경 필요한 부분은 다시 찾기.
        m_Player = FindObjectOfType<Player>();   
        m_GameManager = Singleton<GameManager>.instance;
        m_DataManager = m_GameManager.m_DataManager;
        m_PlayerInfo = m_Player.GetComponent<PlayerInfo>();
        m_PlayerSkill = m_Player.GetComponent<PlayerSkill>();

        m_IsShake = false;
        m_CameraShake = Camera.main.GetComponent<CameraShake>();
        m_PlayerCharMove = m_Player.m_PlayerCharMove;
        m_CharacterAnim = m_PlayerCharMove.GetComponent<Animator>();
        m_ElevatorSkill = m_Player.m_ElevatorTr.GetComponentInChildren<ElevatorSkill>();
    }

    //블록에 충돌
    public void BlockCollision(GameObject blockObj)
    {
        BlockMove blockMove = blockObj.GetComponent<BlockMove>();
        Block block = blockObj.GetComponent<Block>();

        if (blockMove.m_IsFall) { return; } //블록이 떨어지는 중이면 리턴

        m_IsShake = true; //블록이 떨어지므로 다른 블록과 충돌 방지
        if(m_PlayerSkill.m_CurrentCharacter.name.CompareTo("Billstar") == 0)
        {
            bool runningSkill = false;
            // runningSkill is read right after the call, so the method returns early only if the
            // callback has already run with true before StartSkill_Billstar returns; in that case
            // m_IsShake is cleared 0.2 s later.
            m_PlayerSkill.StartSkill_Billstar(block, complete => 
            {
                if (complete) { Invoke("EnableIsShake", 0.2f); }
                runningSkill = complete;
            });
            if (runningSkill) { return; }
        }

        // On elevator 2 the completion removes the block without costing an egg, with the same
        // sound, shake, Shake and Backward effects as a normal crash and a 0.5 s re-enable.
        if (m_DataManager.GetCurrentlyElevator.CompareTo(2) == 0)
        {
            bool isRunning = false;
            m_ElevatorSkill.StartSkill_Stiffness(complete => 
            {
                if (complete)
                {
                    DontDestroySingleton<SoundManager>.Instance.PlayEffect("Sound/Effect/InGame/Crash");
                    isRunning = complete;
                    block.BlockObjectInActive();
                    CameraShake();
                    Shake(null);
                    Backward(null);
                    Invoke("EnableIsShake", 0.5f);
                }
            });
            // As with Billstar, only a callback that has already run with true skips the egg check
            // below.
            if (isRunning) { return; }
        }

        // True when this hit took the die path, which has already cleared m_IsShake itself.
        bool isEqualsZero = BlockCollision(block);
        if (m_PlayerSkill.m_CurrentCharacter.name.CompareTo("Edword") == 0)
        {
            // A dead Edword skips the skill; otherwise m_IsShake is cleared 0.5 s later whatever
            // the skill reports.
            if (isEqualsZero) { return; }
            m_PlayerSkill.StartSkill_Edword(complete =>
            {
                if (complete)
                {
                    Invoke("EnableIsShake", 0.5f);
                }
                else
                {
                    Invoke("EnableIsShake", 0.5f);
                }
            });
        }
        else
        {
            Invoke("EnableIsShake", 0.5f);
        }
    }

    //코인 먹음
    public void GetCoin(Coin coin)
    {
        // Coins are ignored entirely on elevator 4.
        if (m_DataManager.GetCurrentlyElevator.CompareTo(4) == 0) { return; }
        if (m_PlayerSkill.m_CurrentCharacter.name.CompareTo("Rokka") == 0)
        {
            // Rokka's skill takes the coin in place of the coin's own collision.
            m_PlayerSkill.StartSkill_Rokka(coin);
            return;
        }
        coin.ObjectCollision();
    }

    //알 먹음
    public void GetEgg(Egg egg)
    {
        // On elevator 3 every egg goes through the Holiness skill, and for Colin its completion
        // flag is passed on to Colin's skill; on other elevators Colin's skill gets false.
        if (m_DataManager.GetCurrentlyElevator.CompareTo(3) == 0)
        {
            if (m_PlayerSkill.m_CurrentCharacter.name.CompareTo("Colin") == 0)
            {
                m_ElevatorSkill.StartSkill_Holiness(egg, complete=> m_PlayerSkill.StartSkill_Colin(egg, complete));
            }
            else
            {
                m_ElevatorSkill.StartSkill_Holiness(egg, null);
            }
        }
        else
        {
            if (m_PlayerSkill.m_CurrentCharacter.name.CompareTo("Colin") == 0)
            {
                m_PlayerSkill.StartSkill_Colin(egg, false);
                return;
            }
            egg.ObjectCollision();
        }
    }

    //다이아 먹음
    public void GetDia(Dia dia)
    {
        dia.ObjectCollision();
    }

    //랜덤박스 먹음
    public void GetRandomBox(RandomBox randomBox)
    {
        randomBox.ObjectCollision();
    }

    //여왕화분과 충돌
    public void CrashQueenFlower()
    {
        // Game over is recorded at once. If a shake is in progress, the flower death is deferred
        // until the camera shake completes or the shake flag is cleared, whichever comes first.
        m_GameManager.PlayerGameOver();
        m_PlayerInfo.WritePlayerDeath();
        if (m_IsShake)
        {
            m_IsQueenFlowerCollision = true;
            return;
        }
        QueenFlowerCollision();
    }



    //플레이어 체력 체크 블록과 충돌
    private bool BlockCollision(Block block)
    {
        // A zero from SubEgg takes the die path: the block is removed, the death is recorded and
        // the shake flag is cleared at once rather than after a delay.
        if (m_PlayerInfo.SubEgg() == 0)
        {
            m_CharacterAnim.SetTrigger("Die");
            block.BlockObjectInActive();
            m_GameManager.PlayerGameOver();
            m_PlayerInfo.WritePlayerDeath();
            CameraShake();
            EnableIsShake();
            return true;
        }
        else
        {
            m_CharacterAnim.SetTrigger("Crash");
            DontDestroySingleton<SoundManager>.Instance.PlayEffect("Sound/Effect/InGame/Crash");
            block.ObjectCollision();
            CameraShake();
            // Shake and Backward are raised with no completion action, and only on a hit the
            // player survives.
            Shake(null);
            Backward(null);
            return false;
        }
    }

    private void CameraShake()
    {
        m_CameraShake.BlockCollisionShake(complete =>
        {
            // The deferred flower death runs once: the flag is cleared before it runs.
            if (complete && m_IsQueenFlowerCollision)
            {
                m_IsQueenFlowerCollision = false;
                QueenFlowerCollision();
            }
        });
    }

    //여왕화분에 충돌할때
    private void QueenFlowerCollision()
    {
        DontDestroySingleton<SoundManager>.Instance.PlayEffect("Sound/Effect/InGame/Die_Egg_Fall");
        // Player.GameOver plays the egg particle and, a second later, the character's fall;
        // EnableIsShake then clears the shake flag.
        m_Player.GameOver();
        EnableIsShake();
    }

    private void PlayerDie()
    {
    }

    // The end of a shake also runs a flower death deferred during it.
    private void EnableIsShake()
    {
        m_IsShake = false;
        if (m_IsQueenFlowerCollision)
        {
            m_IsQueenFlowerCollision = false;
            QueenFlowerCollision();
        }
    }

}
