/*
 * Drives the lobby's character carousel. Init spawns a GUI-layer model for each job key in
 * DataManager.TABLE_STAT and selects the player's current job. ChangeCharacter slides the old
 * model out and the new one in, stores the chosen job in PlayerData.charcters and saves. UpdateUI
 * then refreshes the arrows, the buy button and price, the stat, equip and story dialogs, and the
 * indicator scales. A locked character is bought through a confirm popup, whose callback creates
 * the character and saves.
 */
using UnityEngine;
using System.Collections.Generic;


public class UI_RobbyCharacter : MonoBehaviour {

	public static UI_RobbyCharacter instance;
	public GameObject buyButton_control;
	public UILabel buyButtonPrice_control;
	public UISlicedSprite buyButtonPriceIcon_control;
	public GameObject leftButton_control;
	public GameObject righrButton_control;

	public GameObject [] lockDisabledObjects;
	public SmoothScale [] curCharIndicator;

	List<Player> playerList = new List<Player>();
	int curIndex = -1;

	void Awake() {
		instance = this;
	}

	public void Init() {
		int startIndex = 0;
		int n = 0;
		foreach( int jobType in DataManager.TABLE_STAT.Keys ) {
			AddCharacter( jobType );
			// startIndex counts table keys, so it matches the model's place in playerList only
			// while each job adds exactly one prefab.
			if( PlayerData.curCharacter.job == jobType ) {
				startIndex = n;
			}
			n++;
		}

		ChangeCharacter( startIndex, true );
	}

	public void AddCharacter( int jobType ) {
		foreach( var prefab in PlayerData.instance.playersPrefab ) {
			if( prefab.id == jobType ) {
				GameObject character = (Instantiate( prefab.gameObject )) as GameObject;
				character.transform.parent = transform;
				// Models wait far off to the side at x = 10000 until ChangeCharacter moves the
				// chosen one to the origin.
				character.transform.localPosition = new Vector3(10000, 0, 0);
				character.transform.localScale = Vector3.one;//temp
				character.SetActiveRecursively(true);
				character.GetComponent<Player>().SetModel();
				GameObjectUtils.ChangeLayerChild( character, LayerMask.NameToLayer( "GUI" ) );

				Pet pet = character.GetComponent<Player>().pet;
				if( null != pet ) {
					pet.transform.parent = transform;
					// The pet is reparented under this transform and put on the GUI layer, like
					// its owner.
					GameObjectUtils.ChangeLayerChild( pet.gameObject, LayerMask.NameToLayer( "GUI" ) );
					pet.transform.localScale = Vector3.one;//temp
				}
				playerList.Add( character.GetComponent<Player>() );
			}
		}
	}

	public void ChangeCharacter( int index, bool front ) {
		if( index < 0 )			index = 0;
		// With an empty list both clamps leave index at -1, which equals the starting curIndex, so
		// the method returns without doing anything.
		if( index >= playerList.Count )		index = playerList.Count - 1;

		if( curIndex == index )		return;

		if( curIndex >= 0 ) {
			ITweenUtils.RemoveAllTweening( playerList[ curIndex ].gameObject, true );
			// Moving right (front true) pushes the old model 10 units left and makes the new one
			// arrive from 10 units right; moving left mirrors both motions.
			iTween.MoveAdd( playerList[ curIndex ].gameObject, new Vector3( front?-10:10, 0, 0 ), 0.5f );
		}
		curIndex = index;
		PlayerData.charcters.curCharacterJob = playerList[ curIndex ].id;
		PlayerData.SavePlayerInfo();
		playerList[ curIndex ].transform.localPosition = Vector3.zero;
		ITweenUtils.RemoveAllTweening( playerList[ curIndex ].gameObject, true );
		iTween.MoveFrom( playerList[ curIndex ].gameObject, new Vector3( front?10:-10, 0, 0 ), 0.5f );
		
		UpdateUI();
	}

	public void OnCharacterPartsUpdate() {
		if( curIndex >= 0 ) {
			playerList[ curIndex ].SetModel();

			Pet pet = playerList[ curIndex ].pet;
			if( null != pet ) {
				pet.transform.parent = transform;
				GameObjectUtils.ChangeLayerChild( pet.gameObject, LayerMask.NameToLayer( "GUI" ) );
				pet.transform.localScale = Vector3.one;//temp
			}
		}
	}


