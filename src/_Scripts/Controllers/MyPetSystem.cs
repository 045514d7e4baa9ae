/*
 * Tracks owned pets keyed by serial number string, the selected pet via curPetSN, and each pet's
 * last feed time. New pets take serial numbers from the snNumber counter. The current pet's table
 * row and per-level stats are read from DataManager.TABLE_PET and TABLE_PET_STAT. CheckFeedTimer
 * compares each pet's stored feed time with the current time against the table's hungryMin. It
 * hands the overdue pets to a callback without removing them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class MyPet
{
    public int sn;
    public int id;
    public int lv;
    public string name = string.Empty;
    /// <summary>
    /// Stored as text in the current culture's format and read back with DateTime.Parse in
    /// CheckFeedTimer, so a new pet counts as fed at the moment it is created.
    /// </summary>
    public string lastFeedDate = System.DateTime.Now.ToString();

    public MyPet()
    {

    }
}

public class MyPetSystem
{
    /// <summary>
    /// Serial of the selected pet; -1 matches no serial that AddPet hands out, because those start
    /// at 0, so the current-pet getters return null until this is set.
    /// </summary>
    public int curPetSN = -1;
    /// <summary>
    /// Last serial handed out; AddPet increments it before use, so the first pet gets 0 and the
    /// next gets 1.
    /// </summary>
    public int snNumber = -1;

    //-----------------------------------------
    // 내 펫 목록
    // key : pet sn
    public Dictionary<string, MyPet> petList = new Dictionary<string, MyPet>();

    //-----------------------------------------
    // 펫 보유 여부
    public bool IsExist(string petSN)
    {
        return petList.ContainsKey(petSN);
    }

    //-----------------------------------------
    public MyPet GetPet(string petSN)
    {
        if (!IsExist(petSN))
        {
            return null;
        }
        return petList[petSN];
    }

    //-----------------------------------------
    public MyPet GetCurPet()
    {
        if (!IsExist(curPetSN.ToString()))
        {
            return null;
        }
        return petList[curPetSN.ToString()];
    }

    //-----------------------------------------
    public Data_PET GetCurPetData()
    {
        if (!IsExist(curPetSN.ToString()))
        {
            return null;
        }

        // A selected pet whose id is missing from the pet table yields null instead of throwing.
        if (!DataManager.TABLE_PET.ContainsKey(petList[curPetSN.ToString()].id))
        {
            return null;
        }

        return DataManager.TABLE_PET[petList[curPetSN.ToString()].id];
    }

    //-----------------------------------------
    public bool FeedPet(string petSN)
    {
        MyPet pet = GetPet(petSN);
        if (pet == null)
        {
            return false;
        }

        pet.lastFeedDate = System.DateTime.Now.ToString();

        // A save runs after every successful feed, so the new feed time is persisted at once.
        PlayerData.SavePlayerInfo();

        return true;
    }

    //-----------------------------------------
    // 랜덤으로 하나 보유
    public void AddPetRandom(int eggGrade)
    {
        // 등급에 맞는 펫 List Get
        List<Data_ITEM> itemDataList = new List<Data_ITEM>();

        // Candidates are pets whose id also exists in the item table with a grade equal to
        // eggGrade; the same id is used as the key in both tables.
        foreach (Data_PET tblPet in DataManager.TABLE_PET.Values)
        {
            if (!DataManager.TABLE_ITEM.ContainsKey(tblPet.id))
            {
                continue;
            }

            Data_ITEM dataItem = DataManager.TABLE_ITEM[tblPet.id];

            if (dataItem.grade == eggGrade)
            {
                itemDataList.Add(dataItem);
            }
        }

        if (itemDataList.Count == 0)
        {
            Debug.LogError("AddPetRandom Error eggGrade " + eggGrade);
            return;
        }

        // Integer Random.Range excludes the upper bound, so each index from 0 to Count-1 is
        // equally likely; e.g. 4 candidates give 0 to 3.
        int rand = UnityEngine.Random.Range(0, itemDataList.Count);
        AddPet(itemDataList[rand].id);
    }

    //-----------------------------------------
    public void AddPet(int petID)
    {
        MyPet pet = new MyPet();
        pet.id = petID;
        pet.lv = 1;
        // The compound assignment increments snNumber and uses the new value as the serial;
        // Dictionary.Add throws ArgumentException if petList already holds that key.
        pet.sn = snNumber += 1;
        petList.Add(pet.sn.ToString(), pet);
    }

    //-----------------------------------------
    public Data_PET_STAT GetCurPetStat()
    {
        Data_PET dataPet = GetCurPetData();

        if (dataPet == null)
        {
            return null;
        }

        if (!DataManager.TABLE_PET_STAT.ContainsKey(dataPet.id))
        {
            return null;
        }

        // Stats are nested by pet id and then by level, so a level with no row returns null.
        if (!DataManager.TABLE_PET_STAT[dataPet.id].ContainsKey(petList[curPetSN.ToString()].lv))
        {
            return null;
        }

        return DataManager.TABLE_PET_STAT[dataPet.id][petList[curPetSN.ToString()].lv];
    }

    //-----------------------------------------
    public Data_PET GetPetData(int petID)
    {
        if (!DataManager.TABLE_PET.ContainsKey(petID))
        {
            Debug.LogError("PetSystem Error GetPetData id " + petID);
            return null;
        }

        return DataManager.TABLE_PET[petID];
    }

    //-----------------------------------------
    public void CheckFeedTimer(System.Action<List<MyPet>> onComplete)
    {
        List<MyPet> runAwayPetList = new List<MyPet>();
        foreach (MyPet myPet in petList.Values)
        {
            // GetPetData logs an error for an unknown id; such pets are skipped and never reported
            // as runaways.
            Data_PET dataPet = GetPetData(myPet.id);

            if (dataPet == null)
            {
                continue;
            }
            System.DateTime lastFeedDate = System.DateTime.Parse(myPet.lastFeedDate);

            TimeSpan diff = System.DateTime.Now - lastFeedDate;
            // E.g. with hungryMin 60, a pet last fed 61 minutes ago is listed, but one fed exactly
            // 60 minutes ago is not.
            if (diff.TotalMinutes > dataPet.hungryMin)
            {
                runAwayPetList.Add(myPet);
            }
        }

        onComplete(runAwayPetList);
    }

}
