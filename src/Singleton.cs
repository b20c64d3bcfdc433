using UnityEngine;

/// <summary>
/// One scene object of T reachable through instance; it reads as null while none lives.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T instance;

    protected virtual void Awake()
    {
        instance = this as T;
    }
}
