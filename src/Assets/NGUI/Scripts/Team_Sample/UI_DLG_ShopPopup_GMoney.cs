/*
 * Shop popup that trades cMoney for gMoney. Each slot calls BuyItem with a fixed price and amount;
 * for example, slot 2 costs 4 cMoney for 5000 gMoney.
 */
using UnityEngine;

public class UI_DLG_Charge_GMoney : MonoBehaviour {

	public static UI_DLG_Charge_GMoney	instance;



	#region System_Functions

	void Awake() {

		instance 							= this;
		transform.localPosition				= Vector3.zero;
		gameObject.SetActiveRecursively( false );
	}

	public static void Show() {

		if( null == instance )
			return;

		instance.gameObject.SetActiveRecursively( true );
	}
	
	void OnClose() {
		
		gameObject.SetActiveRecursively( false );
	}

	void BuyItem( int cMoney, int gMoney ) {

		// If the balance is too low, a yes/no popup offers the cMoney shop. Answering yes opens
		// that shop and closes this one, and nothing is spent either way.
		if( PlayerData.userInfo.cMoney < cMoney )
		{
			NGUI_MessagePopup.ShowByString( NGUI_MessagePopup.TYPE.MB_YESNO, DataManager.GetString( "IDS_NOT_ENOUGH_CMONEY" ), false,
				( bool bOk ) => {
					if( bOk == true ) {
						UI_DLG_Charge_CMoney.Show();
						OnClose();
					}
			} );
			return;
		}

		NGUI_MessageToast.ShowByTable( "IDS_GMONEY_BUY_COMPLETE" );
		
		// Both balances change and are saved before the lobby display is refreshed.
		PlayerData.userInfo.gMoney += gMoney;
		PlayerData.userInfo.cMoney -= cMoney;
		PlayerData.SavePlayerInfo();
		
		UI_RobbyMain.instance.UpdateCharcterMoneyInfo();
	}

	void OnBuyItem_Slot1() {
		
		BuyItem( 1, 1000 );
	}
	
	void OnBuyItem_Slot2() {
		
		BuyItem( 4, 5000 );
	}
	
	void OnBuyItem_Slot3() {
		
		BuyItem( 7, 10000 );
	}
	
	void OnBuyItem_Slot4() {
		
		BuyItem( 30, 50000 );
	}

	#endregion System_Functions
	

}
