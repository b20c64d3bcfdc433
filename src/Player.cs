/*
 * Sets up and tears down the player for a run. StartInGame loads the elevator prefab for the
 * current elevator index and the selected character prefab, and puts the character at the
 * elevator's start point. It then starts the Continue and PlayerCollision components, which read
 * the new PlayerCharMove. It also hooks InGamePanel.DataInitialization to pass an
 * elevator-dependent value to PlayerInfo and reset the lane. GameOver plays the egg particle
 * before handing off to the character's fall.
 */
using UnityEngine;
using System;

public class Player : MonoBehaviour
{
    /*멤버 변수*/
    private DataManager m_DataManager;
    private PlayerInfo m_PlayerInfo;
    private PlayerMove m_PlayerMove;
    private GetPlayerPosition m_GetPlayerPosition;
    [HideInInspector]
    public PlayerCharMove m_PlayerCharMove;
    public Transform m_ElevatorTr;
    public Continue m_PlayerCharacter;
    [HideInInspector]
    public Transform m_CharacterTr;

    /*이펙트*/
    public ParticleSystem m_EggParticleDie;
    private Transform m_EggParticleDieTr;
    private Vector2 m_InitEggParticleDiePosition;

    private Action<bool> m_ContinueCompleteCallback;

    void Awake()
    {
        m_PlayerInfo = GetComponent<PlayerInfo>();
        m_PlayerMove = GetComponent<PlayerMove>();
        m_GetPlayerPosition = GetComponent<GetPlayerPosition>();
        m_CharacterTr = m_PlayerCharacter.transform;
        m_DataManager = Singleton<GameManager>.instance.m_DataManager;
        m_EggParticleDieTr = m_EggParticleDie.transform;
        // Saved so PlayerDie can put the particle back where it started after GameOver moves it.
        m_InitEggParticleDiePosition = m_EggParticleDieTr.localPosition;
    }


    /*게임 스타트시 초기화*/
    public void StartInGame()
    {
        InGamePanel.DataInitialization += GameInitialization;

        /*오브젝트 초기화 =================================*/
        m_PlayerInfo.StartInGame();

        m_PlayerMove = GetComponent<PlayerMove>();
        m_PlayerMove.StartInGame();

        GameObject loading;
        int evtIndex;
        DataElevator eleData;

        /// elevator initialization
        evtIndex = m_DataManager.GetCurrentlyElevator;
        eleData = m_DataManager.FindElevatorData(evtIndex);

        Vector2 initPos = new Vector2(eleData.characterSetPos.x, eleData.characterSetPos.y);
        // Prefab names are one-based, so elevator index 0 loads Elevator1.
        loading = Resources.Load("Prefabs/Elevator/Elevator" + (evtIndex + 1)) as GameObject;
        // Being the first sibling puts the elevator ahead of the other children under
        // m_ElevatorTr, so in UI order it draws behind them.
        Instantiate(loading, m_ElevatorTr).transform.SetAsFirstSibling();

        ///character initialization
        loading = Resources.Load("Prefabs/Character/" + m_DataManager.FindCharacterData(m_DataManager.GetCurrentlyCharacter).name) as GameObject;
        m_PlayerCharMove = Instantiate(loading, m_CharacterTr).GetComponent<PlayerCharMove>();
        m_PlayerCharMove.gameObject.transform.localPosition = initPos;
        m_PlayerCharMove.StartInGame(m_GetPlayerPosition, initPos);

        // These calls must follow the instantiation above: Continue searches its children for the
        // new PlayerCharMove, and PlayerCollision reads m_PlayerCharMove.
        m_PlayerCharacter.StartInGame();
        m_PlayerCharacter.GetComponent<PlayerCollision>().StartInGame();
    }

    /*오브젝트 InActive시 호출*/
    public void QuitInGame()
    {
        InGamePanel.DataInitialization -= GameInitialization;
        m_PlayerInfo.QuitInGame();
        m_PlayerMove.QuitInGame();
        m_PlayerCharacter.QuitInGame();
        m_PlayerCharMove.QuitInGame();
    }

    private void GameInitialization()
    {
        int evtIndex = m_DataManager.GetCurrentlyElevator;
        // Elevator 1 passes 110, elevator 4 passes 200 and any other index passes 100;
        // CompareTo(x) == 0 is a plain equality test here.
        if (evtIndex.CompareTo(1) == 0) { m_PlayerInfo.DataInitialization(110); }
        else if(evtIndex.CompareTo(4)==0) { m_PlayerInfo.DataInitialization(200); }
        else { m_PlayerInfo.DataInitialization(100); }

        m_GetPlayerPosition.GameInitialization();
    }

    public void GameOver()
    {
        // Moving the particle under the panel lets it play in place instead of following the
        // elevator.
        m_EggParticleDieTr.SetParent(Singleton<InGamePanel>.instance.transform);
        m_EggParticleDie.Play();
        Invoke("PlayerDie", 1.0f);
    }

    private void PlayerDie()
    {
        m_EggParticleDieTr.SetParent(m_ElevatorTr);
        m_EggParticleDieTr.localPosition = m_InitEggParticleDiePosition;
        m_PlayerCharMove.PlayerDie_Queen();
    }
}
