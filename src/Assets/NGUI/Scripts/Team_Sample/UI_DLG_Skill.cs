/*
 * Singleton skill dialog that rebuilds its list each time it is shown. Show clears the grid, then
 * adds a slot for each skill table entry that the current character's job can use and whose entry
 * at index 1 has type 1 or 2. It then repositions the grid and resets its scroll. AddItem
 * instantiates the slot prefab, fills it through Create and parents it to the grid.
 */
using UnityEngine;

public class UI_DLG_Skill : MonoBehaviour {

	public static UI_DLG_Skill	instance;


	public Vector3				scrollGridInitPos;
	public UIGrid				scrollGrid;
	
	public GameObject			skillSlotItem;



	#region System_Functions

	void Awake() {

		instance 							= this;
		transform.localPosition				= Vector3.zero;
		// The grid's starting position is captured once, so each Show can scroll the list back to
		// the top.
		scrollGridInitPos					= scrollGrid.transform.localPosition;

		gameObject.SetActiveRecursively( false );
	}

	public void Show() {
		
		gameObject.SetActiveRecursively( true );
		
		// 스킬 갯수 0개로부터 갯수 채우기 (무조건 채운다)
		int cnt				= scrollGrid.transform.childCount;
		// The count is read first because childCount shrinks as slots are removed.
		// DestroyImmediate removes child 0 at once, so the next child becomes index 0.
		for( int i = 0; i < cnt; i++ )
			Object.DestroyImmediate( scrollGrid.transform.GetChild( 0 ).gameObject );
		
		if( scrollGrid.transform.childCount == 0 )
		{
			int curJob				= PlayerData.curCharacter.job;
			foreach( var item in DataManager.TABLE_SKILL )
			{
				// A limit_job of 0 lets any job use the skill; otherwise it must equal the current
				// job.
				if( 0 == item.Value[1].limit_job
					|| curJob == item.Value[1].limit_job )
				{
					if( item.Value[1].type == 1 || item.Value[1].type == 2 ) {
						AddItem( item.Key );
					}
				}
			}

			scrollGrid.Reposition();
			scrollGrid.transform.localPosition		= scrollGridInitPos;
		}
	}

	void OnClose() {
		
		gameObject.SetActiveRecursively( false );
	}

	#endregion System_Functions



	public void AddItem( int skillID ) {

		GameObject tempObj			= Instantiate( skillSlotItem ) as GameObject;
		tempObj.GetComponent<UI_DLG_Skill_SlotInfo>().Create( skillID );
		tempObj.transform.parent 	= scrollGrid.transform;
		tempObj.transform.localPosition		= Vector3.zero;
		tempObj.transform.localScale		= skillSlotItem.transform.localScale;
	}
}
