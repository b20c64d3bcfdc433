using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stages of one option popup: the question with its OK button, then working, then success or fail.
/// </summary>
[Serializable]
public class PopupUI
{
    public Button okButton;
    public GameObject mainPopup;
    public GameObject workingPopup;
    public GameObject successPopup;
    public GameObject failPopup;
}
