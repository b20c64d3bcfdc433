/*
 * Creates three buff objects from one prefab at keys 1 to 3 and applies buff data to them by key.
 * SetBuff uses the DataManager taken in Start, so it must not run before Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffManager : Singleton<BuffManager>
{
    private DataManager m_DataManager;
    private Dictionary<int, GetBuff> m_DicGetBuff;
    GetBuff[] m_GetBuffs;

    protected override void Awake()
    {
        base.Awake();
        m_DicGetBuff = new Dictionary<int, GetBuff>();
        PreparingGetBuff();
    }

    private void Start()
    {
        m_DataManager = GameManager.instance.m_DataManager;
    }

    private void PreparingGetBuff()
    {
        for(int i=1; i<4; i++)
        {
            var buffPrefab = Resources.Load("Prefabs/MapObjects/Buff") as GameObject;

            var buff = Instantiate(buffPrefab, transform).GetComponent<GetBuff>();
            m_DicGetBuff.Add(i, buff);
            m_DicGetBuff[i].StartInGame();
            m_DicGetBuff[i].Initialize();
        }
    }

    public void QuitInGame()
    {
        // Both loops assume the keys run from 1 without gaps, as PreparingGetBuff creates them.
        for(int i=1; i <= m_DicGetBuff.Count; i++)
        {
            m_DicGetBuff[i].QuitInGame();
        }
    }


    public void InitializeBuff()
    {
        for(int i=1; i<=m_DicGetBuff.Count; i++)
        {
            m_DicGetBuff[i].Initialize();
        }
    }

    public void SetBuff(int index)
    {
        DataBuff buff = m_DataManager.FindBuffData(index);

        if (m_DicGetBuff[index].m_BuffIndex == index)
        {
            if (index == 3)
            {
                // Integer Random.Range excludes its maximum, so this yields 1 or 2. For example, a
                // second buff 3 while slot 3 already holds it becomes SetBuff(1) or SetBuff(2),
                // which fetches that buff's data anew.
                index = Random.Range(1, 3);
                SetBuff(index);
                Debug.Log("@@@@@@@@@@@@@@@@ : " + index);
                return;
            }

            m_DicGetBuff[index].ResetBuff(buff, index);
                
        }
        else
        {
            m_DicGetBuff[index].StartBuff(buff, index);
        }
    }
}
