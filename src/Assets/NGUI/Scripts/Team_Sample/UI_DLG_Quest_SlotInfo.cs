/*
 * Fills one row of a quest dialog. CreateComplete builds a fresh Quest_Running whose count already
 * equals the target, while CreateRunning uses the player's live progress entry. Both look up the
 * quest table row, activate the row and call updateUI. updateUI sets the icon, description and
 * rewards from the table row, and getQuestRunningStr builds a colour-tagged progress line whose
 * layout depends on the quest type.
 */
using UnityEngine;

public class UI_DLG_Quest_SlotInfo : MonoBehaviour {

	public UISlicedSprite	questIcon_control;
	public UISlicedSprite	slotBG_control;

	public UILabel			questRunningInfo_control;
	public UILabel			questDesc_control;

	public UILabel			reward_CMoney_control;
	public UILabel			reward_GMoney_control;
	public UILabel			reward_ItemName_control;
	public UISlicedSprite	reward_ItemIcon_control;


	Data_QUEST curQuestData;
	Quest_Running runningInfo;

	#region System_Functions

	public void Start() {

	}


	#endregion System_Functions
	

	public void CreateComplete( int _quest_id ) {

		// An unknown id logs an error and returns before any field is set, so the row keeps
		// whatever it showed before.
		if( DataManager.TABLE_QUEST.ContainsKey( _quest_id ) == false ) {
			Debug.LogError( "UI_DLG_Quest_SlotInfo Create Errro id " + _quest_id );
			return;
		}
		
		curQuestData						= DataManager.TABLE_QUEST[ _quest_id ];	

		runningInfo							= new Quest_Running();
		runningInfo.id						= _quest_id;
		// Setting the count to condition_count makes the progress line read as finished, for
		// example 5 / 5.
		runningInfo.cnt						= curQuestData.condition_count;

		gameObject.SetActiveRecursively( true );
		updateUI();
	}

	public void CreateRunning( int _quest_id ) {

		if( DataManager.TABLE_QUEST.ContainsKey( _quest_id ) == false ) {
			Debug.LogError( "UI_DLG_Quest_SlotInfo Create Errro id " + _quest_id );
			return;
		}

		// The running list is keyed by the id as a string, so id 12 is looked up as "12", and an
		// entry for the quest must already exist.
		runningInfo			= PlayerData.quest.runningList[ _quest_id.ToString() ];

		curQuestData		= DataManager.TABLE_QUEST[ _quest_id ];	

		gameObject.SetActiveRecursively( true );
		updateUI();
	}
	
	void updateUI() {

		// 아이콘
		questIcon_control.spriteName	= "QuestIcon_Type_" + curQuestData.type;

		// 진행 상황
		if( null != questRunningInfo_control ) {
			questRunningInfo_control.text	= getQuestRunningStr();
		}
		
		// 내용
		questDesc_control.text			= DataManager.GetString( "IDS_QUESTNAME_" + curQuestData.id.ToString() );

		// 보상 [코인]
		reward_CMoney_control.text		= string.Format( "{0:#,##0}", curQuestData.reward_cMoney );
		
		// 보상 [머니]
		reward_GMoney_control.text		= string.Format( "{0:#,##0}", curQuestData.reward_gMoney );


		// 보상 [아이템]
		if( curQuestData.reward_item > 0 ) {
			reward_ItemName_control.gameObject.SetActiveRecursively( true );
			reward_ItemName_control.text	= DataManager.GetString( "IDS_ITEMNAME_" + curQuestData.reward_item );
			reward_ItemIcon_control.spriteName = "item_" + curQuestData.reward_item;
		}
		else {
			reward_ItemIcon_control.gameObject.SetActiveRecursively( false );
			reward_ItemName_control.gameObject.SetActiveRecursively( false );
		}
	}

	string getQuestRunningStr() {
		
		StringMerge messageStr					= new StringMerge();
		// The bracketed hex codes are NGUI colour tags that recolour all the text that follows
		// them.
		messageStr								+= "[000000]"; //BLACK
		messageStr								+= DataManager.GetString( "IDS_QUEST_TYPENAME_" + curQuestData.type );

		
		// Move and Level quests show only the target value, such as 300 m or 20 LV, with no
		// current progress.
		if( curQuestData.type	== 4 ) // Move
		{
			messageStr						+= " [FF0000]";
			messageStr						+= curQuestData.condition_count.ToString() + " m";
		}
		else if( curQuestData.type == 3 ) // Level
		{
			messageStr						+= " [FF0000]";
			messageStr						+= curQuestData.condition_count.ToString() + " LV";
		}
		else if( curQuestData.type == 1 ||  curQuestData.type == 7 )
		{
			// Types 1 and 7 add the NPC name in blue before cnt / target. If the NPC id is missing
			// from the NPC table, only the type name is shown.
			if( DataManager.TABLE_NPC.ContainsKey( curQuestData.condition_id ) ) {
				string npcName				= DataManager.GetString( "IDS_NPCNAME_" + curQuestData.condition_id.ToString() );
				
				messageStr					+= " [0000FF]"; //BLUE
				messageStr					+= " [" + npcName + "]";
				messageStr					+= " [FF0000]"; //RED
				messageStr					+= runningInfo.cnt.ToString();
				messageStr					+= " / ";
				messageStr					+= "[000000]"; //BLACK
				messageStr					+= curQuestData.condition_count.ToString();
			}
		}
		else {
			// Every other type shows progress against the target. For example, cnt 3 and target 10
			// give "<type name> 3 / 10", with 3 in red and 10 in black.
			messageStr						+= " [FF0000]";
			messageStr						+= runningInfo.cnt.ToString();
			messageStr						+= " / ";
			messageStr						+= "[000000]";
			messageStr						+= curQuestData.condition_count.ToString();
		}
		
		return messageStr.text;
	}
}
