/*
 * Moves quests from the quest table through three collections held here (waiting, running and
 * complete), each keyed by quest id string. BuildWatingList refills the waiting list with every
 * table quest that is neither running nor complete. BuildRunningList then promotes the waiting
 * quests whose level, job and prerequisite limits the player meets. Each On... event method scans
 * running quests of particular table types, adds progress or tests a threshold, and fires a
 * running or complete callback. After the scan, finished quests move to completeList.
 * BuildWatingList has to run before BuildRunningList for newly eligible quests to start.
 */
using System.Collections.Generic;
using System;


public class Quest_Running
{
    public int id;
    public bool complete;   // 보상 수령 가능
    public int maxCnt;      // 퀘스트 완료에 필요한 수
    public int cnt;         // 현재 카운트
}

/// <summary>
/// Holds the full table row, so a waiting quest carries its limits and condition values with it.
/// </summary>
public class Quest_Waiting
{
    public Data_QUEST data;
}

public class QuestSystem
{
    /// <summary>
    /// Ids of finished quests; BuildWatingList skips them, and BuildRunningList checks
    /// prerequisites against them.
    /// </summary>
    public HashSet<string> completeList = new HashSet<string>();
    public Dictionary<string, Quest_Running> runningList = new Dictionary<string, Quest_Running>();
    /// <summary>
    /// Refilled by BuildWatingList and drained by BuildRunningList; the getter-only waitingList
    /// property hands out this same dictionary.
    /// </summary>
    private Dictionary<string, Quest_Waiting> _waitingList = new Dictionary<string, Quest_Waiting>();

    //--------------------------------    
    public Dictionary<string, Quest_Waiting> waitingList { get { return _waitingList; } }

    //--------------------------------    
    // waitingList의 List를 만든다.
    public void BuildWatingList()
    {
        // The list is rebuilt from the whole table on every call, so it reflects only the current
        // running and complete sets.
        _waitingList.Clear();

        foreach (Data_QUEST data in DataManager.TABLE_QUEST.Values)
        {
            // 이미 완료된 퀘스트는 넘어간다.
            if (completeList.Contains(data.id.ToString()))
            {
                continue;
            }
            // 이미 진행중인 퀘스트는 넘어간다.
            if (runningList.ContainsKey(data.id.ToString()))
            {
                continue;
            }

            Quest_Waiting quest_waiting = new Quest_Waiting();
            quest_waiting.data = data;

            // 웨이팅 리스트에 넣는다.
            _waitingList.Add(data.id.ToString(), quest_waiting);
        }
    }

    //--------------------------------    
    public void BuildRunningList(int lv, int job)
    {
        // 진행중인 리스트에 넣을 quest 리스트
        List<string> addRunningList = new List<string>();

        // Three independent gates follow, and a limit of 0 or less turns each one off; e.g. with
        // limit_lv 10, a player at lv 9 stays waiting and one at lv 10 starts the quest.
        foreach (Quest_Waiting item in _waitingList.Values)
        {
            // 이미 진행중인 퀘스트는 넘어간다.
            if (runningList.ContainsKey(item.data.id.ToString()))
            {
                continue;
            }

            // 레벨 제한
            if (item.data.limit_lv > 0)
            {
                if (lv < item.data.limit_lv)
                {
                    continue;
                }
            }
            // 직업제한
            if (item.data.limit_job > 0)
            {
                // A positive limit_job requires an exact match with the job passed in.
                if (item.data.limit_job != job)
                {
                    continue;
                }
            }
            // 이전 퀘스트 완료 여부
            if (item.data.limit_questID > 0)
            {
                // A prerequisite counts only once it is in completeList, which happens when an
                // event method finishes it.
                if (!completeList.Contains(item.data.limit_questID.ToString()))
                {
                    continue;
                }
            }

            Quest_Running quest_running = new Quest_Running();
            quest_running.id = item.data.id;
            quest_running.complete = false;
            quest_running.cnt = 0;
            // The target is copied here when the quest starts, but the event methods compare
            // against the table's condition_count, not maxCnt.
            quest_running.maxCnt = item.data.condition_count;
            runningList.Add(quest_running.id.ToString(), quest_running);

            addRunningList.Add(quest_running.id.ToString());
        }

        // 진행중 리스트에 넣은 목록은 대기 리스트에서 빼준다.
        foreach (string item in addRunningList)
        {
            // Removal waits until after the loop, because removing from _waitingList while
            // enumerating its Values would throw InvalidOperationException.
            _waitingList.Remove(item);
        }
    }

    //--------------------------------    
    public void OnMonsterKillList(Dictionary<int, StringNumber> monsterKills,
                                    Action<Quest_Running> onRunningEvent,
                                    Action<int> onCompleteEvent)
    {
        foreach (KeyValuePair<int, StringNumber> item in monsterKills)
        {
            // Each monster id gets its own pass, so a quest finished by an earlier entry is
            // already in completeList when later entries are processed.
            OnMonsterKill(item.Key, item.Value.GetInt(), onRunningEvent, onCompleteEvent);
        }
    }

