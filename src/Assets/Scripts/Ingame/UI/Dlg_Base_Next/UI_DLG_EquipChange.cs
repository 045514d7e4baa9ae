/*
 * Builds a scrolling list of equipment slots for one equipment type. Awake sets the static
 * instance, saves the grid's starting position and hides the dialog. Show clears the grid, then
 * walks the item table and calls AddItem for each item with a job limit of zero or the current job
 * and an equip entry of the requested type. AddItem instantiates a slot under the grid and records
 * it in slotList, which UpdateUI_AllSlot refreshes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_DLG_EquipChange : MonoBehaviour {
	public static UI_DLG_EquipChange instance;
	
	public UIGrid scrollGrid;
	
	public Vector3 scrollGridInitPos;
	
	public GameObject itemSlotItem;
	
	public List<UI_DLG_EquipChange_SlotInfo> slotList = new List<UI_DLG_EquipChange_SlotInfo>();
	
	void Awake() {
		instance = this;
		scrollGridInitPos = this.scrollGrid.transform.localPosition;
		
		transform.localPosition = Vector3.zero;
		gameObject.SetActiveRecursively(false);
	}
	
	public void Hide() {
		if (null== instance) return;
		instance.gameObject.SetActiveRecursively(false);
	}
	
	public void Show( int itemType ) {
		gameObject.SetActiveRecursively(true);
		

		// 초기화
		int _max = this.scrollGrid.transform.childCount;
		// DestroyImmediate removes the child at once, so index 0 is taken on each pass. The count
		// is read beforehand because childCount shrinks as children go.
		for (int _i=0;_i<_max;_i++) {
			DestroyImmediate( this.scrollGrid.transform.GetChild(0).gameObject );
		}
		slotList.Clear();
			
		int _curJob = PlayerData.curCharacter.job;
		
		foreach( KeyValuePair<int , Data_ITEM> _kv in DataManager.TABLE_ITEM ) {
			if((_kv.Value.limit_job==0) || (_kv.Value.limit_job==_curJob)) {
		
				// Items without an equip entry are skipped, so only equipment can reach the type
				// check.
				if (DataManager.TABLE_ITEM_EQUIP.ContainsKey(_kv.Value.id) == false ) continue;
				Data_ITEM_EQUIP _equip = DataManager.TABLE_ITEM_EQUIP[_kv.Value.id];
	
				if (null == _equip) {
					Debug.LogError("ERROR equip id = " + _kv.Value.id.ToString());
				} else {
					if (_equip.equiptype == itemType) {
						AddItem( _kv.Key);	
					}
				}
			}
		}
		 
		
		scrollGrid.Reposition();
		// Puts the grid back at the position saved in Awake, so a rebuilt list starts where it
		// first was.
		this.scrollGrid.transform.localPosition = this.scrollGridInitPos;
		
		
	}
	
	private void OnClose() {
		gameObject.SetActiveRecursively(false);
	}
	
	public void AddItem( int itemID ) {
		GameObject _info = Instantiate( itemSlotItem ) as GameObject;
		UI_DLG_EquipChange_SlotInfo _infoScript = _info.GetComponent<UI_DLG_EquipChange_SlotInfo>();
		_infoScript.Create( itemID );
		
		_info.transform.parent = scrollGrid.transform;
		_info.transform.localPosition = Vector3.zero;
		_info.transform.localScale = this.itemSlotItem.transform.localScale;
		
		this.slotList.Add(_infoScript);
	}
	
	public void UpdateUI_AllSlot() {
		
		foreach (UI_DLG_EquipChange_SlotInfo info in this.slotList) {
			info.UpdateUI();		
		}
	}
}
