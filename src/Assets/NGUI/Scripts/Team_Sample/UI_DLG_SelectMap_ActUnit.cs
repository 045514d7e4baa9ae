/*
 * One act button in the map dialog. Init asks the stage system whether its category is open, then
 * sets the colour, the lock icon and the localized act name. Clicking an open act closes the map
 * dialog and opens the start dialog for that category, and clicking a locked act does nothing.
 */
using UnityEngine;

public class UI_DLG_SelectMap_ActUnit : MonoBehaviour {

	[SerializeField]
	Color 			colorEnable;
	[SerializeField]
	Color 			colorDisable;
	[SerializeField]
	UISprite 		lockImage;
	[SerializeField]
	UISprite		actImage;
	[SerializeField]
	UILabel			actName;
	[SerializeField]
	int				stage_CategoryNum;



	bool			_enable;
	


	Data_STAGE		data_Stage;

	#region System_Functions

	#endregion System_Functions



	public int StageCategoryNum {

		get { return stage_CategoryNum; }
	}

	public void Init() {

		_enable				= PlayerData._stageSystem.IsOpenCategory( stage_CategoryNum );
		
		UpdateUI();
	}

	void UpdateUI() {

		actImage.color		= _enable ? colorEnable : colorDisable;
		lockImage.gameObject.SetActive( !_enable );

		actName.text		= DataManager.GetString( "IDS_ACT_NAME_" + stage_CategoryNum );
	}

	void OnButtonClick() {

		if( !_enable )
			return;

		UI_DLG_SelectMap.instance.Close();
		UI_DLG_StartGame.instance.Show( stage_CategoryNum );
	}
}