    //--------------------------------    
    public void OnMonsterKill(int monsterID, int cnt,
                                Action<Quest_Running> onRunningEvent, 
                                Action<int> onCompleteEvent)
    {
        // 완료된 퀘스트 리스트
        List<string> completeQuestList = new List<string>();

        foreach (Quest_Running quest_Running in runningList.Values)
        {
            if (!DataManager.TABLE_QUEST.ContainsKey(quest_Running.id))
            {
                continue;
            }

            Data_QUEST data = DataManager.TABLE_QUEST[quest_Running.id];

            // Types 1 and 7 both count kills of the monster in condition_id.
            if (data.type != 1 && data.type != 7)
            {
                continue;
            }

            if (monsterID != data.condition_id)
            {
                continue;
            }

            // Progress accumulates across calls; e.g. with condition_count 10, a cnt of 8 plus 3
            // kills gives 11, which completes the quest, and the overshoot stays in cnt.
            quest_Running.cnt += cnt;
            if (quest_Running.cnt >= data.condition_count)
            {
                UnityEngine.Debug.Log("[ Quest " + quest_Running.id + " ] OnMonsterKill Complete " + quest_Running.cnt);

                completeQuestList.Add(quest_Running.id.ToString());
                // Both callbacks are called without a null check, so callers must supply them;
                // they run while runningList is being enumerated, so they must not add or remove
                // running quests.
                onCompleteEvent(quest_Running.id);
            }
            else
            {
                UnityEngine.Debug.Log("[ Quest " + quest_Running.id + " ] OnMonsterKill Running " + quest_Running.cnt);

                onRunningEvent(quest_Running);
            }
        }

        // 진행중 리스트에서 Quest 제거하고, 완료 Quest에 추가한다.
        _deleteRunningList_addCompleteList(completeQuestList);
    }

    //--------------------------------
    public void OnItemGetList(Dictionary<int, int> itemCounts,
                                Action<Quest_Running> onRunningEvent,
                                Action<int> onCompleteEvent)
    {
        foreach (KeyValuePair<int, int> item in itemCounts)
        {
            // Each item id triggers its own pass over runningList, in the dictionary's enumeration
            // order.
            OnItemGet(item.Key, item.Value, onRunningEvent, onCompleteEvent);
        }
    }

    //--------------------------------
    public void OnItemGet(int itemID, int cnt,
                            Action<Quest_Running> onRunningEvent,
                            Action<int> onCompleteEvent)
    {
        // 완료된 퀘스트 리스트
        List<string> completeQuestList = new List<string>();

        foreach (Quest_Running quest_Running in runningList.Values)
        {
            if (!DataManager.TABLE_QUEST.ContainsKey(quest_Running.id))
            {
                continue;
            }

            Data_QUEST data = DataManager.TABLE_QUEST[quest_Running.id];

            // Only type 2 quests track item pickups, matched on condition_id as kills are.
            if (data.type != 2)
            {
                continue;
            }

            if (itemID != data.condition_id)
            {
                continue;
            }

            quest_Running.cnt += cnt;
            if (quest_Running.cnt >= data.condition_count)
            {
                UnityEngine.Debug.Log("[ Quest " + quest_Running.id + " ] OnItemGet Complete " + quest_Running.cnt);

                completeQuestList.Add(quest_Running.id.ToString());
                onCompleteEvent(quest_Running.id);
            }
            else
            {
                UnityEngine.Debug.Log("[ Quest " + quest_Running.id + " ] OnItemGet Running " + quest_Running.cnt);

                onRunningEvent(quest_Running);
            }
        }

        // 진행중 리스트에서 Quest 제거하고, 완료 Quest에 추가한다.
        _deleteRunningList_addCompleteList(completeQuestList);
    }

    //--------------------------------
    public void OnStarGet(int cnt,
                            Action<Quest_Running> onRunningEvent,
                            Action<int> onCompleteEvent)
    {
        // 완료된 퀘스트 리스트
        List<string> completeQuestList = new List<string>();

        foreach (Quest_Running quest_Running in runningList.Values)
        {
            if (!DataManager.TABLE_QUEST.ContainsKey(quest_Running.id))
            {
                continue;
            }

            Data_QUEST data = DataManager.TABLE_QUEST[quest_Running.id];

            // Type 6 has no id match, so every running type 6 quest gains the full cnt from one
            // call.
            if (data.type != 6)
            {
                continue;
            }

            quest_Running.cnt += cnt;
            if (quest_Running.cnt >= data.condition_count)
            {
                UnityEngine.Debug.Log("[ Quest " + quest_Running.id + " ] OnStarGet Complete " + quest_Running.cnt);

                completeQuestList.Add(quest_Running.id.ToString());
                onCompleteEvent(quest_Running.id);
            }
            else
            {
                UnityEngine.Debug.Log("[ Quest " + quest_Running.id + " ] OnStarGet Running " + quest_Running.cnt);

                onRunningEvent(quest_Running);
            }
        }

        // 진행중 리스트에서 Quest 제거하고, 완료 Quest에 추가한다.
        _deleteRunningList_addCompleteList(completeQuestList);
    }

