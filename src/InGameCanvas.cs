/*
 * Handles canvas input only while the in-game UI is in the Playing state, routing Escape to the
 * pause panel. It also builds the in-game panel when a game starts.
 */
using UnityEngine;

public class InGameCanvas : InputManager
{
    private Transform m_Tr;

    private InGamePanel m_InGamePanel;
    private Transform m_Camera;

    private void Awake()
    {
        m_Tr = transform;
        m_Camera = Camera.main.transform;
    }

    protected override void Update()
    {
        if (Singleton<InGameUIManager>.instance.GetCurrentState() != InGameUIManager.CurrentState.Playing)
            return;
        // Bound lazily on the first Playing frame, so the pause panel only has to exist by then.
        if (m_EscapeDelegate == null)
            m_EscapeDelegate = Singleton<InGameUIManager>.instance.GetPauseMenuPanel().OnClickPause;
        
        base.Update();
    }

    public void StartGame()
    {
        // Instantiates the panel under this canvas, then runs its start-up before moving the
        // camera's transform to the end of its sibling order.
        GameObject t_Prefab = Resources.Load("Prefabs/InGame/InGamePanel") as GameObject;
        m_InGamePanel = Instantiate(t_Prefab, m_Tr).GetComponent<InGamePanel>();
        m_InGamePanel.StartGameSettings();

        m_Camera.SetAsLastSibling();
    }
}
