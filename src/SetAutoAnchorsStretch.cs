using UnityEngine;

/// <summary>
/// On a UI image: anchors it to the corners it covers in its parent, so it stretches with its cell.
/// </summary>
public class SetAutoAnchorsStretch : MonoBehaviour
{
    public void SetAnchorsStretch()
    {
        RectTransform rect = (RectTransform)transform;
        RectTransform parent = (RectTransform)transform.parent;

        Utility.SetStretchAnchorsValue(rect, parent.rect.width, parent.rect.height);
    }
}
