using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inactive copies of a prefab, handed out by index; an index keeps naming the same object.
/// </summary>
public class ObjectPool
{
    public List<GameObject> listObj = new List<GameObject>();
    private Object m_Prefab;

    public void CreatePool(Object prefab, int count)
    {
        m_Prefab = prefab;
        for (int i = 0; i < count; i++)
            AddObject();
    }

    /// <summary>
    /// Places an inactive object under parent at localPosition, activates it and returns its index;
    /// the pool grows by one when every object is in use.
    /// </summary>
    public int UseObject(Transform parent, Vector2 localPosition)
    {
        int index = listObj.FindIndex(obj => !Utility.IsActive(obj));
        if (index < 0)
        {
            AddObject();
            index = listObj.Count - 1;
        }

        // Placed as a prefab is placed under its parent: its own scale is kept.
        Transform tr = listObj[index].transform;
        Vector3 scale = tr.localScale;
        tr.SetParent(parent);
        tr.localScale = scale;
        tr.localPosition = localPosition;
        Utility.Activate(listObj[index], true);
        return index;
    }

    private void AddObject()
    {
        GameObject obj = Object.Instantiate(m_Prefab) as GameObject;
        Utility.Activate(obj, false);
        listObj.Add(obj);
    }
}
