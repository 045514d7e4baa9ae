/*
 * Keeps static per-run tallies: experience, distance, play time, pickups, money, kills per NPC id
 * and item boxes. Gameplay events raise them through the On... methods, and some of those methods
 * also push the new total to UI_PlayerInfo. ClearData resets every tally for a fresh run. GetScore
 * turns the tallies into a score, and GetStar turns a score into a 0–3 star rating scaled by the
 * current character's level.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PlayStatus
{
    public static StringNumber getExp = new StringNumber();
    public static StringNumber distance = new StringNumber();
    public static StringNumber playTime = new StringNumber();
    public static StringNumber dropItemGetCount = new StringNumber();
    public static StringNumber getMoney = new StringNumber();
    public static StringNumber coinGetCount = new StringNumber();
    /// <summary>
    /// Maps an NPC table id to its kill count; GetScore looks each key up in DataManager.TABLE_NPC
    /// to weigh the kills.
    /// </summary>
    public static Dictionary<int, StringNumber> npcKill = new Dictionary<int, StringNumber>();
    public static StringNumber itemBoxCount = new StringNumber();

    public static void ClearData()
    {
        PlayStatus.getExp.Reset();
        PlayStatus.distance.Reset();
        PlayStatus.playTime.Reset();
        PlayStatus.itemBoxCount.Reset();
        PlayStatus.dropItemGetCount.Reset();
        PlayStatus.getMoney.Reset();
        PlayStatus.coinGetCount.Reset();
        PlayStatus.npcKill.Clear();
    }

    public static void OnItemBoxGet()
    {
        PlayStatus.itemBoxCount.Add(1);
        UI_PlayerInfo.instance.UpdateGetBox(PlayStatus.itemBoxCount.GetInt());
    }

    /// <summary>
    /// The thresholds are strict and grow with level. At level 2 they are 100, 6000 and 20000, so a
    /// score of 7000 earns 2 stars and exactly 6000 earns 1.
    /// </summary>
    public static int GetStar(int score)
    {
        int threshold1 = (PlayerData.curCharacter.lv * 50);
        int threshold2 = (PlayerData.curCharacter.lv * 3000);
        int threshold3 = (PlayerData.curCharacter.lv *10000);

        if (score > threshold3) return 3;
        if (score > threshold2) return 2;
        if (score > threshold1) return 1;

        return 0;
    }

    public static int GetScore()
    {
        // npc kill
        float npc_kill = 0f;
        int killCount = 0;
        foreach (KeyValuePair<int, StringNumber> data in npcKill)
        {
            // Each kill is worth 100 times the NPC's table level. For example, 60 kills of a
            // level-2 NPC give 12000, which the over-50 bonus below raises to 13200.
            Data_NPC tableData = DataManager.TABLE_NPC[data.Key];
            float k = (100 * tableData.lv);
            npc_kill += data.Value.GetInt() * k;
            killCount += data.Value.GetInt();
        }

        // The multipliers stack: above 200 kills the kill score is scaled by 1.1 × 1.3 × 1.5 ≈
        // 2.145.
        if (killCount > 50)
            npc_kill *= 1.1f;
        if (killCount > 100)
            npc_kill *= 1.3f;
        if (killCount > 200)
            npc_kill *= 1.5f;

        // get item
        int _get_item = dropItemGetCount.GetInt() * 10;

        // distance time
        float _distance_time = (distance.GetFloat() + playTime.GetFloat()) * 0.01f;

        // The float sum is truncated toward zero by the int cast.
        return (int)(_distance_time + npc_kill + _get_item);
    }

    public static void OnDropItemGet()
    {
        dropItemGetCount.Add(1);
    }

    public static void OnMoneyGet(int money)
    {
        coinGetCount.Add(1);
        getMoney.Add(money);
        UI_PlayerInfo.instance.UpdateGetMoney(getMoney.GetInt());

    }

    public static void OnNpcKill(int npcID, int addExp)
    {
        PlayStatus.getExp.Add(addExp);

        // The counter is created on the first kill of an id, so the increment below always has an
        // entry to add to.
        if (!PlayStatus.npcKill.ContainsKey(npcID))
        {
            PlayStatus.npcKill.Add(npcID, new StringNumber());
        }

        PlayStatus.npcKill[npcID].Add(1);
    }
}
