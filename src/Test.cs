/*
 * Logs this object's name and its RectTransform width and height at Start.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    void Start()
    {
        Debug.Log(name + "  " + GetComponent<RectTransform>().rect.width +
            "  " + GetComponent<RectTransform>().rect.height);
    }
}
