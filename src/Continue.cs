/*
 * Drives the player's continue sequence. It subscribes to GameManager.Continue, stores the
 * completion callback and triggers the "Continue" animation, and its public step methods either
 * forward to the child PlayerCharMove or show and hide the count image. StartInGame must run after
 * the character is instantiated under this object, because it looks up the mover only once.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Continue : MonoBehaviour {
    private PlayerCharMove m_PlayerCharMove;
    private Animator m_ContinueAnim;
    public Animator m_CountAnim;

    private Action<bool> m_ContinueCompleteCallback;

    public Image m_Count;

    void Awake()
    {
        m_ContinueAnim = GetComponent<Animator>();
    }

    public void StartInGame()
    {
        m_PlayerCharMove = GetComponentInChildren<PlayerCharMove>();
        GameManager.Continue += StartContinue;
    }
    public void QuitInGame()
    {
        GameManager.Continue -= StartContinue;
    }

    private void StartContinue(Action<bool> onComplete)
    {
        // Kept for ContinueComplete, which calls it; until StartContinue has run, the field is
        // null.
        m_ContinueCompleteCallback = onComplete;
        m_ContinueAnim.SetTrigger("Continue");
    }

    public void Continue_First()
    {
        m_PlayerCharMove.Continue_First();
    }
    public void Continue_Second()
    {
        m_PlayerCharMove.Continue_Second();
    }
    public void Continue_Third()
    {
        m_PlayerCharMove.Continue_Third();

    }

    public void ContinueComplete()
    {
        m_ContinueCompleteCallback(true);
        Utility.Activate(m_Count,false);
    }

    public void StartCount()
    {
        m_CountAnim.SetTrigger("Count");
        Utility.Activate(m_Count, true);
    }
}
