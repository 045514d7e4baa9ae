/*
 * Fills one pet slot in the pet dialog and handles its level-up, use and feed buttons. Create must
 * run first: it stores the MyPet, looks up its pet and item rows by id, builds the preview model
 * and calls UpdateUI. Level-up and feed change PlayerData, save it and redraw this slot. The use
 * toggle asks the dialog to redraw every slot. UpdateUI derives the hunger balls from the time
 * since lastFeedDate.
 */
using UnityEngine;
using System;

public class UI_DLG_Pet_PetSlotInfo : MonoBehaviour {

	public UI_DLG_Pet_RenderTexture	control_CharacterRT;

	public UILabel							control_name;
	public UILabel							control_lv;
	public UILabel							control_desc;
	public UILabel							control_btnText_use;

	public UISlicedSprite					control_bg;
	public GameObject						object_using;
	public GameObject						object_cantUse;
	
	public GameObject						object_btn_use;
	public GameObject						object_btn_lvUp;
	
	public UISlicedSprite[]					controls_hungry;


	/// <summary>
	/// Set by Create. The handlers and UpdateUI read these, so none of them should run before
	/// Create has succeeded.
	/// </summary>
	MyPet					petInfo = null;
	Data_PET				petData	= null;
	Data_ITEM				itemData = null;

	public void OnLVUP_Press() {
		
		// The price is the lvUpGMoney of the next level's row, read now. The money check waits
		// until the player confirms.
		if( DataManager.TABLE_PET_STAT[ petData.id ].ContainsKey( petInfo.lv+1 ) == false )
			return;

		int priceGMoney = DataManager.TABLE_PET_STAT[ petData.id ][ petInfo.lv+1 ].lvUpGMoney;

		NGUI_MessagePopup.ShowBuy( DataManager.GetString( "IDS_PET_LEVELUP" ), "gMoney", priceGMoney,
			( bool bRet ) => {
				
				if( bRet == true ) {
					if( PlayerData.userInfo.gMoney < priceGMoney )
					{
						NGUI_MessagePopup.ShowByTable( NGUI_MessagePopup.TYPE.MB_YESNO, "IDS_NOT_ENOUGH_GMONEY", false,
						( bool bPopupRet ) => {
							if( bPopupRet == true )
							{
								UI_DLG_Charge_GMoney.Show();
							}
						} );

						NGUI_MessagePopup.ShowNext();
						return;
					}

					PlayerData.userInfo.gMoney -= priceGMoney;
					petInfo.lv++;
					PlayerData.SavePlayerInfo();

					UpdateUI();

					NGUI_MessagePopup.ShowByTable( NGUI_MessagePopup.TYPE.MB_YES, "IDS_PET_LEVELUP_SUCCESS", true );
				}

			} 
		);
	}
	
	public void OnUsePet_Press() {

		// Pressing on the pet in use sets curPetSN to -1, so no slot matches it. Pressing on any
		// other pet makes it the current one.
		bool isCurPet = petInfo.sn == PlayerData.petSystem.curPetSN;
		
		if( isCurPet == false )
			PlayerData.petSystem.curPetSN = petInfo.sn;
		else
			PlayerData.petSystem.curPetSN = -1;

		// All slots are redrawn because the previously used pet's slot changes state too.
		UI_DLG_Pet.instance.UpdateAllSlot();
        UI_RobbyCharacter.instance.OnCharacterPartsUpdate();
	}

	public void OnFeed_Press() {

		// Each feed costs one star. With none left, the player only sees a message.
		if( PlayerData.userInfo.stars < 1 ) {
			NGUI_MessagePopup.ShowByTable( NGUI_MessagePopup.TYPE.MB_YES, "IDS_NOT_ENOUGH_STAR" );
			return;
		}

		PlayerData.userInfo.stars--;
		PlayerData.petSystem.FeedPet(petInfo.sn.ToString());
		PlayerData.SavePlayerInfo();

		UpdateUI();
	}
	
	public void Start() {

		// Don't use this, we use Panel to active on off gameobject.
		// The panel is a component you don't need it for use.
		Destroy( GetComponent<UIPanel>() );
	}

