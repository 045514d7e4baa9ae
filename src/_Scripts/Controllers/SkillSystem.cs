/*
 * Records learned skills and their levels, keyed by skill id string, and resolves them to rows of
 * DataManager.TABLE_SKILL, which is nested by skill id and then by level. LearnSkill without a
 * level raises a learned skill by one, or starts a new one at level 1. The level overload writes
 * only a level that exists in the table.
 */
using UnityEngine;
using System.Collections.Generic;


public class SkillSystem
{
    // 스킬 테이블의 type
    public enum TYPE_SKILL { PASSIVE = 3 }

    //-----------------------------------------
    // 배운 스킬 정보
    // key : skill sn
    public Dictionary<string, Skill> skillList = new Dictionary<string, Skill>();

    //-----------------------------------------
    public bool IsExist(string skillID)
    {
        return skillList.ContainsKey(skillID);
    }

    //-----------------------------------------
    public Skill GetSkill(string skillID)
    {
        if (!IsExist(skillID))
        {
            return null;
        }
        return skillList[skillID];
    }

    //-----------------------------------------
    public Data_SKILL GetSkillData(int nSkillID)
    {
        Skill skill = GetSkill(nSkillID.ToString());

        if (skill == null)
        {
            return null;
        }

        // Uses the learned level, so an unlearned skill returns null without logging, while a
        // learned skill with no table row logs an error.
        return GetSkillData(nSkillID, skill.lv);
    }

    //-----------------------------------------
    public Data_SKILL GetSkillData(int nSkillID, int nSkillLV)
    {
        if (!DataManager.TABLE_SKILL.ContainsKey(nSkillID))
        {
            Debug.LogError("SkillSystem: Error skill ID : " + nSkillID);
            return null;
        }

        if (!DataManager.TABLE_SKILL[nSkillID].ContainsKey(nSkillLV))
        {
            Debug.LogError("SkillSystem : Error skill ID : " + nSkillID + " LV : " + nSkillLV);
            return null;
        }

        return DataManager.TABLE_SKILL[nSkillID][nSkillLV];
    }

    //-----------------------------------------
    public void LearnSkill(string skillID)
    {
        int nSkillLV = 1;

        Skill skill = GetSkill(skillID);
        if (skill != null)
        {
            // E.g. a skill at level 2 is requested at level 3; if the table has no level 3, the
            // overload logs an error and the skill stays at 2.
            nSkillLV = skill.lv + 1;
        }

        LearnSkill(skillID, nSkillLV);
    }

    //-----------------------------------------
    public void LearnSkill(string skillID, int lv)
    {
        // int.Parse throws FormatException for a non-numeric id before any table check runs.
        int nSkillID = int.Parse(skillID);

        if (!DataManager.TABLE_SKILL.ContainsKey(nSkillID))
        {
            Debug.LogError("SkillSystem->AddSkill : Error skill ID : " + skillID);
            return;
        }
        if (!DataManager.TABLE_SKILL[nSkillID].ContainsKey(lv))
        {
            Debug.LogError("SkillSystem->AddSkill : Error skill ID : " + skillID + " LV : " + lv);
            return;
        }

        if (!skillList.ContainsKey(skillID))
        {
            Skill skill = new Skill();
            skill.id = nSkillID;
            skill.lv = lv;
            skillList.Add(skillID, skill);
        }
        else
        {
            // Sets the level instead of adding to it, so this overload can also lower a level or
            // repeat the current one.
            skillList[skillID].lv = lv;
        }
    }

    //-----------------------------------------
    public bool CanUse(string skillID)
    {
        Skill skill = GetSkill(skillID);
        if (skill == null)
        {
            return false;
        }
        // Here, usable means learned; neither the level nor the table data is consulted.
        return true;
    }


}
