using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On a UI image: fits the image inside its current rect with its sprite's proportions.
/// </summary>
public class SetSizeAccordingToResolution : MonoBehaviour
{
    public void SizeAccordingToResolution()
    {
        Image image = GetComponent<Image>();
        RectTransform rect = image.rectTransform;
        Vector2 spriteSize = image.sprite.rect.size;

        float scale = rect.rect.width / spriteSize.x;
        if (rect.rect.height / spriteSize.y < scale)
        {
            scale = rect.rect.height / spriteSize.y;
        }

        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, spriteSize.x * scale);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, spriteSize.y * scale);
    }
}
