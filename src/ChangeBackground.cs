/*
 * Builds six map sections of art (background, left wall, right wall, bridge) from Resources in
 * Awake and parents them all, hidden, under this transform. StartInGame hooks ChangeMapResource
 * and InitializationMap to InGamePanel's events, and QuitInGame removes those plus the Tap hook.
 * ChangeMapResource switches to a 1-based section only once this object's screen y is at least
 * 130% of the camera's pixel height. It shows the bridge only between 130% and 150%. A shown
 * bridge is hidden on a later Tap, after the object has dropped below the viewport.
 */
using UnityEngine;
using System;

public class ChangeBackground : MonoBehaviour {

    private Transform m_Tr;

    private Vector2 m_ScreenPoint;

    public GameObject[] m_Background;
    public GameObject[] m_WallLeft;
    public GameObject[] m_WallRight;
    public GameObject[] m_MapBridge;

    /// <summary>
    /// Last section applied; starting at 0 means the first ChangeMap with any section number passes
    /// the inequality check.
    /// </summary>
    private int m_PrevIndex;

    /// <summary>
    /// Per-layer last section; 0 means the layer was never set, so its Set method skips the hide
    /// loop.
    /// </summary>
    private int m_BackPrevIndex;
    private int m_WallLeftPrevIndex;
    private int m_WallRightPrevIndex;

    /// <summary>
    /// Zero-based slot in m_MapBridge, unlike the 1-based idx passed to the Set methods.
    /// </summary>
    private int m_HideIndex; // 사라지는 다리 번호

    private Vector2 m_ViewPoint;

    private void Awake ()
    {
        m_Tr = transform;

        // Replaces any arrays assigned to the public fields with six fresh slots each.
        m_Background = new GameObject[6];
        m_WallLeft = new GameObject[6];
        m_WallRight = new GameObject[6];
        m_MapBridge = new GameObject[6];

        for(int i = 0; i < 6; i++)
        {
            // Folder and name use i + 1, so section 1 sits at index 0, e.g. i = 0 loads
            // "Prefabs/InGame/MapBackground/1/Background_1".
            var prefab = Resources.Load("Prefabs/InGame/MapBackground/" + (i + 1) + "/Background_" + (i + 1)) as GameObject;
            m_Background[i] = Instantiate(prefab, m_Tr);
            Utility.Activate(m_Background[i], false);

            prefab = Resources.Load("Prefabs/InGame/MapBackground/" + (i + 1) + "/WallLeft_" + (i + 1)) as GameObject;
            m_WallLeft[i] = Instantiate(prefab, m_Tr);
            Utility.Activate(m_WallLeft[i], false);

            prefab = Resources.Load("Prefabs/InGame/MapBackground/" + (i + 1) + "/WallRight_" + (i + 1)) as GameObject;
            m_WallRight[i] = Instantiate(prefab, m_Tr);
            Utility.Activate(m_WallRight[i], false);

            prefab = Resources.Load("Prefabs/InGame/MapBackground/" + (i + 1) + "/MapBridge_" + (i + 1)) as GameObject;
            m_MapBridge[i] = Instantiate(prefab, m_Tr);
            Utility.Activate(m_MapBridge[i], false);
        }   
    }

    public void StartInGame()
    {
        InGamePanel.ChangeMap += ChangeMapResource;
        InGamePanel.InitializationMap += InitializationMap;

        m_ScreenPoint = Camera.main.WorldToScreenPoint(m_Tr.position);
    }

    public void QuitInGame()
    {
        InGamePanel.ChangeMap -= ChangeMapResource;
        InGamePanel.InitializationMap -= InitializationMap;
        InGamePanel.Tap -= HideBridge;
    }

    private void Test(Action<bool> onComplete)
    {
        m_ScreenPoint = Camera.main.WorldToScreenPoint(m_Tr.position);
        Debug.Log(m_ScreenPoint + " " + this.gameObject.name);
        Debug.Log("Camera : " + Camera.main.pixelWidth + " " + Camera.main.pixelHeight);
    }

