/*
 * Keeps one Character per job, keyed by the job number as a string, and unlocks one as the current
 * character with starting gear.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSystem
{
	public int curCharacterJob;

	public Dictionary<string, Character> charList = new Dictionary<string, Character>();

	public Character curCharacter {
		get{
			// Throws KeyNotFoundException unless CheckCharacter has already added the key for
			// curCharacterJob.
			return charList[curCharacterJob.ToString()];
		}
	}

	public void CheckCharacter () {

		foreach(int job in DataManager.TABLE_STAT.Keys) {
			if(!charList.ContainsKey(job.ToString())) {

				Character data = new Character();
				data.job = job;
				data.exp = 0;
				data.lv = 1;
				data.locked = true;
				charList.Add(job.ToString(), data);
			}
		}
	}

	public void CreateCharacter(int job)
	{
		Character charData = charList[job.ToString()];
		charData.locked = false;
		
		this.curCharacterJob = job;

		// The same item ids go into the shared inventory, so the equipped slots match owned items.
		charData.slot_weapon = 11001;
		charData.slot_body = 13001;
		PlayerData.inventory.AddItem("11001", 1);
		PlayerData.inventory.AddItem("13001", 1);

		if(job == 1) {
			charData.skillSystem.LearnSkill("1001");
		}
		if(job == 2) {
			charData.skillSystem.LearnSkill("1011");
		}
	}	
}
