/*
 * Shows the quests finished in the last run: CheckQuest feeds the run's stats to the quest system
 * and collects completed IDs. Rewards are paid, the running quest list is rebuilt for the
 * character's level and job, and slots are then added one by one, pushing earlier ones down. With
 * nothing completed, the dialog is skipped and the item-box screen opens directly, as it also does
 * when the dialog closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_DLG_ResultQuest : MonoBehaviour
{
	public static UI_DLG_ResultQuest instance;

	public UIGrid scrollGrid;
	public GameObject slotItemPrefab;

	List< Quest_Running > runningList	 = new List< Quest_Running >();
	List< int > completeList		 = new List< int >();


	List< UI_DLG_Quest_SlotInfo > resultList	 = new List< UI_DLG_Quest_SlotInfo >();

	void	   Awake()
	{
		instance	 = this;

		this.transform.localPosition	 = Vector3.zero;
		this.gameObject.SetActiveRecursively( false );
	}

	public void	   Show()
	{
		AdmobManager.instance.ShowFullAds();
		CheckQuest();

		if ( completeList.Count == 0 )
		{
			OnClose();
			return;
		}
		AudioController.Play( "ui_quest_clear" );
		// Rewards are paid before the animation, so they are granted even if the dialog is cut
		// short.
		SetRewardItems();
		PlayerData.quest.BuildRunningList( PlayerData.curCharacter.lv, PlayerData.curCharacter.job );

		this.gameObject.SetActiveRecursively( true );
		StartCoroutine( showCompleteList() );
	}

	IEnumerator		   showCompleteList()
	{
		for ( int i = 0; i < completeList.Count; ++i )
		{
			int questID	 = completeList[ i ];
			if ( !DataManager.TABLE_QUEST.ContainsKey( questID ) )
				continue;
			AddItem( questID );

			yield return new WaitForSeconds( 1.0f );

			// No push is made after the last slot, so the newest one stays at the top.
			if ( i == completeList.Count -1 )
				break;

			MoveDownAll();

			yield return new WaitForSeconds( 1.0f );
		}

		scrollGrid.Reposition();

		yield return new WaitForSeconds( 3.0f );

		OnClose();
	}

	void	   MoveDownAll()
	{
		foreach ( UI_DLG_Quest_SlotInfo slot in resultList )
			iTween.MoveAdd( slot.gameObject, new Vector3( 0.0f, -slot.collider.bounds.extents.y * 2.1f, 0.0f ), 0.5f );
	}

	public void	   AddItem( int questID )
	{
		GameObject slot		 = ( GameObject )Instantiate( slotItemPrefab );
		resultList.Add( slot.GetComponent< UI_DLG_Quest_SlotInfo >() );

		slot.GetComponent< UI_DLG_Quest_SlotInfo >().CreateComplete( questID );
		slot.transform.parent	 = scrollGrid.transform;
		slot.transform.localPosition	 = Vector3.zero;
		slot.transform.localScale	 = slotItemPrefab.transform.localScale;

		// Slides in from 30 units to the left, ending at the grid origin where it was placed.
		iTween.MoveFrom( slot.gameObject, new Vector3( slot.transform.position.x - 30, slot.transform.position.y, slot.transform.position.z ), 0.5f );
	}

	void	   OnClose()
	{
		UI_DLG_ResultItemBox.instance.Show();
		this.gameObject.SetActiveRecursively( false );
	}

	void	   CheckQuest()
	{
		runningList.Clear();
		completeList.Clear();

		// Each check reports through callbacks; the distance and level-up checks report only
		// completed quests.
		PlayerData.quest.OnCheckCoinGet( PlayStatus.coinGetCount.GetInt(),
			onRunning =>
			{
				runningList.Add( onRunning );
			},
			onComplete =>
			{
				completeList.Add( onComplete );
			}
		);
		PlayerData.quest.OnStarGet( PlayStatus.GetStar( PlayStatus.GetScore() ),
			onRunning =>
			{
				runningList.Add( onRunning );
			},
			onComplete =>
			{
				completeList.Add( onComplete );
			}
		);
		PlayerData.quest.OnCheckDistance( PlayStatus.distance.GetFloat(),
			onComplete =>
			{
				completeList.Add( onComplete );
			}
		);
		PlayerData.quest.OnCheckLevelUp( PlayerData.curCharacter.lv,
			onComplete =>
			{
				completeList.Add( onComplete );
			}
		);
		PlayerData.quest.OnMonsterKillList( PlayStatus.npcKill,
			onRunning =>
			{
				runningList.Add( onRunning );
			},
			onComplete =>
			{
				completeList.Add( onComplete );
			}
		);
	}

	void	   SetRewardItems()
	{
		for ( int i = 0; i < completeList.Count; ++i )
		{
			int questID	 = completeList[ i ];
			// Quest IDs missing from the table get no reward here and no slot in showCompleteList.
			if ( !DataManager.TABLE_QUEST.ContainsKey( questID ) )
				continue;

			Data_QUEST quest	 = DataManager.TABLE_QUEST[ questID ];

			PlayerData.userInfo.gMoney	+= quest.reward_gMoney;
			PlayerData.userInfo.cMoney	+= quest.reward_cMoney;
			if ( quest.reward_item > 0 )
				PlayerData.inventory.AddItem( quest.reward_item.ToString(), 1 );
		}
	}
}
