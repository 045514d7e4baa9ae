/*
 * Keeps the player's item stacks in a dictionary keyed by the item ID string, and checks each add,
 * remove and enchant against DataManager.TABLE_ITEM. AddItem creates or grows a stack and caps it
 * at MAX_ITEM_COUNT. RemoveItem shrinks a stack and deletes the entry once its count reaches zero
 * or below. EnchantItem rolls against the enchant table row for the item's type and next enchant
 * level, and reports the outcome through a callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventorySystem
{
    /// <summary>
    /// Cap applied after every AddItem call; e.g. 95 held plus 10 added gives 105, which is cut
    /// back to 99.
    /// </summary>
    public const int MAX_ITEM_COUNT = 99;

    // 내 아이템 목록
    public Dictionary<string, InvenItem> itemList = new Dictionary<string, InvenItem>();

    //-----------------------------------------
    // 아이템 보유 여부
    public bool IsExist(string itemID)
    {
        // AddItem with a count of zero or less can leave an entry whose count is not positive, so
        // the count is tested as well as the key.
        if (!itemList.ContainsKey(itemID))
        {
            return false;
        }

        return (GetItem(itemID).cnt > 0);
    }

    //-----------------------------------------
    // 아이템을 하나 얻을때
    public InvenItem GetItem(string itemID)
    {
        if (!itemList.ContainsKey(itemID))
        {
            return null;
        }
        return itemList[itemID];
    }

    //-----------------------------------------
    // 아이템을 얻을때
    public void AddItem(string itemID, int count)
    {
        // An ID missing from the item table is logged and ignored, and the inventory stays
        // unchanged.
        if (!DataManager.TABLE_ITEM.ContainsKey(int.Parse(itemID)))
        {
            Debug.LogError("InventorySystem->AddItem : Error item ID : " + itemID);
            return;
        }

        if (!itemList.ContainsKey(itemID))
        {
            InvenItem item = new InvenItem();
            item.id = int.Parse(itemID);
            item.cnt = count;

            itemList.Add(itemID, item);
        }
        else
        {
            itemList[itemID].cnt += count;
        }

        // The cap applies to new and existing stacks alike, so a single add of 150 to a new item
        // also lands at 99.
        if (itemList[itemID].cnt > MAX_ITEM_COUNT)
        {
            itemList[itemID].cnt = MAX_ITEM_COUNT;
        }
    }

    //-----------------------------------------
    // 아이템을 버릴때
    public void RemoveItem(string itemID, int count)
    {
        // Removing an item that is not held returns quietly, before the table check, so nothing is
        // logged for it.
        if (!itemList.ContainsKey(itemID))
        {
            return;
        }

        if (!DataManager.TABLE_ITEM.ContainsKey(int.Parse(itemID)))
        {
            Debug.LogError("InventorySystem->RemoveItem : Error item ID : " + itemID);
            return;
        }

        itemList[itemID].cnt -= count;

        // Removing more than is held, e.g. 5 from a stack of 3, leaves -2 and deletes the entry,
        // so IsExist and GetItem then report the item absent.
        if (itemList[itemID].cnt <= 0)
        {
            itemList.Remove(itemID);
        }
    }

    //-----------------------------------------
    public void EnchantItem(int itemID, System.Action<bool> onComplete)
    {
        // The item is looked up through PlayerData.inventory using the ID's string form; if it is
        // not held, onComplete is never invoked.
        InvenItem invenItem = PlayerData.inventory.GetItem(itemID.ToString());
        if (invenItem == null)
        {
            return;
        }

        if (!DataManager.TABLE_ITEM.ContainsKey(itemID))
        {
            return;
        }

        Data_ITEM dataItem = DataManager.TABLE_ITEM[itemID];

        // Enchant rows are nested by item type and then by target level, so the row used is the
        // one for enchantCnt + 1; e.g. an item at enchant 2 rolls against the level-3 row. If
        // either key is missing, nothing changes and onComplete is not called.
        if (DataManager.TABLE_ITEM_ENCHANT.ContainsKey(dataItem.type) &&
            DataManager.TABLE_ITEM_ENCHANT[dataItem.type].ContainsKey(invenItem.enchantCnt + 1))
        {
            Data_ITEM_ENCHANT dataItemEnchant = DataManager.TABLE_ITEM_ENCHANT[dataItem.type][invenItem.enchantCnt + 1];
            // Unity's float Random.Range includes both bounds, so a chance of 1 always passes and
            // a chance of 0 passes only on a roll of exactly 0.
            float roll = Random.Range(0f, 1f);


            if (roll <= dataItemEnchant.chance)
            {
                // Only a passing roll raises enchantCnt; a failed roll keeps the current level and
                // changes nothing in this method.
                invenItem.enchantCnt += 1;
                onComplete(true);
                Debug.Log("Item Enchant Success");
            }
            else
            {
                onComplete(false);
                Debug.LogError("Item Enchant Failed");
            }

        }

    }





}
