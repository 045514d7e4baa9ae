/*
 * Shows a two-skill panel: it activates the panel, then fills the first two child skill slot infos
 * from the given IDs. A slot whose ID is zero or less stays hidden.
 */
using UnityEngine;

public class UI_DLG_Character_SlotInfo : MonoBehaviour {
	
	public UI_DLG_Character_SlotInfo()
	{	
	}
	
	public void Start() {}
	
	public void Create(int _skill_id1, int _skill_id2) {
		this.gameObject.active = true;
		
		UI_DLG_Skill_SlotInfo[] _info = GetComponentsInChildren<UI_DLG_Skill_SlotInfo>();
		
		for(int _i=0; _i< _info.Length; _i++)
		{
			// Each slot is hidden first, so only a positive ID turns it back on.
			_info[_i].gameObject.SetActiveRecursively(false);
			
			if(0 == _i)
			{
				if (_skill_id1 > 0)
				{
					_info[_i].gameObject.SetActiveRecursively(true);
					_info[_i].Create(_skill_id1);
				}
			}
			else if(1 == _i)
			{
				if (_skill_id2 > 0) 
				{
					_info[_i].gameObject.SetActiveRecursively(true);
					_info[_i].Create(_skill_id2);
				}
			}
			else
			{
				break;
			}
		}
	}
}
