/*
 * Shows the current character's four equipment slots and opens the equipment-change dialog for a
 * chosen slot. Unlike the other dialogs, Awake leaves this one visible. UpdateUI_EquipSlot reads
 * the slot item IDs from PlayerData.curCharacter. A slot ID of 0 or less hides that icon. A
 * positive ID shows the icon and sets its sprite name from the ID. The static Show and Hide do
 * nothing until an instance has run Awake.
 */
using UnityEngine;

public class UI_DLG_Equip : MonoBehaviour {
	
	public static UI_DLG_Equip instance;
	
	/// <summary>
	/// Needs at least four entries, because UpdateUI_EquipSlot indexes 0 to 3 directly.
	/// </summary>
	public UISlicedSprite[] equipSlotIconList;	// 0:武器, 1:战斗服, 2:戒指, 3:项链.
	
	
	void Awake() {
		instance = this;	
		transform.localPosition = Vector3.zero;
		gameObject.SetActiveRecursively(true);
	}
	
	public void UpdateUI_EquipSlot() {
		
		// 무기.
		if (PlayerData.curCharacter.slot_weapon > 0) {
			equipSlotIconList[0].gameObject.SetActiveRecursively(true);
			// For example, a slot_weapon of 1203 selects the sprite "item_1203".
			equipSlotIconList[0].spriteName = "item_" + PlayerData.curCharacter.slot_weapon.ToString();
		} else {
			equipSlotIconList[0].gameObject.SetActiveRecursively(false);
		}
			
		// 전투복.
		if (PlayerData.curCharacter.slot_body > 0) {
			equipSlotIconList[1].gameObject.SetActiveRecursively(true);
			equipSlotIconList[1].spriteName = "item_" + PlayerData.curCharacter.slot_body.ToString();
		} else {
			equipSlotIconList[1].gameObject.SetActiveRecursively(false);
		}
		
		// 반지.
		if (PlayerData.curCharacter.slot_ring > 0) {
			equipSlotIconList[2].gameObject.SetActiveRecursively(true);
			equipSlotIconList[2].spriteName = "item_" + PlayerData.curCharacter.slot_ring.ToString();
		} else {
			equipSlotIconList[2].gameObject.SetActiveRecursively(false);
		}
		
		// 목걸이.
		if (PlayerData.curCharacter.slot_amulet > 0) {
			equipSlotIconList[3].gameObject.SetActiveRecursively(true);
			equipSlotIconList[3].spriteName = "item_" + PlayerData.curCharacter.slot_amulet.ToString();
		} else {
			equipSlotIconList[3].gameObject.SetActiveRecursively(false);			
		}
		
	}
	
	public static void Show() {
		// instance is set only in Awake, so calls made before that are ignored.
		if (null== instance) return;
		instance.gameObject.SetActiveRecursively(true);
	}
	
	public static void Hide() {
		if (null== instance) return;
		instance.gameObject.SetActiveRecursively(false);
	}
	
	private void OnClose() {
		Hide();
	}
	
	private void OnEquipChange_Weapon() {
		// Each handler passes its slot's EQUIP_TYPE to the shared change dialog as an int.
		UI_DLG_EquipChange.instance.Show( (int)EQUIP_TYPE.WEAPON );
	}
	private void OnEquipChange_Armor() {
		UI_DLG_EquipChange.instance.Show( (int)EQUIP_TYPE.BODY );
	}
	private void OnEquipChange_Ring() {
		UI_DLG_EquipChange.instance.Show( (int)EQUIP_TYPE.RING );
	}
	private void OnEquipChange_Amulet() {
		UI_DLG_EquipChange.instance.Show( (int)EQUIP_TYPE.AMULET );
	}
}
