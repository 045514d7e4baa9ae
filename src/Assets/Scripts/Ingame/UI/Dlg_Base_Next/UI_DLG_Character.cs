/*
 * Builds the character dialog's passive skill list. Awake records the grid's starting position and
 * hides the dialog. Show clears the grid and collects the passive skills open to the current job,
 * then adds them two per slot through AddItem. Finally it re-lays out the grid and puts it back at
 * its recorded position, so each opening starts scrolled to the top.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_DLG_Character : MonoBehaviour {
	
	public static UI_DLG_Character instance;
	
	public Vector3 scrollGridInitPos;
	public UIGrid scrollGrid;
	public GameObject skillSlotItem;
	
	void Awake() {
		instance = this;
		transform.localPosition = Vector3.zero;
		
		// Captured before anything is added, so Show can restore it after every rebuild.
		this.scrollGridInitPos = this.scrollGrid.transform.localPosition;
		
		
		gameObject.SetActiveRecursively(false);
	}
	
	public void Show() {
		gameObject.SetActiveRecursively(true);
		
		
		// 초기화
		int _max = this.scrollGrid.transform.childCount;
		for (int _i=0;_i<_max;_i++) {
			// DestroyImmediate removes the child at once, so index 0 always holds the next
			// remaining child.
			DestroyImmediate( this.scrollGrid.transform.GetChild(0).gameObject );
		}
		
		if (this.scrollGrid.transform.childCount==0) {
			
			int _curJob = PlayerData.curCharacter.job;
			List<int> _skillList = new List<int>();
			
			foreach( KeyValuePair<int , Dictionary<int, Data_SKILL>> _kv in DataManager.TABLE_SKILL ) {
				// Only the level-1 entry ([1]) of each skill is checked; a limit_job of 0 means
				// any job can use the skill.
				if((_kv.Value[1].limit_job==0) || (_kv.Value[1].limit_job==_curJob)) {
					if(_kv.Value[1].type == (int)SkillSystem.TYPE_SKILL.PASSIVE) {
						_skillList.Add( _kv.Key );
					}
				}
			}
			int _skillID_1=-1;
			int _skillID_2=-1;
			
			// Pairs skills two per slot in table enumeration order; with 5 skills this makes slots
			// (s1,s2), (s3,s4), (s5,-1).
			for( int _i=0; _i<_skillList.Count;_i+=2) {
				_skillID_1 = _skillList[_i];
				_skillID_2 = -1;
				
				if(_i+1 < _skillList.Count)  _skillID_2 = _skillList[_i+1];
				
				AddItem( _skillID_1, _skillID_2 );
			}
			
			scrollGrid.Reposition();
			this.scrollGrid.transform.localPosition = this.scrollGridInitPos;
		}
	}
	
	private void OnClose() {
		gameObject.SetActiveRecursively(false);
	}
	
	public void AddItem( int skillID_1, int skillID_2 ) {
		GameObject _slot = Instantiate( skillSlotItem ) as GameObject;
		_slot.SetActiveRecursively(true);
		// Create gets its data before the slot is parented to the grid.
		_slot.GetComponent<UI_DLG_Character_SlotInfo>().Create(skillID_1, skillID_2);
		
		_slot.transform.parent = scrollGrid.transform;
		// Scale and position are reset after parenting, and scrollGrid.Reposition in Show then
		// lays the slots out.
		_slot.transform.localScale = this.skillSlotItem.transform.localScale;
		_slot.transform.localPosition = Vector3.zero;
		
	}
}
