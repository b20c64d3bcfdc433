/*
 * Spawns the map's pooled objects as the player climbs. Awake loads each prefab into a one-object
 * ObjectPool and caches its components, and StartInGame and QuitInGame hook or unhook the
 * InGamePanel events and start or stop every pooled component. Create is then called once per row
 * with a world height and the player's height. Each row places a block, and sometimes a coin or
 * egg slot, in three different lanes at x -60, 0 and 60; coins, diamonds, eggs and random boxes
 * appear only at heights drawn ahead of time in bands of 100. Each spawned object's position is
 * recorded in a dictionary keyed by pool index, which the GetMatch…Position lookups search and the
 * Remove…Dictionary methods and InitPosition edit, while CreateShowHeight places height labels on
 * its own pool.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Bundles one kind of map object: how many pool indexes are already wired into its component list,
/// the prefab, its pool, and the recorded position of each active instance. As a struct it is
/// always changed through the field itself; a count change made on a local copy would be lost,
/// though the dictionary would still be shared.
/// </summary>
public struct CreateObject
{
    /// <summary>
    /// Pool indexes below this already have their components cached and started; a returned index
    /// at or above it means the pool has grown.
    /// </summary>
    public int count;
    public Object obj;
    public ObjectPool pool;
    /// <summary>
    /// Maps pool index to spawn position; cleared per game, shifted by InitPosition and searched
    /// within a distance of 1 by the lookup methods.
    /// </summary>
    public Dictionary<int, Vector2> position;
}

public class CreateMapObject : MonoBehaviour
{
    private Transform m_Tr;
    public Transform m_ShowHeightParent;

    private CreateObject m_Block;
    private CreateObject m_Coin;
    private CreateObject m_Egg;
    private CreateObject m_Dia;
    private CreateObject m_RandomBox;
    private GameObject m_ShowHeightObj;
    /// <summary>
    /// Effect pools, each created in Awake with 10 objects.
    /// </summary>
    public ObjectPool m_CoinShotPool;
    public ObjectPool m_EggShotPool;
    private ObjectPool m_ShowHeightPool;
    /// <summary>
    /// Same role as CreateObject.count, for the height-label pool.
    /// </summary>
    private int m_ShowHeightCount;
    /// <summary>
    /// m_HundredUnit holds the start of the latest 100-height band drawn for coins or eggs.
    /// </summary>
    private int m_PlayerCurrentHeight, m_HundredUnit;
    private List<Block> m_BlockList;
    private List<BlockMove> m_BlockMoveList;
    private List<Coin> m_CoinList;
    private List<Egg> m_EggList;
    private List<Dia> m_DiaList;
    private List<RandomBox> m_RandomBoxList;
    private List<ShowHeight> m_ShowHeightList;
    private List<Text> m_ShowHeightTextList;
    /// <summary>
    /// Pending spawn heights, kept ascending so the next one is always at index 0.
    /// </summary>
    private List<int> m_RandCoinHeightToCreated, m_RandEggHeightToCreated, m_RandRandomBoxHeightToCreated;
    /// <summary>
    /// After Create, m_PosXToCreated holds the block lane at index 0, the coin lane at 1 and the
    /// egg lane at 2; m_RowsWithoutBlock holds one counter per lane, in the order -60, 0, 60.
    /// </summary>
    private int[] m_PosXToCreated, m_RowsWithoutBlock;
    private float m_HeightToCreated;
    /// <summary>
    /// The last heights handled, so a repeated call for the same height does nothing.
    /// </summary>
    private float m_LastCreatedHeight_MapObject, m_LastCreatedHeight_ShowHeight;
    /// <summary>
    /// Spawn tallies, reset each game and logged when the player reaches 1000.
    /// </summary>
    private int m_TestCoin, m_TestDia, m_TestEgg, m_TestRandomBox;

    void Awake()
    {
        m_Tr = GetComponent<Transform>();
        m_PosXToCreated = new int[] { -60, 0, 60 };
        m_RowsWithoutBlock = new int[3];

        // Each pool starts with one object; the position dictionaries are created after these
        // calls and must exist before any Create.
        PreparingBlock();
        PreparingShowHeight();
        PreparingCoin();
        PreparingEgg();
        PreparingDia();
        PreparingRandomBox();

        m_RandCoinHeightToCreated = new List<int>();
        m_RandEggHeightToCreated = new List<int>();
        m_RandRandomBoxHeightToCreated = new List<int>();
        // Assigned through the struct fields directly, so the change stays in the stored struct.
        m_Block.position = new Dictionary<int, Vector2>();
        m_Coin.position = new Dictionary<int, Vector2>();
        m_Egg.position = new Dictionary<int, Vector2>();
        m_Dia.position = new Dictionary<int, Vector2>();
        m_RandomBox.position = new Dictionary<int, Vector2>();

        m_CoinShotPool = new ObjectPool();
        GameObject coinShotObj = Resources.Load("Prefabs/Effect/CoinShot") as GameObject;
        m_CoinShotPool.CreatePool(coinShotObj, 10);

        m_EggShotPool = new ObjectPool();
        GameObject eggShotObj = Resources.Load("Prefabs/Effect/EggShot") as GameObject;
        m_EggShotPool.CreatePool(eggShotObj, 10);
    }

    /// <summary>
    /// Subscribes to the panel events and hands each pooled component its pool index. Lists are
    /// read with the same i as listObj, so they must stay as long as the pool. Calling this twice
    /// without QuitInGame between subscribes each handler twice.
    /// </summary>
    public void StartInGame()
    {
        InGamePanel.DataInitialization += GameInitialization;
        InGamePanel.InitPosition += InitPosition;

        for (int i = 0; i < m_Block.pool.listObj.Count; i++)
        {
            m_BlockList[i].StartInGame(i);
            m_BlockMoveList[i].StartInGame(i);
        }

        for (int i = 0; i < m_Coin.pool.listObj.Count; i++)
        {
            m_CoinList[i].StartInGame(i);
        }

        for (int i = 0; i < m_Egg.pool.listObj.Count; i++)
        {
            m_EggList[i].StartInGame(i);
        }

        for (int i = 0; i < m_Dia.pool.listObj.Count; i++)
        {
            m_DiaList[i].StartInGame(i);
        }

        for (int i = 0; i < m_RandomBox.pool.listObj.Count; i++)
        {
            m_RandomBoxList[i].StartInGame(i);
        }

        for (int i = 0; i < m_ShowHeightPool.listObj.Count; i++)
        {
            m_ShowHeightList[i].StartInGame();
        }
    }

    /// <summary>
    /// Reverses StartInGame: unsubscribes both handlers and stops every pooled component, including
    /// ones added while the pool grew.
    /// </summary>
    public void QuitInGame()
    {
        InGamePanel.DataInitialization -= GameInitialization;
        InGamePanel.InitPosition -= InitPosition;

        for (int i = 0; i < m_Block.pool.listObj.Count; i++)
        {
            m_BlockList[i].QuitInGame();
            m_BlockMoveList[i].QuitInGame();
        }

        for (int i = 0; i < m_Coin.pool.listObj.Count; i++)
        {
            m_CoinList[i].QuitInGame();
        }

        for (int i = 0; i < m_Egg.pool.listObj.Count; i++)
        {
            m_EggList[i].QuitInGame();
        }

        for (int i = 0; i < m_Dia.pool.listObj.Count; i++)
        {
            m_DiaList[i].QuitInGame();
        }

        for (int i = 0; i < m_RandomBox.pool.listObj.Count; i++)
        {
            m_RandomBoxList[i].QuitInGame();
        }

        for (int i = 0; i < m_ShowHeightPool.listObj.Count; i++)
        {
            m_ShowHeightList[i].QuitInGame();
        }
    }

    /// <summary>
    /// Resets per-game data. The egg and box height lists are not cleared here because CreateEgg
    /// replaces them outright when the player height is 0.
    /// </summary>
    protected void GameInitialization()
    {
        m_LastCreatedHeight_ShowHeight = 0;
        m_RandCoinHeightToCreated.Clear();
        m_Block.position.Clear();
        m_Coin.position.Clear();
        m_Egg.position.Clear();
        m_Dia.position.Clear();
        m_RandomBox.position.Clear();

        m_TestCoin = m_TestDia = m_TestEgg = m_TestRandomBox = 0;
    }

    /// <summary>
    /// Lists are filled in pool order, so list index equals pool index, which every later lookup
    /// relies on.
    /// </summary>
    private void PreparingBlock()
    {
        m_Block.count = 1;
        m_Block.obj = Resources.Load("Prefabs/MapObjects/Block") as GameObject;
        m_Block.pool = new ObjectPool();
        m_Block.pool.CreatePool(m_Block.obj, m_Block.count);
        m_BlockMoveList = new List<BlockMove>();
        m_BlockList = new List<Block>();

        for (int i = 0; i < m_Block.pool.listObj.Count; i++)
        {
            Block block = m_Block.pool.listObj[i].GetComponent<Block>();
            m_BlockList.Add(block);
            BlockMove blockMove = m_Block.pool.listObj[i].GetComponent<BlockMove>();
            m_BlockMoveList.Add(blockMove);
        }
    }

    private void PreparingShowHeight()
    {
        m_ShowHeightCount = 1;
        m_ShowHeightObj = Resources.Load("Prefabs/MapObjects/ShowHeight") as GameObject;
        m_ShowHeightPool = new ObjectPool();
        m_ShowHeightPool.CreatePool(m_ShowHeightObj, m_ShowHeightCount);
        m_ShowHeightList = new List<ShowHeight>();
        m_ShowHeightTextList = new List<Text>();

        for (int i = 0; i < m_ShowHeightPool.listObj.Count; i++)
        {
            ShowHeight showHeight = m_ShowHeightPool.listObj[i].GetComponent<ShowHeight>();
            m_ShowHeightList.Add(showHeight);
            // The label text sits on a child object, hence GetComponentInChildren; its list stays
            // index-aligned with m_ShowHeightList.
            Text heightText = m_ShowHeightPool.listObj[i].GetComponentInChildren<Text>();
            m_ShowHeightTextList.Add(heightText);
        }
    }

    /// <summary>
    /// Same pattern as PreparingBlock, for coins.
    /// </summary>
    private void PreparingCoin()
    {
        m_Coin.count = 1;
        m_Coin.obj = Resources.Load("Prefabs/MapObjects/Coin") as GameObject;
        m_Coin.pool = new ObjectPool();
        m_Coin.pool.CreatePool(m_Coin.obj, m_Coin.count);
        m_CoinList = new List<Coin>();

        for (int i = 0; i < m_Coin.pool.listObj.Count; i++)
        {
            Coin coin = m_Coin.pool.listObj[i].GetComponent<Coin>();
            m_CoinList.Add(coin);
        }
    }

    private void PreparingEgg()
    {
        m_Egg.count = 1;
        m_Egg.obj = Resources.Load("Prefabs/MapObjects/Egg") as GameObject;
        m_Egg.pool = new ObjectPool();
        m_Egg.pool.CreatePool(m_Egg.obj, m_Egg.count);
        m_EggList = new List<Egg>();

        for (int i = 0; i < m_Egg.pool.listObj.Count; i++)
        {
            Egg egg = m_Egg.pool.listObj[i].GetComponent<Egg>();
            m_EggList.Add(egg);
        }
    }

    private void PreparingDia()
    {
        m_Dia.count = 1;
        m_Dia.obj = Resources.Load("Prefabs/MapObjects/Dia") as GameObject;
        m_Dia.pool = new ObjectPool();
        m_Dia.pool.CreatePool(m_Dia.obj, m_Dia.count);
        m_DiaList = new List<Dia>();

        for (int i = 0; i < m_Dia.pool.listObj.Count; i++)
        {
            Dia dia = m_Dia.pool.listObj[i].GetComponent<Dia>();
            m_DiaList.Add(dia);
        }
    }

    private void PreparingRandomBox()
    {
        m_RandomBox.count = 1;
        m_RandomBox.obj = Resources.Load("Prefabs/MapObjects/RandomBox") as GameObject;
        m_RandomBox.pool = new ObjectPool();
        m_RandomBox.pool.CreatePool(m_RandomBox.obj, m_RandomBox.count);
        m_RandomBoxList = new List<RandomBox>();

        for (int i = 0; i < m_RandomBox.pool.listObj.Count; i++)
        {
            RandomBox randomBox = m_RandomBox.pool.listObj[i].GetComponent<RandomBox>();
            m_RandomBoxList.Add(randomBox);
        }
    }

    /// <summary>
    /// Lowers the recorded y of every tracked object by initPosY so the distance lookups keep
    /// matching the objects' positions. Keys are pool indexes, so scanning 0 to the pool size
    /// reaches each stored entry; with initPosY 500, an entry at (0, 620) becomes (0, 120).
    /// </summary>
    private void InitPosition(float initPosY)
    {
        if (m_Block.position.Count > 0)
        {
            for (int i = 0; i < m_Block.pool.listObj.Count; i++)
            {
                if (m_Block.position.ContainsKey(i))
                {
                    m_Block.position[i] = new Vector2(m_Block.position[i].x, m_Block.position[i].y - initPosY);
                }
            }
        }

        if (m_Coin.position.Count > 0)
        {
            for (int i = 0; i < m_Coin.pool.listObj.Count; i++)
            {
                if (m_Coin.position.ContainsKey(i))
                {
                    m_Coin.position[i] = new Vector2(m_Coin.position[i].x, m_Coin.position[i].y - initPosY);
                }
            }
        }

        if (m_Egg.position.Count > 0)
        {
            for (int i = 0; i < m_Egg.pool.listObj.Count; i++)
            {
                if (m_Egg.position.ContainsKey(i))
                {
                    m_Egg.position[i] = new Vector2(m_Egg.position[i].x, m_Egg.position[i].y - initPosY);
                }
            }
        }

        if (m_Dia.position.Count > 0)
        {
            for (int i = 0; i < m_Dia.pool.listObj.Count; i++)
            {
                if (m_Dia.position.ContainsKey(i))
                {
                    m_Dia.position[i] = new Vector2(m_Dia.position[i].x, m_Dia.position[i].y - initPosY);
                }
            }
        }

        if (m_RandomBox.position.Count > 0)
        {
            for (int i = 0; i < m_RandomBox.pool.listObj.Count; i++)
            {
                if (m_RandomBox.position.ContainsKey(i))
                {
                    m_RandomBox.position[i] = new Vector2(m_RandomBox.position[i].x, m_RandomBox.position[i].y - initPosY);
                }
            }
        }
    }

    /// <summary>
    /// Fills one row at world height height. Lanes are shuffled so the block, coin slot and egg
    /// slot never share an x, and a lane that has gone 10 rows without a block is forced to take
    /// one.
    /// </summary>
    public void Create(float height, int playerCurrentHeight)
    {
        if (OverlapCheck(m_LastCreatedHeight_MapObject, height))
        {
            return;
        }

        // Restores ascending order, so the lane list starts as -60, 0, 60 and a forced index j
        // below picks lane j.
        System.Array.Sort(m_PosXToCreated);
        m_HeightToCreated = height;
        m_PlayerCurrentHeight = playerCurrentHeight;
        // A working copy; each pass removes the lane it took so the three picks differ.
        List<int> lanes = new List<int>(m_PosXToCreated);

        for (int i = 0; i < 3; i++)
        {
            // Example: rand 2 on the first pass picks lane 60 for the block; counters for -60 and
            // 0 rise by one and the counter for 60 resets.
            int rand = Random.Range(0, lanes.Count);
            // Only the block lane is tracked; each counter in m_RowsWithoutBlock counts how many rows
            // in a row its lane had no block.
            if (i.CompareTo(0) == 0)
            {
                switch (lanes[rand])
                {
                    case -60:
                        {
                            m_RowsWithoutBlock[0] = 0;
                            m_RowsWithoutBlock[1] += 1;
                            m_RowsWithoutBlock[2] += 1;
                        }
                        break;
                    case 0:
                        {
                            m_RowsWithoutBlock[0] += 1;
                            m_RowsWithoutBlock[1] = 0;
                            m_RowsWithoutBlock[2] += 1;
                        }
                        break;
                    case 60:
                        {
                            m_RowsWithoutBlock[0] += 1;
                            m_RowsWithoutBlock[1] += 1;
                            m_RowsWithoutBlock[2] = 0;
                        }
                        break;
                }

                // When a lane has gone 10 rows without a block, it is forced; on the first row
                // lanes is still sorted, so index j is lane j.
                for (int j = 0; j < m_RowsWithoutBlock.Length; j++)
                {
                    if (m_RowsWithoutBlock[j] >= 10)
                    {
                        rand = j;
                        m_RowsWithoutBlock[j] = 0;
                        break;
                    }
                }
            }

            // Passes 1 and 2 draw from the lanes left, giving the coin and egg lanes.
            m_PosXToCreated[i] = lanes[rand];
            lanes.Remove(lanes[rand]);
        }

        CreateBlock(m_PosXToCreated[0]);
        CreateCoin(m_PosXToCreated[1]);
        CreateEgg(m_PosXToCreated[2]);

        // Recorded only after a full row, so a second call for this height returns early.
        m_LastCreatedHeight_MapObject = height;
    }

    /// <summary>
    /// Dictionary.Add throws if the key is present, so a pool index must be removed through
    /// RemoveBlockDictionary before the pool hands it out again.
    /// </summary>
    private void CreateBlock(float posX)
    {
        int poolIndex = m_Block.pool.UseObject(m_Tr, new Vector2(posX, m_HeightToCreated));
        m_Block.position.Add(poolIndex, new Vector2(posX, m_HeightToCreated));

        // The pool grew; the new component is cached and started. The list is then read at
        // poolIndex, which relies on poolIndex equalling the list's previous length.
        if (poolIndex >= m_Block.count)
        {
            m_Block.count += 1;
            Block block = m_Block.pool.listObj[poolIndex].GetComponent<Block>();

            if (!m_BlockList.Contains(block))
            {
                m_BlockList.Add(block);
                m_BlockList[poolIndex].StartInGame(poolIndex);
                BlockMove blockMove = m_Block.pool.listObj[poolIndex].GetComponent<BlockMove>();
                m_BlockMoveList.Add(blockMove);
                m_BlockMoveList[poolIndex].StartInGame(poolIndex);
            }
        }
    }

    /// <summary>
    /// Returns the first pooled block recorded within distance 1 of pos, else null. With no match
    /// FirstOrDefault yields a default pair whose value is zero, hence the zero test, which also
    /// sends back null for a block recorded at exactly zero. The query runs a second time to read
    /// the key. Example: pos (60, 100.5) matches an entry at (60, 100).
    /// </summary>
    public GameObject GetMatchBlockPosition(Vector2 pos)
    {
        Vector2 resultPos = m_Block.position.Where(x => Vector2.Distance(x.Value, pos) < 1.0f).FirstOrDefault().Value;

        if (resultPos != Vector2.zero)
        {
            int poolindex = m_Block.position.Where(x => Vector2.Distance(x.Value, pos) < 1.0f).FirstOrDefault().Key;
            return m_Block.pool.listObj[poolindex];
        }

        return null;
    }

    /// <summary>
    /// Missing keys are ignored, so calling this twice for one index is harmless.
    /// </summary>
    public void RemoveBlockDictionary(int key)
    {
        if (m_Block.position.ContainsKey(key))
        {
            m_Block.position.Remove(key);
        }
    }

    /// <summary>
    /// Spawns a coin or a diamond at posX only when the player height is 3 below the next pending
    /// coin height. Heights are drawn 7 to 15 at a time per band of 100.
    /// </summary>
    private void CreateCoin(float posX)
    {
        int poolIndex;

        if (m_PlayerCurrentHeight.CompareTo(0) == 0)
        {
            // Integer Random.Range excludes its upper bound, giving 7 to 15 heights for the first
            // band, 3 to 99.
            int count = Random.Range(7, 16);
            m_RandCoinHeightToCreated.AddRange(GetHeightToCreateRandomItems(m_PlayerCurrentHeight, count));
        }

        // Example: at height 95 the band 100 to 199 is drawn; the earliest spawn in it happens at
        // 97, since 97 + 3 = 100, so the heights are queued in time.
        if ((m_PlayerCurrentHeight + 5) % 100 == 0)
        {
            int count = Random.Range(7, 16);
            m_HundredUnit = m_PlayerCurrentHeight + 5;
            m_RandCoinHeightToCreated.AddRange(GetHeightToCreateRandomItems(m_HundredUnit, count));
        }

        if (m_PlayerCurrentHeight == 1000)
        {
            Debug.Log("Coin : " + m_TestCoin + "   Dia : " + m_TestDia);
        }

        if (m_RandCoinHeightToCreated.Count < 1)
        {
            return;
        }

        // Only an exact match consumes the head, so the head height must be reached exactly for
        // later heights to be used.
        if ((m_PlayerCurrentHeight + 3).CompareTo(m_RandCoinHeightToCreated[0]) == 0)
        {
            // Roughly a 1 in 21 chance that the slot becomes a diamond.
            if (Random.Range(0, 21) == 0)
            {
                poolIndex = m_Dia.pool.UseObject(m_Tr, new Vector2(posX, m_HeightToCreated));
                m_Dia.position.Add(poolIndex, new Vector2(posX, m_HeightToCreated));
                m_TestDia += 1;

                if (poolIndex >= m_Dia.count)
                {
                    m_Dia.count += 1;
                    Dia dia = m_Dia.pool.listObj[poolIndex].GetComponent<Dia>();

                    if (!m_DiaList.Contains(dia))
                    {
                        m_DiaList.Add(dia);
                        m_DiaList[poolIndex].StartInGame(poolIndex);
                    }
                }
            }
            else
            {
                poolIndex = m_Coin.pool.UseObject(m_Tr, new Vector2(posX, m_HeightToCreated));
                m_Coin.position.Add(poolIndex, new Vector2(posX, m_HeightToCreated));

                if (poolIndex >= m_Coin.count)
                {
                    m_Coin.count += 1;
                    Coin coin = m_Coin.pool.listObj[poolIndex].GetComponent<Coin>();

                    if (!m_CoinList.Contains(coin))
                    {
                        m_CoinList.Add(coin);
                        m_CoinList[poolIndex].StartInGame(poolIndex);
                    }
                }

                m_TestCoin += 1;
                // Only coins get Initialize here; diamonds do not.
                m_CoinList[poolIndex].Initialize();
            }

            // Remove takes the first equal value, which is the head since each band is sorted and
            // free of repeats.
            m_RandCoinHeightToCreated.Remove(m_RandCoinHeightToCreated[0]);
        }
    }

    /// <summary>
    /// Same search as GetMatchBlockPosition, returning the Coin component from the index-aligned
    /// list.
    /// </summary>
    public Coin GetMatchCoinPosition(Vector2 pos)
    {
        Vector2 resultPos = m_Coin.position.Where(x => Vector2.Distance(x.Value, pos) < 1.0f).FirstOrDefault().Value;

        if (resultPos != Vector2.zero)
        {
            int poolindex = m_Coin.position.Where(x => Vector2.Distance(x.Value, pos) < 1.0f).FirstOrDefault().Key;
            return m_CoinList[poolindex];
        }

        return null;
    }

    /// <summary>
    /// True while the coin at this pool index is still recorded.
    /// </summary>
    public bool ContainsCoin(int key)
    {
        return m_Coin.position.ContainsKey(key);
    }

    public void RemoveCoinDictionary(int key)
    {
        if (m_Coin.position.ContainsKey(key))
        {
            m_Coin.position.Remove(key);
        }
    }

    /// <summary>
    /// Same search as GetMatchBlockPosition, for diamonds.
    /// </summary>
    public Dia GetMatchDiaPosition(Vector2 pos)
    {
        Vector2 resultPos = m_Dia.position.Where(x => Vector2.Distance(x.Value, pos) < 1.0f).FirstOrDefault().Value;

        if (resultPos != Vector2.zero)
        {
            int poolindex = m_Dia.position.Where(x => Vector2.Distance(x.Value, pos) < 1.0f).FirstOrDefault().Key;
            return m_DiaList[poolindex];
        }

        return null;
    }

    public bool ContainsDia(int key)
    {
        return m_Dia.position.ContainsKey(key);
    }

    public void RemoveDiaDictionary(int key)
    {
        if (m_Dia.position.ContainsKey(key))
        {
            m_Dia.position.Remove(key);
        }
    }

    /// <summary>
    /// Spawns an egg or random box at posX when the player height is 3 below the next pending egg
    /// height. Each band holds 10 plus 2 or 3 heights, of which 2 or 3 are turned into boxes,
    /// leaving 10 eggs.
    /// </summary>
    private void CreateEgg(float posX)
    {
        int poolIndex;
        int baseEggCount = 10, randomBoxCount;

        if (m_PlayerCurrentHeight.CompareTo(0) == 0)
        {
            randomBoxCount = Random.Range(2, 4);
            // At height 0 both lists are replaced, not appended, which resets them for a new game.
            m_RandEggHeightToCreated = GetHeightToCreateRandomItems(m_PlayerCurrentHeight, baseEggCount + randomBoxCount);
            m_RandRandomBoxHeightToCreated = GetHeightToCreateRandomItems(m_RandEggHeightToCreated, randomBoxCount);
        }

        if ((m_PlayerCurrentHeight + 5) % 100 == 0)
        {
            randomBoxCount = Random.Range(2, 4);
            m_HundredUnit = m_PlayerCurrentHeight + 5;
            // Each new band adds 12 or 13 egg heights; box heights are drawn from the new band
            // only, so the pending box list stays sorted and free of repeats.
            List<int> bandEggHeights = GetHeightToCreateRandomItems(m_HundredUnit, baseEggCount + randomBoxCount);
            m_RandEggHeightToCreated.AddRange(bandEggHeights);
            m_RandRandomBoxHeightToCreated.AddRange(GetHeightToCreateRandomItems(bandEggHeights, randomBoxCount));
        }

        if (m_PlayerCurrentHeight == 1000)
        {
            Debug.Log("Egg : " + m_TestEgg + "   RandomBox : " + m_TestRandomBox);
        }

        if (m_RandEggHeightToCreated.Count < 1)
        {
            return;
        }

        if ((m_PlayerCurrentHeight + 3).CompareTo(m_RandEggHeightToCreated[0]) == 0)
        {
            // A box height is always one of the egg heights, so when the box head equals the egg
            // head that slot becomes a box. Example: eggs [5, 12, 40], boxes [12]; at height 9 the
            // slot at 12 is a box.
            if (m_RandRandomBoxHeightToCreated.Count > 0 && m_RandEggHeightToCreated[0] == m_RandRandomBoxHeightToCreated[0])
            {
                poolIndex = m_RandomBox.pool.UseObject(m_Tr, new Vector2(posX, m_HeightToCreated));
                m_TestRandomBox += 1;
                m_RandomBox.position.Add(poolIndex, new Vector2(posX, m_HeightToCreated));

                if (poolIndex >= m_RandomBox.count)
                {
                    m_RandomBox.count += 1;
                    RandomBox randomBox = m_RandomBox.pool.listObj[poolIndex].GetComponent<RandomBox>();

                    if (!m_RandomBoxList.Contains(randomBox))
                    {
                        m_RandomBoxList.Add(randomBox);
                        m_RandomBoxList[poolIndex].StartInGame(poolIndex);
                    }
                }

                // The egg head is popped below in both cases, so the box and egg lists advance
                // together.
                m_RandRandomBoxHeightToCreated.Remove(m_RandRandomBoxHeightToCreated[0]);
            }
            else
            {
                poolIndex = m_Egg.pool.UseObject(m_Tr, new Vector2(posX, m_HeightToCreated));
                m_Egg.position.Add(poolIndex, new Vector2(posX, m_HeightToCreated));
                m_TestEgg += 1;

                if (poolIndex >= m_Egg.count)
                {
                    m_Egg.count += 1;
                    Egg egg = m_Egg.pool.listObj[poolIndex].GetComponent<Egg>();

                    if (!m_EggList.Contains(egg))
                    {
                        m_EggList.Add(egg);
                        m_EggList[poolIndex].StartInGame(poolIndex);
                    }
                }

                // Only eggs get Initialize here; random boxes do not.
                m_EggList[poolIndex].Initialize();
            }

            m_RandEggHeightToCreated.Remove(m_RandEggHeightToCreated[0]);
        }
    }

    /// <summary>
    /// Same search as GetMatchBlockPosition, for eggs.
    /// </summary>
    public Egg GetMatchEggPosition(Vector2 pos)
    {
        Vector2 resultPos = m_Egg.position.Where(x => Vector2.Distance(x.Value, pos) < 1.0f).FirstOrDefault().Value;

        if (resultPos != Vector2.zero)
        {
            int poolindex = m_Egg.position.Where(x => Vector2.Distance(x.Value, pos) < 1.0f).FirstOrDefault().Key;
            return m_EggList[poolindex];
        }

        return null;
    }

    public bool ContainsEgg(int key)
    {
        return m_Egg.position.ContainsKey(key);
    }

    public void RemoveEggDictionary(int key)
    {
        if (m_Egg.position.ContainsKey(key))
        {
            m_Egg.position.Remove(key);
        }
    }

    /// <summary>
    /// Same search as GetMatchBlockPosition, for random boxes.
    /// </summary>
    public RandomBox GetMatchRandomBoxPosition(Vector2 pos)
    {
        Vector2 resultPos = m_RandomBox.position.Where(x => Vector2.Distance(x.Value, pos) < 1.0f).FirstOrDefault().Value;

        if (resultPos != Vector2.zero)
        {
            int poolindex = m_RandomBox.position.Where(x => Vector2.Distance(x.Value, pos) < 1.0f).FirstOrDefault().Key;
            return m_RandomBoxList[poolindex];
        }

        return null;
    }

    public bool ContainsRandomBox(int key)
    {
        return m_RandomBox.position.ContainsKey(key);
    }

    public void RemoveRandomBoxDictionary(int key)
    {
        if (m_RandomBox.position.ContainsKey(key))
        {
            m_RandomBox.position.Remove(key);
        }
    }

    /// <summary>
    /// Draws count distinct heights from currentHeight up to currentHeight + 99 and returns them
    /// sorted. Repeats are thrown out and redrawn, so count must not exceed the range size or the
    /// loop never ends.
    /// </summary>
    private List<int> GetHeightToCreateRandomItems(int currentHeight, int count)
    {
        List<int> list = new List<int>();
        // Taken before 0 is raised to 3, so the first band is 3 to 99 (97 values); a band at 100
        // covers 100 to 199.
        int heightLimit = currentHeight + 100;

        if (currentHeight.CompareTo(0) == 0)
        {
            currentHeight = 3;
        }

        for (int i = 0; i < count; i++)
        {
            int height = Random.Range(currentHeight, heightLimit);
            list.Add(height);

            // On a repeat the new value is removed and the pass redone; Remove drops the earlier
            // equal copy, which leaves the same values.
            for (int j = 0; j < i; j++)
            {
                if (list[j].CompareTo(height) == 0)
                {
                    i--;
                    list.Remove(height);
                    break;
                }
            }
        }

        list.Sort();

        return list;
    }

    /// <summary>
    /// Picks count distinct values from list, sorted. Repeats are redrawn, so count must not exceed
    /// the distinct values in list, and list must not be empty when count is above 0.
    /// </summary>
    private List<int> GetHeightToCreateRandomItems(List<int> list, int count)
    {
        List<int> resultList = new List<int>();
        
        for (int i = 0; i < count; i++)
        {
            int randomIndex = Random.Range(0, list.Count);

            if (resultList.Contains(list[randomIndex]))
            {
                i--;
            }
            else
            {
                resultList.Add(list[randomIndex]);
            }
        }

        resultList.Sort();
        return resultList;
    }

    /// <summary>
    /// Places a height label at posY under m_ShowHeightParent, growing the label lists like the map
    /// pools do, and skips a height equal to the last one labelled.
    /// </summary>
    public void CreateShowHeight(float posY, int height)
    {
        if (OverlapCheck(m_LastCreatedHeight_ShowHeight, height))
        {
            return;
        }

        int poolIndex = m_ShowHeightPool.UseObject(m_ShowHeightParent, new Vector2(-120, posY));
        if (poolIndex >= m_ShowHeightCount)
        {
            m_ShowHeightCount += 1;
            ShowHeight showHeight = m_ShowHeightPool.listObj[poolIndex].GetComponent<ShowHeight>();

            if (!m_ShowHeightList.Contains(showHeight))
            {
                m_ShowHeightList.Add(showHeight);
                m_ShowHeightList[poolIndex].StartInGame();
                Text heightText = m_ShowHeightPool.listObj[poolIndex].GetComponentInChildren<Text>();
                m_ShowHeightTextList.Add(heightText);
            }
        }

        // Zeroes the left and right offsets while keeping the vertical ones, so the label's
        // horizontal extent follows its anchors.
        m_ShowHeightList[poolIndex].m_RectTr.offsetMax = new Vector2(0, m_ShowHeightList[poolIndex].m_RectTr.offsetMax.y);
        m_ShowHeightList[poolIndex].m_RectTr.offsetMin = new Vector2(0, m_ShowHeightList[poolIndex].m_RectTr.offsetMin.y);

        // The label shows the formatted height followed by "m".
        m_ShowHeightTextList[poolIndex].text = Utility.GetThousandCommaText(height) + "m";

        m_LastCreatedHeight_ShowHeight = height;
    }

    /// <summary>
    /// Exact equality, so only a call for the very same height counts as a repeat; an int height is
    /// compared after conversion to float.
    /// </summary>
    private bool OverlapCheck(float prevHeight, float curHeight)
    {
        if (prevHeight == curHeight)
        {
            return true;
        }

		return false;
    }
}
