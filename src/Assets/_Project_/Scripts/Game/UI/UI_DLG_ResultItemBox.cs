/*
 * Runs the item-box reward screen: each box needs totalHitCount taps through OnHit before it
 * opens. Each opened box makes a job-weighted draw of a table and then an item, and applies the
 * item to the player's data. After 3 seconds the next box is offered, and when none remain OnClose
 * moves to the lobby scene. The showItemGet flag blocks taps while a reward is on display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_DLG_ResultItemBox : MonoBehaviour
{
	public static UI_DLG_ResultItemBox instance;

	public GameObject effectBoxHit;
	public GameObject itemBoxGroup;
	public GameObject itemGetGroup;
	public UISlicedSprite itemGetICON;
	public UILabel itemName;
	int itemCountCur;
	public UILabel itemDurability;
	public UISlider itemCurabilitySlider;
	public UILabel itemCount;

	int totalHitCount	 = 10;
	int curHitCount;

	bool showItemGet;

	void	   Awake()
	{
		instance	 = this;

		this.transform.localPosition	 = Vector3.zero;
		this.gameObject.SetActiveRecursively( false );
	}

	public void	   Show()
	{
		// Remaining boxes for this screen, taken from the run's box count and lowered as each one
		// opens.
		itemCountCur	 = PlayStatus.itemBoxCount.GetInt();

		showItemBox();
	}

	void	   showItemBox()
	{
		if ( itemCountCur <= 0 )
		{
			OnClose();
			return;
		}

		curHitCount	 = 0;

		this.gameObject.SetActiveRecursively( true );

		itemBoxGroup.SetActiveRecursively( true );
		itemGetGroup.SetActiveRecursively( false );

		UpdateUI();
	}

	void	   OnClose()
	{
		if ( !PlayerData.userInfo.writeReview )
		{
			// Asks for a review when playCount is a multiple of 5, including 0, and changes scene
			// only after the player answers.
			if ( PlayerData.userInfo.playCount % 5 == 0 )
			{
				NGUI_MessagePopup.ShowByTable( NGUI_MessagePopup.TYPE.MB_YESNO, "IDS_REVIEW", true, bRetPopup =>
				{
					if ( bRetPopup == true )
					{
						PlayerData.ShowReview();
						PlayerData.SavePlayerInfo();
					}

					StopAllCoroutines();
					this.gameObject.SetActiveRecursively( false );
					Application.LoadLevelAsync( "_Scene_Robby" );
				} );
			}
			else
			{
				StopAllCoroutines();
				this.gameObject.SetActiveRecursively( false );
				Application.LoadLevelAsync( "_Scene_Robby" );
			}

			return;
		}

		this.gameObject.SetActiveRecursively( false );
		Application.LoadLevelAsync( "_Scene_Robby" );
	}

	void	   OnHit()
	{
		// Taps are ignored while a reward is on display, so a box cannot be counted during the
		// 3-second reveal.
		if ( showItemGet )
			return;


		curHitCount++;
		// On the tenth tap with the default count, the counter resets and one box is used up
		// before the reveal starts.
		if ( curHitCount == totalHitCount )
		{
			curHitCount = 0;
			itemCountCur--;

			StartCoroutine( ShowItemGet() );
		}
		AudioController.Play( "box_damage" );
		CreateHitEffect();
		UpdateUI();
	}

	IEnumerator		   ShowItemGet()
	{
		AudioController.Play( "ui_quest_clear" );

		showItemGet	 = true;
		itemBoxGroup.SetActiveRecursively( false );
		itemGetGroup.SetActiveRecursively( true );

		List< Data_BOXTABLE > myJobTable = new List< Data_BOXTABLE >();
		// Only box tables for the current character's job take part in the draw, each weighted by
		// its percentage.
		foreach ( Data_BOXTABLE table in DataManager.TABLE_BOXTABLE.Values )
		{
			if ( table.job == PlayerData.curCharacter.job )
				myJobTable.Add( table );
		}

		float[] perTables	 = new float[ myJobTable.Count ];
		for ( int i = 0; i < myJobTable.Count; ++i )
			perTables[ i ]	 = myJobTable[ i ].percentage;

		int tableIndex	 = RandomUtil.GetRandomPercent_Index( perTables );
		// A negative index from the weighted draw ends the screen without a reward.
		if ( tableIndex < 0 )
		{
			OnClose();
			yield break;
		}

		if ( myJobTable.Count <= 0 )
		{
			OnClose();
			yield break;
		}

		int seletedItemIndex	 = RandomUtil.GetRandomPercent_Index( myJobTable[ tableIndex ].ItemPercentage );
		int seletedItemID		 = myJobTable[ tableIndex ].ItemID[ seletedItemIndex ];

		// Early players with no eggs get the fixed item 30001 in place of the drawn one.
		if ( PlayerData.userInfo.playCount < 10 && PlayerData._eggSystem.eggList.Count == 0 )
			seletedItemID	 = 30001;

		ProcessItemGet( seletedItemID );

		itemName.text	 = DataManager.GetString( "IDS_ITEMNAME_" + seletedItemID.ToString() );
		itemGetICON.spriteName	 = "item_" + seletedItemID.ToString();
		ITweenUtils.RemoveAllTweening( itemGetICON.gameObject, true );
		Vector3 originScale		 = itemGetICON.transform.localScale;
		itemGetICON.transform.localScale	 = Vector3.zero;
		iTween.ScaleTo( itemGetICON.gameObject, iTween.Hash( "scale", originScale, "time", 1.0f, "islocal", true ) );

		yield return new WaitForSeconds( 3.0f );
		showItemGet	 = false;
		// Shows the next box, or closes once itemCountCur reaches zero.
		showItemBox();
	}

	void	   ProcessItemGet( int itemID )
	{
		Data_ITEM item	 = DataManager.TABLE_ITEM[ itemID ];

		// Types 1 and 2 go into the inventory, type 4 adds both currencies from the coin-pack
		// table, and type 3 adds an egg of the item's grade; other types change nothing before the
		// save.
		if ( item.type == 1 || item.type == 2 )
			PlayerData.inventory.AddItem( itemID.ToString(), 1 );
		else if ( item.type == 4 )
		{
			Data_ITEM_COINPACK coin		 = DataManager.TABLE_ITEM_COINPACK[ itemID ];
			PlayerData.userInfo.cMoney	+= coin.add_CMoney;
			PlayerData.userInfo.gMoney	+= coin.add_GMoney;
		}
		else if ( item.type == 3 )
		{
			PlayerData.eggSystem.Add( item.grade );
		}

		PlayerData.SavePlayerInfo();
	}

	void	   UpdateUI()
	{
		itemCount.text	 = itemCountCur.ToString() + "/" + PlayStatus.itemBoxCount.GetInt();

		itemDurability.text		 = curHitCount.ToString() + "/" + totalHitCount;
		// The durability bar empties as taps add up; for example, 3 of 10 taps gives 0.7.
		itemCurabilitySlider.sliderValue	 = 1.0f - (float)curHitCount/(float)totalHitCount;
	}

	void	   CreateHitEffect()
	{
		GameObject eff		 = ( GameObject )Instantiate( effectBoxHit );
		eff.transform.parent	 = this.transform;
		eff.transform.localPosition	 = new Vector3( 0, 0, -200 );
		eff.transform.localScale	 = Vector3.one;

		Destroy( eff, 0.5f );
	}
}
