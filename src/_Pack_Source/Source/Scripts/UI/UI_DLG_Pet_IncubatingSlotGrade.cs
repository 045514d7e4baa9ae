/*
 * Drives one egg-grade slot of the pet dialog: UpdateUI counts the player's eggs of this grade and
 * makes the button an incubate button when any exist, or a buy button showing the price when none
 * do. OnButtonPress acts on whichever mode UpdateUI last set, so UpdateUI must run first.
 */
using UnityEngine;

public class UI_DLG_Pet_IncubatingSlotGrade : MonoBehaviour 
{
	#region Public Data
	public UILabel count_control;
	public UILabel buttonText_control;
	public GameObject object_Price;
	public UILabel control_PirceText;
	
	public int grade = 1;
	#endregion
	
	#region Private Data
	private bool canIncubating  = false;
	private Data_ITEM itemData  = null;
	#endregion
	
	private void OnButtonPress()
	{
		if ( true == canIncubating )
		{
			// 보관함 검증
			if ( PlayerData.eggSystem.maxIncubator <= PlayerData.eggSystem.eggIncubatingList.Count )
			{
				// A full incubator shows a notice and stops before any egg is started.
				NGUI_MessagePopup.ShowByTable( NGUI_MessagePopup.TYPE.MB_YES, "IDS_PET_INCUBATING_COUNT_FULL" );
				return;
			}
			
			PlayerData.eggSystem.StartIncubating( grade );
			
			// 갱신 한다.
			UI_DLG_Pet.instance.UpdateAllSlot();
		}
		else
		{
			// 가격에 대한 체크를 한다.
			if ( false == PlayerData.CanBuyItem( itemData ) )
			{
				return;	
			}
			
			// 구매창을 띄운다.
			string strMSG = DataManager.GetString( "IDS_ITEMNAME_" + itemData.id.ToString() ) + DataManager.GetString( "IDS_MSG_BUY_ITEM" );
			
			NGUI_MessagePopup.ShowBuyItem( strMSG, itemData, delegate( bool bRet ) 
			{
				// Nothing happens unless the player confirms; after buying, the redraw counts the
				// new egg and switches this slot to incubating.
				if ( bRet )
				{
					// 실제로 돈을 감소시키고 lastbuy에 추가 시킨다.
					PlayerData.BuyItem( itemData );
					// 인큐베이터에 추가
					PlayerData.eggSystem.Add( grade );
					// 갱신
					UpdateUI();
				}
			});
		}
	}
	
	public void UpdateUI()
	{
		// 아이템 목록에서 id 검색
		int id = 30000 + grade; // EGG의 ID 찾아주는 방식
		if ( false == DataManager.TABLE_ITEM.ContainsKey( id ) )
		{
			Debug.LogError( "UI_DLG_Pet ERROR id " + id.ToString() );
			// If the item is missing, the previous itemData and labels stay as they were.
			return;		
		}
		
		itemData = DataManager.TABLE_ITEM[30000 + grade];
		
		// 개수 갱신
		int count = 0;
		foreach ( MyEgg egg in PlayerData.eggSystem.eggList )
		{
			if ( egg.grade == grade )
			{
				count++;	
			}
		}
		count_control.text = count.ToString();
		
		if ( 0 < count )
		{
			canIncubating = true;
			buttonText_control.text = DataManager.GetString( "IDS_INCUBATING" );
			object_Price.SetActiveRecursively( false );
		}
		else
		{
			// 버튼 텍스트 & 가격 갱신
			object_Price.SetActiveRecursively( true );
			control_PirceText.text = itemData.price_cMoney.ToString();
			canIncubating = false;
			buttonText_control.text = DataManager.GetString( "IDS_BUY" );
		}
	}
}
