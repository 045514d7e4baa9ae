/*
 * Tracks which stages are open and cleared, grouped by category and then by serial number, and
 * each entry keeps its stage table index. Killing a boss NPC clears every open, uncleared stage
 * whose table row names that boss. It then opens the stages listed in that stage's
 * nextOpenStageIDs and reports an act clear when a next stage lies in another category. Lookups by
 * stage index go through DataManager.TABLE_STAGE for category and serial before reading stageList.
 * A category counts as open once any of its stages has been added.
 */
using System.Collections.Generic;
using System;
using JsonFx.Json;

public class StageSystem
{
    // key : categoryNum, value : <serialNum, StageData>
    public Dictionary<string, Dictionary<string, StageData>> stageList = new Dictionary<string, Dictionary<string, StageData>>();

    //------------------
    public string GetSavePath()
    {
        // Builds a path under Application.persistentDataPath, the writable per-user folder Unity
        // provides.
        return UnityEngine.Application.persistentDataPath + "/_stageSystem";
    }

    //------------------
    public void OnBossNpcKill(int npcID, Action<Data_STAGE> onStageClearDelegate, Action<int> onActClearDelegate)
    {
        // Matches are collected first and handled after the scan, because clearing and opening
        // stages adds entries to stageList, which cannot change while it is being enumerated.
        List<Data_STAGE> stageDataList = new List<Data_STAGE>();
        // 현재 open된 스테이지 중에서 bossNpcID 가 npcID 와 같은 스테이지를 찾는다.
        foreach (Dictionary<string, StageData> dict in stageList.Values)
        {
            foreach (StageData stageData in dict.Values)
            {
                // Cleared stages are skipped, so killing the same boss again does not fire the
                // clear callbacks a second time.
                if (stageData.isClear){
                    continue;
                }

                if (!DataManager.TABLE_STAGE.ContainsKey(stageData.index)){
                    continue;
                }

                Data_STAGE dataStage = DataManager.TABLE_STAGE[stageData.index];

                if (npcID != dataStage.bossNpcID){
                    continue;
                }
                stageDataList.Add(dataStage);
            }
        }

        foreach (Data_STAGE dataStage in stageDataList)
        {
            // 해당 스테이지 클리어
            onStageClearDelegate(dataStage);
            // The stage-clear callback has already run at this point, so anything it checked still
            // saw the stage as uncleared.
            SetCompleteStage(dataStage.id);
            // 해당 스테이지의 다음 스테이지 open
            OpenNextStage(dataStage.id, onActClearDelegate);
        }
    }

    //------------------
    public void SetCompleteStage(int curStageIndex)
    {
        StageData stageData = GetStageData(curStageIndex);
        if (stageData == null)
        {
            return;
        }

        UnityEngine.Debug.Log("Player_Stage : SetCompleteStage : " + curStageIndex);
        stageData.isClear = true;
    }

    //------------------
    public void OpenNextStage(int curStageIndex, Action<int> onActClearDelegate)
    {
        UnityEngine.Debug.Log("Player_Stage : OpenNextStage curStageIndex " + curStageIndex);

        if (!DataManager.TABLE_STAGE.ContainsKey(curStageIndex))
        {
            UnityEngine.Debug.Log("StageSystem : OpenNextStage Error : data is null " + curStageIndex);
            return;
        }
        Data_STAGE dataCurrentStage = DataManager.TABLE_STAGE[curStageIndex];

        // The field is a comma-separated list of stage indices with empty pieces dropped; e.g.
        // "12,,15" yields 12 and 15.
        string[] nextStages = dataCurrentStage.nextOpenStageIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string nextStageIndex in nextStages)
        {
            UnityEngine.Debug.Log("StageSystem : OpenNextStage : " + nextStageIndex);
            // AddNewStage ignores unknown or already-open stages, so a stage listed by several
            // predecessors is opened only once.
            AddNewStage(int.Parse(nextStageIndex));
            if (!DataManager.TABLE_STAGE.ContainsKey(int.Parse(nextStageIndex)))
            {
                continue;
            }

            // 다음 스테이지가 다른 카테고리라면 현재 카테고리 클리어.
            Data_STAGE dataNextStage =DataManager.TABLE_STAGE[int.Parse(nextStageIndex)];
            // Fires once for each next stage in another category, so two such next stages report
            // the same category twice.
            if (dataNextStage.category != dataCurrentStage.category)
            {
                onActClearDelegate(dataCurrentStage.category);
            }
        }
    }

    //------------------
    public void AddNewStage(int stageIndex)
    {
        UnityEngine.Debug.Log("Player_Stage : AddNewStage stageIndex " + stageIndex);
        if (!DataManager.TABLE_STAGE.ContainsKey(stageIndex))
        {
            UnityEngine.Debug.Log("StageSystem : AddNewStage Error : data is null");
            return;
        }

        Data_STAGE dataStage = DataManager.TABLE_STAGE[stageIndex];

        // Duplicates are detected by category and serial, not by index, so two table rows that
        // share both count as one stage.
        if (GetStageData(dataStage.category, dataStage.serialNum) != null)
        {
            return;
        }

        UnityEngine.Debug.Log("AddNewStage " + stageIndex);

        StageData newStageData = new StageData();
        newStageData.index = stageIndex;
        newStageData.categoryNum = dataStage.category;
        newStageData.serialNum = dataStage.serialNum;
        newStageData.isClear = false;


        // Creating the inner dictionary is what makes IsOpenCategory return true for this
        // category.
        if (!stageList.ContainsKey(dataStage.category.ToString()))
        {
            stageList.Add(dataStage.category.ToString(), new Dictionary<string, StageData>());            
        }

        // Both keys are decimal strings, matching the lookups in GetStageData.
        stageList[dataStage.category.ToString()].Add(dataStage.serialNum.ToString(), newStageData);
    }

    //------------------
    public StageData GetStageData(int stageIndex)
    {
        if (!DataManager.TABLE_STAGE.ContainsKey(stageIndex))
        {
            UnityEngine.Debug.Log("StageSystem : GetStageData Error : data is null");
            return null;
        }

        Data_STAGE dataStage = DataManager.TABLE_STAGE[stageIndex];

        // Unknown indices are logged and return null, so IsClearStage and IsOpenStage report false
        // for them.
        return GetStageData(dataStage.category, dataStage.serialNum);
    }

    //------------------
    public StageData GetStageData(int categoryNum, int serialNum)
    {
        UnityEngine.Debug.Log("Player_Stage : GetStageData categoryNum " + categoryNum );
        if(!stageList.ContainsKey(categoryNum.ToString()))
        {
            return null;
        }

        if (!stageList[categoryNum.ToString()].ContainsKey(serialNum.ToString()))
        {
            return null;
        }

        return stageList[categoryNum.ToString()][serialNum.ToString()];
    }

    //------------------    
    public bool IsOpenCategory(int categoryNum)
    {
        return stageList.ContainsKey(categoryNum.ToString());
    }

    //------------------
    public bool IsClearStage(int stageIndex)
    {
        StageData stageData = GetStageData(stageIndex);
        if (stageData == null)
        {
            return false;
        }

        // An open but uncleared stage returns false, the same as a stage that was never opened;
        // IsOpenStage tells the two apart.
        return stageData.isClear;
    }

    //------------------
    public bool IsOpenStage(int stageIndex)
    {
        StageData stageData = GetStageData(stageIndex);
        if (stageData == null)
        {
            return false;
        }

        return true;
    }

}