    //--------------------------------
    public void OnCheckDistance(float distance, Action<int> onCompleteEvent)
    {
        // 완료된 퀘스트 리스트
        List<string> completeQuestList = new List<string>();

        foreach (Quest_Running quest_Running in runningList.Values)
        {
            if (!DataManager.TABLE_QUEST.ContainsKey(quest_Running.id))
            {
                continue;
            }

            Data_QUEST data = DataManager.TABLE_QUEST[quest_Running.id];

            if (data.type != 4)
            {
                continue;
            }

            // Distance is a threshold, not a running sum: the value passed in is compared directly
            // with condition_count and cnt is never touched, so there is no running callback; e.g.
            // condition_count 500 completes on any call with a distance of 500 or more.
            if (distance < data.condition_count)
            {
                continue;
            }

            UnityEngine.Debug.Log("[ Quest " + quest_Running.id + " ] OnCheckDistance Complete " + distance);

            completeQuestList.Add(quest_Running.id.ToString());
            // The completion callback is optional in this method.
            if (onCompleteEvent != null)
            {
                onCompleteEvent(quest_Running.id);
            }
        }

        // 진행중 리스트에서 Quest 제거하고, 완료 Quest에 추가한다.
        _deleteRunningList_addCompleteList(completeQuestList);
    }

    //--------------------------------
    public void OnCheckLevelUp(int level, Action<int> onCompleteEvent)
    {
        // 완료된 퀘스트 리스트
        List<string> completeQuestList = new List<string>();

        foreach (Quest_Running quest_Running in runningList.Values)
        {
            if (!DataManager.TABLE_QUEST.ContainsKey(quest_Running.id))
            {
                continue;
            }

            Data_QUEST data = DataManager.TABLE_QUEST[quest_Running.id];

            if (data.type != 3)
            {
                continue;
            }

            // Level is also compared directly with condition_count, so a player already at or
            // above it completes the quest on the first call.
            if (level < data.condition_count)
            {
                continue;
            }

            UnityEngine.Debug.Log("[ Quest " + quest_Running.id + " ] OnCheckLevelUp Complete " + level);

            completeQuestList.Add(quest_Running.id.ToString());
            if (onCompleteEvent != null)
            {
                onCompleteEvent(quest_Running.id);
            }
        }

        // 진행중 리스트에서 Quest 제거하고, 완료 Quest에 추가한다.
        _deleteRunningList_addCompleteList(completeQuestList);
    }

    //--------------------------------
    public void OnCheckCoinGet(int coinCount, 
                                Action<Quest_Running> onRunningEvent,
                                Action<int> onCompleteEvent)
    {
        // 완료된 퀘스트 리스트
        List<string> completeQuestList = new List<string>();

        foreach (Quest_Running quest_Running in runningList.Values)
        {
            if (!DataManager.TABLE_QUEST.ContainsKey(quest_Running.id))
            {
                continue;
            }

            Data_QUEST data = DataManager.TABLE_QUEST[quest_Running.id];

            if (data.type != 5)
            {
                continue;
            }

            // Coins accumulate into cnt as kills do, and both callbacks may be null here.
            quest_Running.cnt += coinCount;
            if (quest_Running.cnt >= data.condition_count)
            {
                UnityEngine.Debug.Log("[ Quest " + quest_Running.id + " ] OnCheckCoinGet Complete " + quest_Running.cnt);

                completeQuestList.Add(quest_Running.id.ToString());
                if (onCompleteEvent != null)
                {
                    onCompleteEvent(quest_Running.id);
                }
            }
            else
            {
                UnityEngine.Debug.Log("[ Quest " + quest_Running.id + " ] OnCheckCoinGet Running " + quest_Running.cnt);

                if (onRunningEvent != null)
                {
                    onRunningEvent(quest_Running);
                }
            }
        }

        // 진행중 리스트에서 Quest 제거하고, 완료 Quest에 추가한다.
        _deleteRunningList_addCompleteList(completeQuestList);
    }


    //--------------------------------
    // 진행중 리스트에서 Quest 제거하고, 완료 Quest에 추가한다.
    void _deleteRunningList_addCompleteList(List<string> _completeList)
    {
        // HashSet.Add ignores an id that is already present, and Dictionary.Remove on a missing
        // key does nothing.
        foreach (string item in _completeList)
        {
            runningList.Remove(item);
            completeList.Add(item);
        }
    }

}
