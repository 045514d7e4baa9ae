/*
 * Spawns a pet model for display. CreateModel scans the player's pet prefabs for the first one
 * whose petID matches, instantiates it under posPivot at zero offset and unit scale, and moves it
 * and its children onto the GUI layer.
 */
using UnityEngine;

public class UI_DLG_Pet_RenderTexture : MonoBehaviour {

	public GameObject 	rtCameraObject;
	public UITexture	uiTexture;
	public Transform	posPivot;

	RenderTexture 		rtTexture;

	void Start() {

	}

	public void CreateModel( int id ) {

		foreach( Pet model in PlayerData.instance.petsPrefab )
		{
			if( id == model.petID ) {
				
				GameObject resource 		= Instantiate( model.gameObject ) as GameObject;
				resource.transform.parent 	= posPivot;
				resource.transform.localPosition= Vector3.zero;
				resource.transform.localScale	= Vector3.one;
				
				GameObjectUtils.ChangeLayerChild( resource, LayerMask.NameToLayer( "GUI" ) );
				
				break;
			}
		}
	}
}
