using UnityEngine;

// 시작씬 플애이아이템 관련 클래스 // 사용 여부 스위칭 클래스
public class UI_DLG_StartGame_PlayItem : MonoBehaviour 
{
	#region Public Data
	public int itemID;
	public Data_ITEM 		itemData;
	public Data_ITEM_PLAY 	playItemData;
	public UISlicedSprite	itemUseCheck_control;
	public UISlicedSprite	itemSelectCheck_control;
	public UISlicedSprite	icon_playItem;
	#endregion
	
	// 외부에 의해 셋팅 되는 아이템의 ID를 바탕으로 아이템 셋팅
	public void Init()
	{
		// 아이템 정보가 없다면 리턴
		if ( false == DataManager.TABLE_ITEM.ContainsKey( itemID ) )
		{
			Debug.LogError( "ITEM ID ERROR id = " + itemID.ToString() );
			return;	
		}
		
		// 플레이 아이템이 아니면 리턴
		if ( false == DataManager.TABLE_ITEM_PLAY.ContainsKey( itemID ) )
		{
			Debug.LogError( "ITEM ID ERROR id = " + itemID.ToString() );
			return;	
		}
		
		// 아이템이 맞는 경우 populate
		playItemData = DataManager.TABLE_ITEM_PLAY[itemID];
		itemData = DataManager.TABLE_ITEM[itemID];
		icon_playItem.spriteName = "item_" + itemID.ToString();
	}
	
	// 선택되면 보여짐과 DESC를 보여준다.
	private void OnSelected()
	{
		// The dialog uses playType as the index into itemList and use_playItem. Each item's
		// playType must therefore equal its position in itemList.
		UI_DLG_StartGame.instance.OnSeleted( playItemData.playType );	
	}
	
	/// <summary>
	/// 아이템 선택상태 표시
	/// </summary>
	public void CheckSelect( bool check )
	{
		itemSelectCheck_control.gameObject.SetActiveRecursively( check );	
	}

	
	/// <summary>
	/// 아이템 사용상태 표시
	/// </summary>
	public void CheckUse( bool check )
	{
		itemUseCheck_control.gameObject.SetActiveRecursively( check );	
	}
	
	
}
