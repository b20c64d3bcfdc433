/*
 * Gives an obstacle block its in-game reactions. StartInGame stores the block's index and hooks
 * the block to the panel's static Tap and DataInitialization events. A tap, a collision or
 * DestroyBlock then removes the block from the map creator's block dictionary by that index.
 * Collision and destroy also play a particle effect that is moved onto the panel and later
 * returned to the block.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 방해 요소 중 블락의 기능을 구현할 옵저버 클래스
/// </summary>
public class Block : MapObjects {
    #region PRIVATE
    Transform m_InGamePanelTr;          // 인게임 프리팹 Transform

    [SerializeField]
    public ParticleSystem m_EggParticleBlock;      // Egg Effect
    [SerializeField]
    public ParticleSystem m_DestroyParticle;       // Destroy Effect
    Transform m_EggParticleBlockTr;     // Block Transform
    Transform m_DestroyParticleTr;      // Block Transform
    Vector2 m_InitEggParticleBlockPosition;     // 원래 위치
    Vector2 m_InitDestroyParticlePosition;      // 원래 위치

    #endregion

    /// <summary>
    /// Particle positions are cached here so the two reset methods can restore them; both
    /// serialized particle systems and the panel singleton must exist by now.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        m_InGamePanelTr = Singleton<InGamePanel>.instance.transform;
        m_EggParticleBlockTr = m_EggParticleBlock.transform;
        m_DestroyParticleTr = m_DestroyParticle.transform;
        m_InitEggParticleBlockPosition = m_EggParticleBlockTr.localPosition;
        m_InitDestroyParticlePosition = m_DestroyParticleTr.localPosition;
    }

    #region PUBLIC
    /// <summary>
    /// Must run before any removal, since each one uses m_MyIndex; a second call without QuitInGame
    /// subscribes the handlers twice.
    /// </summary>
    public void StartInGame(int idx) {
        InGamePanel.Tap += TapBlockCheck;
        InGamePanel.DataInitialization += GameInitialization;

        m_MyIndex = idx;
    }

    public void QuitInGame() {
        InGamePanel.Tap -= TapBlockCheck;
        InGamePanel.DataInitialization -= GameInitialization;
    }

    void TapBlockCheck() {
        if (InActiveCheck()) {
            m_CreateMapObject.RemoveBlockDictionary(m_MyIndex);
        }
    }

    protected override void GameInitialization() {
        base.GameInitialization();
    }

    /// <summary>
    /// 충돌 상호 작용
    /// </summary>
    public override void ObjectCollision() {
        m_EggParticleBlockTr.SetParent(m_InGamePanelTr);        // 프리팹 최상단에 위치하도록
        m_EggParticleBlock.Play();      // Egg Effect
        // Invoke finds the method by name, so renaming it stops the reset; with a lifetime
        // multiplier of 1 the effect returns to the block after 1.5 seconds.
        Invoke("InitParticlePosition_Egg", m_EggParticleBlock.main.startLifetimeMultiplier + 0.5f);     // Reset

        base.ObjectCollision();
        ObjectInActive();
    }

    protected override void ObjectInActive() {
        base.ObjectInActive();
        m_CreateMapObject.RemoveBlockDictionary(m_MyIndex);
    }

    /// <summary>
    /// 블락 파괴
    /// </summary>
    public void DestroyBlock() {
        m_DestroyParticleTr.SetParent(m_InGamePanelTr);        // 프리팹 최상단에 위치하도록
        m_DestroyParticle.Play();      // Destroy Effect
        Invoke("InitParticlePosition_Block", m_DestroyParticle.main.startLifetimeMultiplier + 0.5f);     // Reset

        ObjectInActive();
    }

    public void BlockObjectInActive() {
        ObjectInActive();
    }
    #endregion

    #region PRIVATE
    public void InitParticlePosition_Egg() {
        m_EggParticleBlockTr.SetParent(m_Tr);
        m_EggParticleBlockTr.localPosition = m_InitEggParticleBlockPosition;
    }

    public void InitParticlePosition_Block() {
        m_DestroyParticleTr.SetParent(m_Tr);
        m_DestroyParticleTr.localPosition = m_InitDestroyParticlePosition;
    }
    #endregion
}
