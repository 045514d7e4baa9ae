/*
 * Runs active skills. Init hands the learned skills to the skill slot UI, attack skills (type 1)
 * first and buffs (type 2) after. skillUse performs one cast as a coroutine: it checks the lock,
 * skill object, usability and SP, then pays SP, freezes game speed and dims the background. It
 * then fires the skill object for type 1, passes the skill to PlayerBuff, and restores speed and
 * colour 1.8 s after the cast began.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerSkill : MonoBehaviour
{
    public ParticleSystem effect_StartSkill;
    public PlayerSkillObject[] skillObjectList;

    private Dictionary<int, PlayerSkillObject> skills = new Dictionary<int, PlayerSkillObject>();

    private bool useSkill = false;

    void Awake()
    {
        skillObjectList = GetComponentsInChildren<PlayerSkillObject>();
        
        foreach (PlayerSkillObject skill in skillObjectList)
        {
            // Skill objects are keyed by skillID; a duplicate id would make Dictionary.Add throw.
            skills.Add(skill.skillID, skill);
        }
    }

    public void Init()
    {
        // Two passes put type 1 skills before type 2 in the list the UI receives; other types and
        // skills with no table data are left out.
        List<Data_SKILL> skillList = new List<Data_SKILL>();

        foreach (Skill skillData in PlayerData.curCharacter.skillSystem.skillList.Values)
        {
            Data_SKILL tableData = PlayerData.curCharacter.skillSystem.GetSkillData(skillData.id, skillData.lv);

            if (tableData == null)
                continue;

            if (tableData.type != 1)
                continue;

            skillList.Add(tableData);
        }

        foreach (Skill skillData in PlayerData.curCharacter.skillSystem.skillList.Values)
        {
            Data_SKILL tableData = PlayerData.curCharacter.skillSystem.GetSkillData(skillData.id, skillData.lv);

            if (tableData == null)
                continue;

            if (tableData.type != 2)
                continue;

            skillList.Add(tableData);
        }

        if (null != UI_SkillSlotEvent.instance)
        {
            UI_SkillSlotEvent.instance.Init(skillList);
        }
    }

    public IEnumerator skillUse(int skillID)
    {
        // useSkill blocks a second cast until the current one finishes.
        if (useSkill)
            yield break;

        // Only skills with a matching child PlayerSkillObject can be cast, buff skills included.
        if (!skills.ContainsKey(skillID))
            yield break;

        if (!PlayerData.curCharacter.skillSystem.CanUse(skillID.ToString()))
            yield break;

        Data_SKILL dataSkill = PlayerData.curCharacter.skillSystem.GetSkillData(skillID);

        if (dataSkill.useSP > GameManager.player.curSP)
        {
            Debug.LogWarning("Not Enought SP");
            yield break;
        }

        AudioController.Play("player_skill_start");
        GameManager.player.curSP -= dataSkill.useSP;
        this.useSkill = true;

        int skillLV = PlayerData.curCharacter.skillSystem.GetSkill(skillID.ToString()).lv;

        effect_StartSkill.Play();

        // The current background colour is saved so it can be restored when the cast ends.
        Color bgColor = BGManager.instance.currentColor;

        GameManager.instance.SetGameSpeedScale(0f);
        BGManager.instance.ChangeColor(new Color(0.2f, 0.2f, 0.2f, 1f));
        
        yield return new WaitForSeconds(0.5f);

        GameManager.player.parts.PlayAnimSkill();

        if (dataSkill.type == 1)
        {
            this.skills[skillID].Shot(skillLV);
        }
        

        UI_SkillSlotEvent.instance.OnSkillUse(skillID);
        // PlayerBuff ignores non-buff skills, so this call starts a buff only for type 2.
        GameManager.player.buff.OnSkillUse(skillID);

        UI_PlayerInfo.instance.UpdateSP(GameManager.player.curSP, PlayerData.curCharacter.stat_maxSp);
        UI_PlayerInfo.instance.UpdateHP(GameManager.player.curHP, PlayerData.curCharacter.stat_maxHp);

        yield return new WaitForSeconds(1.3f);

        GameManager.instance.SetGameSpeedScale(1f);
        BGManager.instance.ChangeColor(bgColor);
        useSkill = false;
    }
}
