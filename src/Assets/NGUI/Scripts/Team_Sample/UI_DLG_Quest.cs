/*
 * Shows the running quests as a scroll list of slots. Awake registers the singleton, records the
 * grid's start position and hides the dialog. Each Show clears the old slots and adds one per
 * running quest found in TABLE_QUEST.
 */
using UnityEngine;

public class UI_DLG_Quest : MonoBehaviour {
	
	public static UI_DLG_Quest	instance;


	public Vector3				scrollGridInitPos;
	public UIGrid				scrollGrid;
	
	public GameObject			slotItemPrefab;



	#region System_Functions

	private void Awake() {
				
		instance 							= this;
		transform.localPosition				= Vector3.zero;
		scrollGridInitPos					= scrollGrid.transform.localPosition;
		
		gameObject.SetActiveRecursively( false );
	}
	
	public void Show() {

		gameObject.SetActiveRecursively( true );

		// 기존 퀘스트 슬롯 제거
		int cnt				= scrollGrid.transform.childCount;
		// DestroyImmediate removes each child at once, so index 0 is always the next remaining
		// child.
		for( int i = 0; i < cnt; i++ )
			Object.DestroyImmediate( scrollGrid.transform.GetChild( 0 ).gameObject );
		scrollGrid.transform.localPosition = scrollGridInitPos;
		
		if( scrollGrid.transform.childCount == 0 )
		{
			foreach( Quest_Running running in PlayerData.quest.runningList.Values ) {

				if( DataManager.TABLE_QUEST.ContainsKey( running.id ) == false )
					continue;

				AddItem( running.id );
			}
			scrollGrid.Reposition();
			scrollGrid.transform.localPosition = scrollGridInitPos;
		}
	}

	void OnClose() {
		
		gameObject.SetActiveRecursively( false );
	}

	#endregion System_Functions



	public void AddItem( int questID ) {

		GameObject tempObj			= Instantiate( slotItemPrefab ) as GameObject;
		tempObj.GetComponent<UI_DLG_Quest_SlotInfo>().CreateRunning( questID );
		tempObj.transform.parent 	= scrollGrid.transform;
		tempObj.transform.localPosition		= Vector3.zero;
		// Reparenting keeps the world transform, so local scale is reset to the prefab's to undo
		// the parent's scale.
		tempObj.transform.localScale		= slotItemPrefab.transform.localScale;
	}
}
