/*
 * Spawns collectible drops from one object pool per drop type. Awake builds a pool for each prefab
 * in dropItemList and sets itself as the static instance. CreateDropItem rolls a drop table entry
 * and resolves it to a drop item row. startGenerator turns that row into coins plus independently
 * rolled event items. createDropItem pops each one from its pool and places it at the destroyed
 * NPC on a random BGManager lane. DropItem objects go back to their pool through
 * OnDropItemDestroy, using the pool index they carry.
 */
using UnityEngine;

public class DropItemGenerator : MonoBehaviour
{
    public static DropItemGenerator instance;

    /// <summary>
    /// Each value is cast to int and used as an index into the pools, so the prefab order in
    /// dropItemList must follow these values.
    /// </summary>
    public enum Type
    {
        Coin_10 = 0,
        Coin_100 = 1,
        EVENT_Super = 2,
        EVENT_Magnetic = 3,
        EVENT_EventCoin = 4,
        EVENT_POWERUP = 5,
        EVENT_ITEMBOX = 6,
    }
    
    public GameObject[] dropItemList;


    /// <summary>
    /// Holds one pool per dropItemList entry at the same index. It stays null when dropItemList is
    /// empty, and then pop_DropItem returns null.
    /// </summary>
    InstanciatePool[] objPool_DropItem;


    public float speed = 50.0f;

    public float move_minX = 50.0f;
    public float move_maxX = 80.0f;



    #region Instanciate

    GameObject pop_DropItem(int poolID)
    {
        if( objPool_DropItem == null )
        {
            return null;
        }

        if(objPool_DropItem.Length <= poolID )
        {
            return null;
        }

        return objPool_DropItem[poolID].Instanciate();
    }

    void push_DropItem(GameObject obj, int poolID)
    {
        objPool_DropItem[poolID].Destroy(obj);
    }

    public void OnDropItemDestroy(DropItem dropItem)
    {
        push_DropItem(dropItem.gameObject, dropItem.objPoolID);
    }
    #endregion

    void Awake()
    {

    
        DropItemGenerator.instance = this;

        if(0 < dropItemList.Length )
        {
            objPool_DropItem = new InstanciatePool[dropItemList.Length];
            int index = 0;
            foreach(GameObject obj in dropItemList)
            {
                objPool_DropItem[index] = new InstanciatePool();
                objPool_DropItem[index].prefabObject = obj;
                objPool_DropItem[index].Reserve(5);
                index++;
            }
        }
    }

    public void DestroyAll()
    {
        foreach(InstanciatePool pool in objPool_DropItem)
        {
            pool.DestoryAll();
        }
    }

    public void CreateEventCoin(int nCount )
    {
        for(int i = 0; i < nCount; i++ )
        {
            // Coins fill five lanes per column, and integer division moves x every five coins. For
            // example, i = 7 gives lane 2 and x = 3 + 1 * 2 = 5.
            int posIndex = i % 5;
            float x = 3 + (i / 5) * 2;
            float y = BGManager.instance.posList[posIndex].position.y;
            float z = BGManager.instance.posList[posIndex].position.z;

            GameObject dropItem = pop_DropItem( (int)Type.Coin_10 );
            dropItem.transform.position = new Vector3(x, y, z);
            dropItem.GetComponent<DropItem>().Initialize(0, y);

        }
    }

    public void CreateDropItem(NPC destroyNPC, int tableID )
    {
        if( DataManager.TABLE_DROPTABLE.ContainsKey(tableID) == false )
        {
            return; 
        }
        
        Data_DROPTABLE tableData = DataManager.TABLE_DROPTABLE[tableID];

        // A result of -1 means the percentage roll picked no entry, so nothing drops.
        int randIndex = RandomUtil.GetRandomPercent_Index(tableData.percentage);

        if(-1 == randIndex )
        {
            return; 
        }

        // A drop id of 0 marks an empty slot in the table.
        if(0 == tableData.dropItemID[randIndex] )
        {
            return;
        }

        if(DataManager.TABLE_DROPITEM.ContainsKey(tableData.dropItemID[randIndex]) == false )
        {
            Debug.LogError("DropTable data ERROR ID : " + tableData.dropItemID[randIndex].ToString());
            return;
        }


        // Under 10 plays, with no eggs and no item boxes counted, the fixed entry 900001 replaces
        // the rolled one. The rolled id must still exist in the table to reach this point.
        if(PlayerData.userInfo.playCount < 10 && PlayerData._eggSystem.eggList.Count == 0 && PlayStatus.itemBoxCount.GetInt() == 0 )
        {
            Data_DROPITEM dropItemData = DataManager.TABLE_DROPITEM[900001];
            startGenerator(destroyNPC, dropItemData);
            return;
        }

        {
            Data_DROPITEM dropItemData = DataManager.TABLE_DROPITEM[tableData.dropItemID[randIndex]];
            startGenerator(destroyNPC , dropItemData);
        }



    }

    void startGenerator(NPC destroyNPC, Data_DROPITEM dropItemData)
    {
        // Reads up to five money amounts in order. The first amount of 0 or less ends the list,
        // and amounts other than 10 or 100 spawn nothing.
        for (int i = 0; i < 5; i++)
        {
            if (0 >= dropItemData.gMoney[i])
            {
                break;
            }



            if (dropItemData.gMoney[i] == 10)
            {
                createDropItem(destroyNPC, Type.Coin_10);
            }
            else if (dropItemData.gMoney[i] == 100)
            {
                createDropItem(destroyNPC, Type.Coin_100);
            }
        }

        // Each event item is rolled separately, so one kill can give several. A chance of 0.3
        // passes when the random float is at most 0.3, and a chance of 1 always passes.
        if (dropItemData.itemBox_per > 0 && UnityEngine.Random.Range(0f, 1f) <= dropItemData.itemBox_per)
        {
            createDropItem(destroyNPC, Type.EVENT_ITEMBOX);
        }

        if (dropItemData.event_super_per > 0 && UnityEngine.Random.Range(0f, 1f) <= dropItemData.event_super_per)
        {
            createDropItem(destroyNPC, Type.EVENT_Super);
        }

        if (dropItemData.event_coin_per > 0 && UnityEngine.Random.Range(0f, 1f) <= dropItemData.event_coin_per)
        {
            createDropItem(destroyNPC, Type.EVENT_EventCoin);
        }

        if (dropItemData.event_magnetic_per > 0 && UnityEngine.Random.Range(0f, 1f) <= dropItemData.event_magnetic_per)
        {
            createDropItem(destroyNPC, Type.EVENT_Magnetic);
        }

        if (dropItemData.event_powerup_per > 0 && UnityEngine.Random.Range(0f, 1f) <= dropItemData.event_powerup_per)
        {
            createDropItem(destroyNPC, Type.EVENT_POWERUP);
        }
    }

    void createDropItem(NPC destroyNPC, Type dropItemType)
    {
        GameObject dropItem = pop_DropItem((int)dropItemType);


        // The drop starts at the NPC's x and y but takes the chosen lane's z. The lane's y is
        // passed to Initialize along with a random value between move_minX and move_maxX.
        int posIndex = UnityEngine.Random.Range(0, BGManager.instance.posList.Length);
        



        dropItem.transform.position = new Vector3(destroyNPC.transform.position.x, destroyNPC.transform.position.y
            , BGManager.instance.posList[posIndex].position.z );

        float x = UnityEngine.Random.Range(instance.move_minX, instance.move_maxX);
        dropItem.GetComponent<DropItem>().Initialize(x, BGManager.instance.posList[posIndex].position.y);



    }
}
