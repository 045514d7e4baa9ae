/*
 * Drives the in-game skill buttons, with three press handlers. Init hides every slot, marks each
 * one usable and clears its cooldown overlay, then shows one slot per skill using a sprite named
 * from the skill ID. A press goes through useSkill, which needs a filled, enabled slot and enough
 * SP. OnSkillUse recolors the slots by SP and starts the coolTime coroutine, which disables the
 * slot until the cooldown ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UI_SkillSlotEvent : MonoBehaviour {

	
	public static UI_SkillSlotEvent instance;
	
	public UISlicedSprite[] skillSlot;
	public Transform[] skillSlotCooTime;
	
	private List<Data_SKILL> skillList;
	private List<bool> enableList = new List<bool>();
	
	void Awake() {
		instance = this;
	}
	
	public void Init(List<Data_SKILL> _skillList) {
		skillList = _skillList;
		
		enableList.Clear();
		
		for(int _i=0;_i<this.skillSlot.Length;_i++) {
			this.skillSlot[_i].gameObject.SetActiveRecursively(false);
			this.enableList.Add(true);
			this.skillSlotCooTime[_i].transform.localScale = Vector3.zero;
			
		}
		
		
		// Slot i shows skill i, so the skill list must be no longer than the slot arrays.
		for(int _i=0;_i<skillList.Count;_i++) {
			this.skillSlot[_i].gameObject.SetActiveRecursively(true);
			this.skillSlot[_i].spriteName = "skill_" + skillList[_i].id.ToString();
		}
	}

	public void OnSkillSlot1_Press() {
		useSkill( 0 );
	}
	public void OnSkillSlot2_Press() {
		useSkill( 1 );
	}
	public void OnSkillSlot3_Press() {
		useSkill( 2 );
	}
	
	private void useSkill( int slotID ) {
		if (skillList.Count <= slotID) return;
		if (enableList[slotID]==false) return;
		if (GameManager.player.curSP < skillList[slotID].useSP) return;
		GameManager.player.UseSkill(skillList[slotID].id);
		
	}
	
	
	public int findSlot(int skillID) {
		for(int _i=0;_i<skillList.Count;_i++) {
			if(skillID == skillList[_i].id) return _i;

		}
		return -1;
	}
	
	public void OnSkillUse(int skillID) {
		int _slot = findSlot(skillID);
		// A skill that sits in no slot starts no cooldown.
		if (_slot==-1) return;
		UpdateState();
		
		Data_SKILL data = PlayerData.curCharacter.skillSystem.GetSkillData(skillID);
		StartCoroutine (coolTime(data, _slot));
	}


	public void UpdateState() {
		for( int _i=0;_i<skillList.Count;_i++) {
			if (GameManager.player.curSP < skillList[_i].useSP) {
				// Red marks a slot whose skill costs more SP than the player now has.
				this.skillSlot[_i].color = Color.red;
			}
			else {
				this.skillSlot[_i].color = Color.white;
			}
		}
	}
	
	private IEnumerator coolTime( Data_SKILL data, int slotID ) {
		enableList[slotID] =false;	
		float _cooltime = 0.0f;
		float _totalCooltime = data.cooltime;
		
		decreaseCoolTime_By_Pet(ref _totalCooltime);
		
		while(true) {
			yield return new WaitForSeconds(0.1f);
			_cooltime += 0.1f;
			
			// The overlay height shrinks from full to zero: with a total of 2.0 s, the rate is
			// 0.75 after 0.5 s.
			float _rate  = 1.0f- _cooltime / _totalCooltime;
			_rate = Mathf.Clamp(_rate,0.0f,1.0f);
			skillSlotCooTime[slotID].transform.localScale = new Vector3( 1,_rate,1);
			

			// Elapsed time grows in 0.1 s steps, so the slot is re-enabled on the first step past
			// the total.
			if(_totalCooltime < _cooltime) {
								break;
			}
		}
		enableList[slotID] =true;
		UpdateState();
	}
	

	
	private void decreaseCoolTime_By_Pet(ref float cooltime) {
		if(null != GameManager.player.pet) {
			// With a pet, the cooldown is shortened by the pet table's special_coolTimeDown before
			// counting starts.
			cooltime = cooltime - DataManager.TABLE_PET[GameManager.player.pet.petID].special_coolTimeDown;
		}
	}
}
