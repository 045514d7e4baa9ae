/*
 * Singleton map-selection dialog that starts hidden at its parent's origin. Show activates it and
 * re-runs Init on every act unit, so each unit's lock state reflects current progress.
 */
using UnityEngine;

public class UI_DLG_SelectMap : MonoBehaviour {

	public static UI_DLG_SelectMap	instance;

	[SerializeField]
	UI_DLG_SelectMap_ActUnit[] 		actList;



	#region System_Functions

	void Awake() {

		instance 							= this;
		transform.localPosition				= Vector3.zero;
		gameObject.SetActive( false );
	}

	public void Show() {

		gameObject.SetActive( true );

		foreach( UI_DLG_SelectMap_ActUnit unit in actList ) {

			unit.Init();
		}
	}

	public void Close() {

		gameObject.SetActive( false );
	}

	#endregion System_Functions
}