    private void ChangeMapResource(int idx)
    {
        if(m_PrevIndex != idx)
        {
            m_ScreenPoint = Camera.main.WorldToScreenPoint(m_Tr.position);

            // One percent of the screen height, e.g. 1920 px gives 19.2, so the threshold of 130
            // is 2496 px, above the top edge.
            float ScreenStandard = Camera.main.pixelHeight / 100f;
            if (m_ScreenPoint.y >= ScreenStandard * 130)
            {
                SetBackground(idx);
                SetwallLeft(idx);
                SetwallRight(idx);

                // With 1920 px, the bridge appears only while y is between 2496 and 2880; above
                // that, the section changes without it.
                if(m_ScreenPoint.y >= ScreenStandard * 130 && m_ScreenPoint.y <= ScreenStandard * 150)
                {
                    SetBridge(idx);
                }
                // Only set after a switch, so a ChangeMap that arrives while the object is still
                // too low is retried by the next call with the same idx.
                m_PrevIndex = idx;
            }
        }
    }

    /// <summary>
    /// Resets straight to a section without the screen-position check and hides whichever bridge
    /// was last shown, with its Tap hook.
    /// </summary>
    private void InitializationMap(int idx)
    {
        SetBackground(idx);
        SetwallLeft(idx);
        SetwallRight(idx);

        // If no bridge was shown yet, m_HideIndex is 0 and this deactivates bridge 1, which Awake
        // already hid.
        Utility.Activate(m_MapBridge[m_HideIndex], false);
        InGamePanel.Tap -= HideBridge;

        m_PrevIndex = idx;
    }

    private void SetBackground(int idx)
    {
        // After the first call, every active piece of the layer is turned off before the new one
        // is shown; idx must be 1 to 6 or the array access throws.
        if(m_BackPrevIndex != 0)
        {
            for (int i = 0; i < m_Background.Length; i++)
            {
                if (Utility.IsActive(m_Background[i]))
                    Utility.Activate(m_Background[i], false);
            }
        }
        Utility.Activate(m_Background[idx - 1], true);
        m_BackPrevIndex = idx;
    }

    private void SetwallLeft(int idx)
    {
        if(m_WallLeftPrevIndex != 0)
        {
            for (int i = 0; i < m_WallLeft.Length; i++)
            {
                if (Utility.IsActive(m_WallLeft[i]))
                    Utility.Activate(m_WallLeft[i], false);
            }
        }
        Utility.Activate(m_WallLeft[idx - 1], true);
        m_WallLeftPrevIndex = idx;
    }

    private void SetwallRight(int idx)
    {
        if(m_WallRightPrevIndex != 0)
        {
            for (int i = 0; i < m_WallRight.Length; i++)
            {
                if (Utility.IsActive(m_WallRight[i]))
                    Utility.Activate(m_WallRight[i], false);
            }
        }
        Utility.Activate(m_WallRight[idx - 1], true);
        m_WallRightPrevIndex = idx;
    }

    /// <summary>
    /// HideBridge is hooked to Tap each time a bridge is shown and is unhooked once it hides it or
    /// the map is reset.
    /// </summary>
    private void SetBridge(int idx)
    {
        Utility.Activate(m_MapBridge[idx - 1], true);
        m_HideIndex = idx - 1;
        InGamePanel.Tap += HideBridge;
    }

    private void HideBridge()
    {
        // Viewport y below 0 means the transform is under the camera's bottom edge; until then,
        // taps leave the bridge shown.
        m_ViewPoint = Camera.main.WorldToViewportPoint(m_Tr.position);
        if(m_ViewPoint.y < 0)
        {
            Utility.Activate(m_MapBridge[m_HideIndex], false);
            InGamePanel.Tap -= HideBridge;
        }
    }
}
