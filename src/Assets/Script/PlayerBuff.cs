/*
 * Tracks active buff skills and when they expire. OnSkillUse records or refreshes a type 2 skill
 * with an end time, starts its visual effect and recomputes the bonus totals that Player reads. A
 * once-per-second coroutine started by OnStartGame drops expired entries, stops their effects and
 * recomputes the totals again. Init clears the active list and resets every effect between runs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class PlayerBuff : MonoBehaviour
{
    // public value
    [HideInInspector] public int str;
    [HideInInspector] public int con;
    [HideInInspector] public int addDamage;
    [HideInInspector] public int addDefense;
    [HideInInspector] public float knockback;
    [HideInInspector] public float attackSpeed;
    [HideInInspector] public float piercingChance;
    [HideInInspector] public int add_maxHp;
    [HideInInspector] public float add_event_magnetic;
    [HideInInspector] public float add_event_super;

    // 스킬 목록
    [System.NonSerialized]
    public Dictionary<int, TimeCheck> buffList = new Dictionary<int, TimeCheck>();

    // 스킬 효과
    private Dictionary<int, PlayerBuffObject> buffEffectList = new Dictionary<int, PlayerBuffObject>();

    void Awake()
    {
        PlayerBuffObject[] buffs = GetComponentsInChildren<PlayerBuffObject>();
        foreach (PlayerBuffObject buff in buffs)
        {
            // Effect objects are keyed by skill id; two children with the same skillID would make
            // Dictionary.Add throw.
            buffEffectList.Add(buff.skillID, buff);
        }
    }

    public void Init()
    {
        buffList.Clear();

        foreach (PlayerBuffObject buff in buffEffectList.Values)
        {
            buff.Init();
        }
    }

    public void OnStartGame()
    {
        // Stopping existing coroutines first keeps a second call from running two expiry loops at
        // once.
        StopAllCoroutines();
        StartCoroutine(_checkDuration());
    }

    private IEnumerator _checkDuration()
    {
        List<int> deleteList = new List<int>();

        while (true)
        {
            yield return new WaitForSeconds(1f);

                // Expired ids are collected first and removed after the loop, because removing
                // from a Dictionary while enumerating its Values throws.
                foreach (TimeCheck check in buffList.Values)
                {
                    // End times use realtimeSinceStartup, so buffs expire in real time regardless
                    // of Time.timeScale, checked at most once a second.
                    if (check.endTime <= Time.realtimeSinceStartup)
                    {
                        if (buffEffectList.ContainsKey(check.data.id))
                        {
                            buffEffectList[check.data.id].StopEffect(check.data.lv);
                        }

                        deleteList.Add(check.data.id);
                    }
                }

                if (deleteList.Count > 0)
                {
                    foreach (int id in deleteList)
                    {
                        buffList.Remove(id);
                    }

                    deleteList.Clear();
                    CalcStat();
                }        
        }
    }

    public void OnSkillUse(int skillID)
    {
        Data_SKILL skillData = PlayerData.curCharacter.skillSystem.GetSkillData(skillID);
        if (skillData == null)
            return;

        // Only type 2 skills are buffs; every other type returns here without effect.
        if (skillData.type != 2)
            return;

        if (buffList.ContainsKey(skillID))
        {
            // TimeCheck is a struct, so the modified copy must be stored back into the dictionary
            // for the new end time to take effect. Recasting a buff resets its timer to the full
            // duration and swaps in the latest skill data.
            TimeCheck check = buffList[skillID];
            check.data = skillData;
            check.endTime = Time.realtimeSinceStartup + skillData.duration;
            buffList[skillID] = check;
        }
        else
        {
            TimeCheck check = new TimeCheck();
            check.data = skillData;
            check.endTime = Time.realtimeSinceStartup + skillData.duration;
            buffList.Add(skillID, check);
        }

        if (buffEffectList.ContainsKey(skillID))
        {
            buffEffectList[skillID].StartEffect(skillData.lv);
        }

        CalcStat();
    }

    private void CalcStat()
    {
        // Totals are rebuilt from zero out of the active buffs each time, so removing a buff only
        // needs a recalculation. Knockback, add_maxHp and the event bonuses are reset here but
        // never summed.
        this.str = 0;
        this.con = 0;
        this.addDamage = 0;
        this.addDefense = 0;
        this.knockback = 0f;
        this.attackSpeed = 0f;
        this.piercingChance = 0f;

        this.add_maxHp = 0;
        this.add_event_magnetic = 0f;
        this.add_event_super = 0f;

        foreach(TimeCheck check in buffList.Values)
        {
            Data_SKILL skillData = buffList[check.data.id].data;
            this.str += skillData.add_str;
            this.con += skillData.add_con;
            this.addDamage += skillData.add_damage;
            this.addDefense += skillData.add_defense;
            this.piercingChance += skillData.add_piercingChance;
            this.attackSpeed += skillData.add_attackSpeed;
        }
    }


    /// <summary>
    /// One active buff: the skill's table row and the real-time second at which it expires.
    /// </summary>
    public struct TimeCheck
    {
        public Data_SKILL data;
                
        public float endTime;
    }

}
