using System;
using UnityEngine.UI;

/// <summary>
/// A counted figure: the text it is shown in and the counter that rolls it.
/// </summary>
[Serializable]
public struct CountStruct
{
    public NumberCount numberCount;
    public Text resultText;
}
