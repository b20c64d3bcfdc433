using UnityEngine;

/// <summary>
/// 방해 요소 중 블락의 기능을 구현할 옵저버 클래스
/// </summary>
public class BlockMove : MoveToPosition {
    #region PRIVATE
    ShakeObject m_ShakeObject;
    [SerializeField, Range(8f, 30f)]
    public float m_Intensity;               // 흔들림 강도
    [SerializeField, Range(0.4f, 1.5f)]
    public float m_ShakeDec;                // 흔들림이 멈추는데 걸리는 시간
    #endregion

    #region EDITOR & PUBLIC
    [SerializeField]
    public GameObject m_FallingBlockImage;  // 떨어지는 블록 이미지
    #endregion

    int m_MyIndex;   
    CreateMapObject m_CreateMapObject;

    #region FOR ANOTHER SCRIPTS
    [HideInInspector]
    public bool m_IsFall;           // 블락이 떨어지는지 확인
    #endregion

    protected override void Awake() {
        base.Awake();
        m_ShakeObject = new ShakeObject();
        m_CreateMapObject = FindObjectOfType<CreateMapObject>();
    }
    void OnDisable() {
        // When the block is disabled, its fall state is reset so a reused block starts out still.
        Utility.Activate(m_FallingBlockImage, false);
        Stop(gameObject);
        m_IsFall = false;
    }
    /// <summary>
    /// 인게임 세팅 함수
    /// </summary>
    public void StartInGame(int idx) {
        InGamePanel.DataInitialization += GameInitialization;
        InGamePanel.InitPosition += InitPosition;

        // Every call adds the handlers again, so StartInGame must be paired with QuitInGame.
        GameManager.BlockFalling += ContinueGameBlockFalling;

        PlayerCollision.Shake += BlockShake;

        m_MyIndex = idx;
    }

    /// <summary>
    /// 나갈 때 실행할 함수
    /// </summary>
    public void QuitInGame() {
        InGamePanel.DataInitialization -= GameInitialization;
        InGamePanel.InitPosition -= InitPosition;

        GameManager.BlockFalling -= ContinueGameBlockFalling;

        PlayerCollision.Shake -= BlockShake;
    }

    /// <summary>
    /// 오보젝트 초기화
    /// </summary>
    protected override void GameInitialization() {
        Stop(gameObject);
    }

    /// <summary>
    /// 카메라 이동 후 오브젝트들 초기화
    /// </summary>
    /// <param name="initPosY"></param>
    void InitPosition(float initPosY) {
        Stop(gameObject);
        // 현재 있는 위치를 init 시킨다
        m_Tr.localPosition = new Vector2(m_Tr.localPosition.x, m_Tr.localPosition.y - initPosY);
        // A block that is already falling gets its target shifted by the same amount and its move
        // restarted, because Stop cancelled it.
        if (m_IsFall) {
            m_GetPosition = new Vector2(m_GetPosition.x, m_GetPosition.y - initPosY);
            MoveTo(gameObject, m_GetPosition, _speed: 4f, isCompareCamPos: true);
        }
    }

    #region BLOCK_JOB
    /// <summary>
    /// 블락 흔들림
    /// </summary>
    void BlockShake(System.Action onComplete = null) {
        float shakeTime = Random.Range(0.3f, 0.7f);
        Vector2 screenPos = Camera.main.WorldToScreenPoint(m_Tr.position);
        // One percent of the screen height in pixels. Only blocks below 73 percent of the height
        // shake and fall; for a 1000 px screen that means below 730 px.
        float divideY = (Camera.main.pixelHeight / 100f);   // 특정 높이 이하면 떨어지지 않게 == 충돌처리 안되게 한다
        if (screenPos.y < (divideY * 73f) && Utility.IsActive(gameObject)) {
            Utility.Activate(m_FallingBlockImage, true);
            // The target is 1000 units below the current local position, which is far enough to
            // drop the block off screen.
            m_GetPosition = new Vector3(m_Tr.localPosition.x, m_Tr.localPosition.y - 1000f);

            /// 블락 흔들어서 낙하
            StartCoroutine(m_ShakeObject.CoShake(m_Tr, m_Tr.localPosition, m_Intensity, m_ShakeDec, shakeTime, complete => {
                if (complete) {
                    BlockFalling();
                }
            }));
        }
    }

    /// <summary>
    /// 터치없이 애니매이션처럼 낙하실행
    /// </summary>
    void ContinueGameBlockFalling() {
        if (!Utility.IsActive(gameObject)) return;

        // Only blocks below the top edge of the screen, plus the offset m_PosY, fall.
        if (Camera.main.WorldToScreenPoint(m_Tr.position).y < Screen.height + m_PosY) {
            float randSec = Random.Range(0.1f, 0.3f);    // invoke시간

            /// 약간의 시간차를 두고 펄업한다
            m_GetPosition = new Vector3(m_Tr.localPosition.x, m_Tr.localPosition.y - 1000f);
            // A random delay of 0.1 to 0.3 s spreads out the falls. The method name is called by
            // name through Invoke.
            Invoke("BlockFalling", randSec);
        }
    }

    /// <summary>
    /// 블락 떨어짐
    /// </summary>
    public void BlockFalling() {
        // The flag is set before the move so that InitPosition can carry on a fall that is already
        // in progress.
        m_IsFall = true;
        MoveTo(gameObject, m_GetPosition, _speed: 4f, isCompareCamPos: true);
        // The block leaves the dictionary as soon as it starts to fall, not when it lands.
        m_CreateMapObject.RemoveBlockDictionary(m_MyIndex);
    }
    #endregion
}
