/*
 * Builds the pet dialog's scrolling grid. It has the incubator slot first, then one slot per egg
 * that is incubating, then one slot per pet that has a pet-table entry. Awake records the grid's
 * starting position, which Show restores. Each rebuild runs as a coroutine that takes the
 * incubator off the grid, waits for the end of the frame, clears the grid's children and adds
 * everything back.
 */
using UnityEngine;
using System.Collections;

public class UI_DLG_Pet : MonoBehaviour 
{
	public static UI_DLG_Pet	instance;
	
	public Vector3				scrollGridInitPos;
	public UIGrid				scrollGrid;
	public GameObject			slotPetPrefab;
	public GameObject			slotEggPrefab;
	public UI_DLG_Pet_IncubatingSlot	slotIncubator;
	
	void Awake()
	{
		instance = this;
		
		transform.localPosition = Vector3.zero;
		
		// Cached before the object is deactivated so Show can scroll the grid back to its starting
		// position.
		scrollGridInitPos = scrollGrid.transform.localPosition;
		
		gameObject.SetActiveRecursively( false );
	}
	
	public void Show()
	{
		gameObject.SetActiveRecursively( true );
		scrollGrid.transform.localPosition = scrollGridInitPos;
		
		// StartCoroutine runs updateAllSlot only as far as its first yield, so the reset below
		// happens before the slots are rebuilt.
		UpdateAllSlot();
		
		// 항상 위치 초기화
		scrollGrid.transform.localPosition = scrollGridInitPos;
	}
	
	private void OnClose()
	{
		gameObject.SetActiveRecursively( false );
	}
	
	public void AddPet( MyPet petInfo )
	{
		GameObject obj = Instantiate( slotPetPrefab ) as GameObject;
		
		// Create runs before the slot is parented; the prefab's scale is copied again because the
		// new object is placed under the grid.
		obj.GetComponent<UI_DLG_Pet_PetSlotInfo>().Create( petInfo );
		
		obj.transform.parent        = scrollGrid.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale    = slotPetPrefab.transform.localScale;
	}
	
	public void AddEgg( MyEgg eggInfo )
	{
		GameObject obj = Instantiate( slotEggPrefab ) as GameObject;
		
		obj.GetComponent<UI_DLG_Pet_EggSlotInfo>().Create( eggInfo );
		
		obj.transform.parent        = scrollGrid.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale    = slotEggPrefab.transform.localScale;
	}
	
	private void OnEggDlgOpen()
	{		
	}
	
	// 슬롯들을 갱신해줌
	public void UpdateAllSlot()
	{
		StartCoroutine( updateAllSlot() );	
	}
	
	private IEnumerator updateAllSlot()
	{
		// Detaching the incubator keeps RemoveAllChild from taking it with the other slots; it is
		// put back as the grid's first child.
		slotIncubator.transform.parent = null;
		yield return new WaitForEndOfFrame();
		TransformUtils.RemoveAllChild( scrollGrid.gameObject );
		
		slotIncubator.transform.parent              = scrollGrid.transform;
		slotIncubator.transform.localPosition       = Vector3.zero;
		slotIncubator.transform.localScale          = slotEggPrefab.transform.localScale;
		
		slotIncubator.UpdateUI();
		
		foreach ( MyEgg egg in PlayerData.eggSystem.eggIncubatingList )
		{
			if ( false == egg.incubating ) { continue; }
			
			AddEgg( egg );
		}
		// Reposition is called after the eggs are added and again after the pets.
		scrollGrid.Reposition();
		
		foreach ( MyPet pet in PlayerData.petSystem.petList.Values )
		{
			if ( false == DataManager.TABLE_PET.ContainsKey( pet.id ) ) { continue; }
			
			AddPet( pet );
		}
		scrollGrid.Reposition();
	}
}