	public void OnCharacterSlotLeftPress() {
		ChangeCharacter( curIndex - 1, false );
	}

	public void OnCharacterSlotRightPress() {
		ChangeCharacter( curIndex + 1, true );
	}

	public void OnCharacterBuyPress() {

		// The third slot shows an update notice instead of a purchase.
		if( curIndex == 2 ) {

			NGUI_MessagePopup.ShowByTable( NGUI_MessagePopup.TYPE.MB_YES, "IDS_UPDATE" );
		} else {
			if( curIndex == -1 )	return;
			bool locked = PlayerData.curCharacter.locked;
			if( locked ) {
				// jobID is read now, so the popup callback creates the character that was on
				// screen when the button was pressed.
				int jobID = playerList[curIndex].id ;
				Data_ITEM itemData = getCharcterBuyItem();

				if( PlayerData.CanBuyItem( itemData ) == false )	return;

				string msg = DataManager.GetString("IDS_ITEMNAME_" + itemData.id) + DataManager.GetString( "IDS_MSG_BUY_CHARACTER" );
				NGUI_MessagePopup.ShowBuyItem( msg, itemData , ( bool bRet ) => {
					if( bRet ) {
						PlayerData.BuyItem( itemData );
						PlayerData.charcters.CreateCharacter( jobID );
						PlayerData.charcters.curCharacterJob = jobID;
						PlayerData.SavePlayerInfo();

						UpdateUI();
					}
				});
			}
		}
	}

	public void UpdateUI() {
		// With three models and curIndex 0, for example, the left arrow hides and the right arrow
		// shows.
		leftButton_control.SetActiveRecursively( curIndex > 0 );
		righrButton_control.SetActiveRecursively( curIndex < playerList.Count - 1 );

		if( curIndex == -1 ) {
			buyButton_control.SetActiveRecursively( false );
		} else {
			buyButton_control.SetActiveRecursively( PlayerData.charcters.curCharacter.locked );
			if( PlayerData.charcters.curCharacter.locked ) {
				Data_ITEM buyData = getCharcterBuyItem();
				// A missing buy item returns here and skips the stat, equip, story and indicator
				// refreshes below.
				if( null == buyData )	return;


				// The first non-zero price among gMoney, cMoney and sMoney sets the label and
				// icon; if all three are zero, the previous text stays.
				if( buyData.price_gMoney > 0 ) {
					buyButtonPrice_control.text = buyData.price_gMoney.ToString();
					buyButtonPriceIcon_control.spriteName = "gMoney";
				} else if( buyData.price_cMoney > 0 ) {
					buyButtonPrice_control.text = buyData.price_cMoney.ToString();
					buyButtonPriceIcon_control.spriteName = "cMoney";
				} else if( buyData.price_sMoney > 0 ) {
					buyButtonPrice_control.text = buyData.price_sMoney.ToString();
					buyButtonPriceIcon_control.spriteName = "sMoney";
				}
				iTween.PunchScale( buyButton_control, new Vector3( 0.5f, 0.1f, 0), 0.3f );
			}
		}


		UI_DLG_Stat.instance.UpdateUI();

		foreach( GameObject obj in lockDisabledObjects ) {
			obj.SetActiveRecursively( !PlayerData.curCharacter.locked );
		}
		if( PlayerData.curCharacter.locked == false ) {
			UI_DLG_Equip.instance.UpdateUI_EquipSlot();
		}

		UI_DLG_Story.instance.Show();

		updateCharIndicator();
	}

	Data_ITEM getCharcterBuyItem() {
		if( curIndex == -1 )	return null;
		int jobID = playerList[curIndex].id ;
		// Buy items sit at 50000 plus the job id, so job 3 maps to item 50003.
		int itemID = 50000 + jobID;
		if( DataManager.TABLE_ITEM.ContainsKey( itemID ) == false ) {
			Debug.LogError("Character Buy Error item id = " + itemID.ToString() );
			return null;
		}
		return DataManager.TABLE_ITEM[ itemID ];
	}

	void updateCharIndicator() {

		foreach( SmoothScale scale in curCharIndicator ) {
			scale.target = new Vector3( 10, 10, 1);
		}

		// When there are fewer indicators than characters, a current index past the end leaves
		// every indicator at the base size.
		if( curCharIndicator.Length <= curIndex )		return;

		curCharIndicator[ curIndex ].target = new Vector3( 20, 20, 1);
	}


}
