using UnityEngine;

public static class Utility
{
    public static void Activate(GameObject obj, bool isActive)
    {
        obj.SetActive(isActive);
    }

    /// <summary>
    /// A component is switched by its enabled flag, so an object and its Animator can be switched together.
    /// </summary>
    public static void Activate(Behaviour behaviour, bool isActive)
    {
        behaviour.enabled = isActive;
    }

    public static bool IsActive(GameObject obj)
    {
        return obj.activeSelf;
    }

    public static bool IsActive(Behaviour behaviour)
    {
        return behaviour.isActiveAndEnabled;
    }

    /// <summary>
    /// 1234567 gives "1,234,567" and 0 gives "0".
    /// </summary>
    public static string GetThousandCommaText(this int value)
    {
        return string.Format("{0:#,##0}", value);
    }

    /// <summary>
    /// percent of total: (200, 11) gives 22.
    /// </summary>
    public static float GetPercentOfTotalValue(float total, float percent)
    {
        return total / 100f * percent;
    }

    /// <summary>
    /// How many percent of total some is; above 100 only when isOver allows it.
    /// </summary>
    public static float GetSomeValueOfTotalValue(float total, float some, bool isOver = false)
    {
        float percent = some / total * 100f;
        if (!isOver && percent > 100f)
            percent = 100f;
        return percent;
    }

    /// <summary>
    /// The euler angles, each 0 to 360, that tr's eulerAngles shows once it is turned by rotation.
    /// </summary>
    public static Vector3 RotationToEuler(Transform tr, Quaternion rotation)
    {
        return rotation.eulerAngles;
    }

    /// <summary>
    /// Moves rect's anchors to the corners it covers inside a parent of width by height, with no
    /// offsets left, so it stretches with that parent.
    /// </summary>
    public static void SetStretchAnchorsValue(RectTransform rect, float width, float height)
    {
        Vector2 anchorMin = rect.anchorMin + new Vector2(rect.offsetMin.x / width, rect.offsetMin.y / height);
        Vector2 anchorMax = rect.anchorMax + new Vector2(rect.offsetMax.x / width, rect.offsetMax.y / height);
        rect.anchorMin = anchorMin;
        rect.anchorMax = anchorMax;
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
    }
}
