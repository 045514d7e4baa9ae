using UnityEngine;

public class UI_DLG_Pet_IncubatingSlot : MonoBehaviour 
{
	#region Inspector Private Data
	public UI_DLG_Pet_IncubatingSlotGrade[] slotList;
	#endregion
	
	public void Start()
	{
		// 아랫쪽 패널 제거, 드래그 없는 구조라서, 위치만 맞추기 위해 사용했음
		Destroy( GetComponent<UIPanel>() );
	}
	
	public void UpdateUI()
	{
		foreach ( UI_DLG_Pet_IncubatingSlotGrade slot in slotList )
		{
			slot.UpdateUI();	
		}
	}
}
