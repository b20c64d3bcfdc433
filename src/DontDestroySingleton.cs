using UnityEngine;

/// <summary>
/// The one object of T, made on first use and kept across scene loads.
/// </summary>
public class DontDestroySingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_Instance;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject obj = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(obj);
                m_Instance = obj.AddComponent<T>();
            }
            return m_Instance;
        }
    }
}
