using UnityEngine;

/// <summary>
/// Stage-start dialog where play items are bought and marked for use before the game scene is
/// loaded.
/// </summary>
public class UI_DLG_StartGame : MonoBehaviour 
{
	#region Inspector Private Data
	[SerializeField] private UI_DLG_StartGame_Act[] actList;
	#endregion
	
	static public int STAGE_CATEGORY = -1;
	
	public static UI_DLG_StartGame instance;
	
	public UILabel itemDesc_control;
	public UILabel itemPrice_control;
	public UILabel itemCount_control;
	public UILabel itemUseButton_text_control;
	public GameObject itemUseButton_control;
	public UISlicedSprite itemPriceIcon_control;
	public UI_DLG_StartGame_PlayItem[] itemList;
	private int selected_playItemType = -1;
	
	/// <summary>
	/// Flags are indexed the same way as itemList. They are static, so they are still readable
	/// through IsUse after the scene changes, and they are cleared only by Reset in Awake.
	/// </summary>
	public static bool[] use_playItem = new bool[6];
	
	void Awake()
	{
		instance = this;
		
		transform.localPosition = Vector3.zero;
		
		Reset();
		gameObject.SetActive( false );
	}
	
	public void Show( int stageCategory )
	{
		STAGE_CATEGORY = stageCategory;
		
		gameObject.SetActive( true );
		
		// 모든 아이템 정보 갱신
		foreach ( UI_DLG_StartGame_PlayItem item in itemList )
		{
			item.Init();
		}
		
		// 어떤 액트를 보여줘야 할 지 보여준다.
		foreach ( UI_DLG_StartGame_Act act in actList )
		{
			// Only the act whose StageCategory matches is shown and initialised.
			bool bCurActIsTarget = stageCategory == act.StageCategory;
			act.gameObject.SetActive( bCurActIsTarget );
			
			if ( bCurActIsTarget )
			{
				act.Init();
			}
		}
		
		instance.UpdateUI();
		// Opening the dialog always selects item 0.
		instance.OnSeleted( 0 );
	}
	
	private void OnClose()
	{
		gameObject.SetActive( false );
	}
	
	// 2스테이지는 준비중으로 표시
	private void OnUnLockStage_2()
	{
		NGUI_MessagePopup.ShowByTable( NGUI_MessagePopup.TYPE.MB_YES, "IDS_UPDATE" );
		return;
	}
	
	private void OnStartGame()
	{
		// 모두 사용표시된 플레이 아이템들은 소비 정보에 기반해 소비 한다.
		for ( int i = 0 ; i < use_playItem.Length ; ++i )
		{
			if ( true == use_playItem[i] )
			{
				PlayerData.inventory.RemoveItem( itemList[i].itemID.ToString(), 1 );
			}
		}
		PlayerData.userInfo.playCount++;
		PlayerData.SavePlayerInfo();
		
		AdmobManager.instance.HideAds();
		Application.LoadLevel( "_Scene_Loading" );
	}
	
	// 아이템 구매
	private void OnBuyItem()
	{
		// 구매하지 않고 구매버튼을 누르는 경우 operator 에러까지 체크
		if ( -1 == selected_playItemType )
		{
			return;	
		}
		
		// 가격에 대한 체크를 한다.
		if ( false == PlayerData.CanBuyItem( itemList[selected_playItemType].itemData ) )
		{
			return;
		}
			
		string strMSG = DataManager.GetString( "IDS_ITEMNAME_" + itemList[selected_playItemType].itemData.id.ToString() ) + DataManager.GetString( "IDS_MSG_BUY_ITEM" );
		
		// 구매창을 띄운다.
		NGUI_MessagePopup.ShowBuyItem( strMSG, itemList[selected_playItemType].itemData, delegate( bool bRet ) 
		{
			if ( bRet )
			{
				// 실제로 돈을 감소시키고 lastbuy에 추가 시킨다.
				PlayerData.BuyItem( itemList[selected_playItemType].itemData );
				PlayerData.inventory.AddItem( itemList[selected_playItemType].itemData.id.ToString(), 1 );
				// 즉시 UI 갱신을 위해 이용목록과 비교하도록
				use_playItem[selected_playItemType] = true;
				UpdateUI();
				// UI 갱신
				UI_RobbyMain.instance.UpdateCharcterMoneyInfo();
			}
		});
	}
	
	// 작동 스위칭 함수
	private void OnUseItem()
	{
		// 구매하지 않고 사용 버튼을 누르는 경우 operator 에러까지 체크
		if ( -1 == selected_playItemType )
		{
			return;	
		}
		
		// 결정이 되어 있으면 스위칭으로 결정
		if ( true == use_playItem[selected_playItemType] )
		{
			// UI에는 사용이 아닌 상태로 나오도록 설정
			use_playItem[selected_playItemType] = false;
			UpdateUI();
			return;	
		}
		
		if ( false == PlayerData.inventory.IsExist( itemList[selected_playItemType].itemData.id.ToString() ) )
		{
			return;	
		}
		
		// UI에는 사용하기로 한 상태로 나오도록 설정
		use_playItem[selected_playItemType] = true;
		UpdateUI();
	}
	
	private void UpdateUI()
	{
		// 선택된 아이템이 있다면
		if ( -1 < selected_playItemType )
		{
			itemPrice_control.text 		= itemList[selected_playItemType].itemData.price_gMoney.ToString();
			// The description key uses the selected index, so the string ids follow itemList
			// order.
			itemDesc_control.text 		= DataManager.GetString( "IDS_PLAYITEM_DESC_" + selected_playItemType.ToString() );
			itemPriceIcon_control.gameObject.SetActive( true );
			
			// 사용버튼 상태 표시
			InvenItem itemInven = PlayerData.inventory.GetItem( itemList[selected_playItemType].itemID.ToString() );
			if ( null == itemInven )
			{
				itemCount_control.text = "0";
			}
			else
			{
				itemCount_control.text = itemInven.cnt.ToString();
			}
			// The use button appears only when the selected item is owned.
			itemUseButton_control.SetActive( null != itemInven );
			if ( null != itemInven )
			{
				if ( true == use_playItem[selected_playItemType] )
				{
					itemUseButton_text_control.text = DataManager.GetString( "IDS_UNUSE" );
				}
				else
				{
					itemUseButton_text_control.text = DataManager.GetString( "IDS_USE" );
				}
			}
		}
		
		// 아이템체크 표시 초기화
		foreach ( UI_DLG_StartGame_PlayItem item in itemList )
		{
			item.CheckSelect( false );	
		}
		// 아이템 사용목록 비교 표시 초기화
		for ( int j = 0 ; j < itemList.Length ; ++j )
		{
			itemList[j].CheckUse( use_playItem[j] );
		}
		
		// 하나가 선택되어 있다면
		if ( selected_playItemType >= 0 )
		{
			itemList[selected_playItemType].CheckSelect( true );
		
		}
	}
	
	private void Reset()
	{
		for ( int i = 0 ; i < use_playItem.Length ; ++i )
		{
			use_playItem[i] = false;	
		}
		
		itemPrice_control.text = string.Empty;
		itemDesc_control.text = string.Empty;
		
		selected_playItemType = -1;
		itemPriceIcon_control.gameObject.SetActive( false );
	}
	
	public void OnSeleted( int playItemType )
	{
		selected_playItemType = playItemType;
		UpdateUI();
	}
	
	static public bool IsUse( int itemType )
	{
		// itemType must be 0 to 5, the length of use_playItem.
		return use_playItem[itemType];
	}
}
