/*
 * Each release of the Escape key calls the escape delegate a subclass assigns, if one is set.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public delegate void EscapeDelegate();
    protected EscapeDelegate m_EscapeDelegate;

    protected virtual void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            if(m_EscapeDelegate != null)
                m_EscapeDelegate();
        }
    }
}