	public void Create( MyPet _petInfo )
	{
		petInfo = _petInfo;

		if( DataManager.TABLE_PET.ContainsKey(petInfo.id) == false ) {
			Debug.LogError( "UILDGPETSLOT CREATE ERROR TABLE_PET id " + petInfo.id );
			return;
		}

		// Both rows must exist. On a missing one, Create logs and returns with petData unset, so
		// UpdateUI is never reached.
		if( DataManager.TABLE_ITEM.ContainsKey(petInfo.id) == false ) {
			Debug.LogError( "UILDGPETSLOT CREATE ERROR TABLE_ITEM id " + petInfo.id );
			return;
		}
				
		petData 	= DataManager.TABLE_PET[petInfo.id];
		itemData	= DataManager.TABLE_ITEM[petInfo.id];

		control_CharacterRT.CreateModel( petInfo.id );

		UpdateUI();
	}

	void UpdateUI() {

		bool isCurPet = petInfo.sn == PlayerData.petSystem.curPetSN;

		control_name.text				= DataManager.GetString( "IDS_ITEMNAME_" + petInfo.id );
		control_lv.text					= "LV" + petInfo.lv;
		control_desc.text				= getDescString();	
		
		control_bg.color				= isCurPet ? Color.white : Color.gray;
		object_using.SetActiveRecursively( isCurPet );

		control_btnText_use.text		= isCurPet ? DataManager.GetString( "IDS_UNUSE" ) : DataManager.GetString( "IDS_USE" );
		
		// 포만감
		if( string.IsNullOrEmpty( petInfo.lastFeedDate ) ) {
			Debug.LogError( "lastFeedDate Error is NULL pointer" );
			return;
		}

		DateTime lastFeedTime 	= DateTime.Parse( petInfo.lastFeedDate );
		TimeSpan span			= DateTime.Now - lastFeedTime;

		// Remaining fullness falls linearly from 1 at feeding to 0 after hungryMin minutes. For
		// example, 30 of 60 minutes gives 0.5, and (int)(5*0.5) turns 2 balls on.
		float leftLimitRate 	= 1f - (float)(span.TotalMinutes / petData.hungryMin);
		leftLimitRate			= Mathf.Clamp( leftLimitRate, 0, 1f );
		int on_cnt				= (int)(5 * leftLimitRate);

		// Expects at least five hunger sprites. All are reset to off before the first on_cnt are
		// lit.
		for( int i = 0; i < 5; i++ ) {
			controls_hungry[i].spriteName	= "ball_1_off";

			if( i < on_cnt )
				controls_hungry[i].spriteName	= "ball_1_on";
		}

		// Only a rate clamped to exactly zero, reached at hungryMin or more minutes since feeding,
		// shows the cannot-use marker.
		object_cantUse.SetActiveRecursively( leftLimitRate == 0 );

		// 레벨업 버튼
		if( DataManager.TABLE_PET_STAT[ petData.id ].ContainsKey( petInfo.lv+1 ) == false )
			object_btn_lvUp.SetActiveRecursively( false );
		else
			object_btn_lvUp.SetActiveRecursively( true );
	}

	string getDescString() {

		StringMerge str 		= new StringMerge();

		// Each positive bonus adds a label, a value and a comma, in the order HP, con, str,
		// cool-time. Item-getting adds only its label, with no value or comma.
		if( petData.add_hp > 0 ) {
			str					+= DataManager.GetString( "IDS_STAT_HP" ) + " +" + petData.add_hp;
			str					+= ",";
		}
		
		if( petData.add_con > 0 ) {
				str				+= DataManager.GetString( "IDS_STAT_CON" ) + " +" + petData.add_con;
				str				+= ",";
		}
		
		if( petData.add_str > 0 ) {
			str					+= DataManager.GetString( "IDS_STAT_STR" ) + " +" + petData.add_str;
			str					+= ",";
		}
			
		if( petData.special_coolTimeDown > 0 ) {
			str					+= DataManager.GetString( "IDS_STAT_COOLTIMEDOWN" ) + " +" + petData.special_coolTimeDown;
			str					+= ",";
		}

		if( petData.special_itemGetting > 0 ) {
			str					+= DataManager.GetString( "IDS_STAT_ITEMGETTING" );
		}

		return str.text;
	}

}
