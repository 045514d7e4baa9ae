/*
 * Shop popup for buying cMoney with real money. Each slot handler passes a market product id to
 * OnBuyItem_Google, whose success callback credits cMoney by a fixed amount per product, refreshes
 * the lobby money display, shows a toast and saves the player. OnBuyItem_Swarm credits by listing
 * id instead. The slot handlers do nothing when the Swarm shop flag is set.
 */
using UnityEngine;

public class UI_DLG_Charge_CMoney : MonoBehaviour {

	public static UI_DLG_Charge_CMoney	instance;



	#region System_Functions

	void Awake() {

		instance 							= this;
		transform.localPosition				= Vector3.zero;
		// The popup starts hidden, and the static Show does nothing until Awake has set instance.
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

	void OnBuyItem_Google( string marketItemID )
	{
		Debug.Log("Charge CMONEY Start");
		// Currency is credited only in the success callback. A failure just logs the message and
		// leaves the balance unchanged.
		GoogleIABManager.instance.PurchaseProduct( marketItemID,
			( GooglePurchase purchaseInfo ) => {
				Debug.Log ("BuyMarketItem Complete = " + purchaseInfo.productId);
				
				// 재화 변경
				Debug.Log ("PlayerData.saveData.cMoney = " + PlayerData.userInfo.cMoney);
				// Product ids map to amounts: cash_10001 adds 10, cash_10002 adds 20, cash_10003
				// adds 30 and cash_10004 adds 50. Any other id adds nothing but still refreshes,
				// shows the toast and saves.
				if( marketItemID == "cash_10001" ) {
					PlayerData.userInfo.cMoney += 10;
				}
				else if( marketItemID == "cash_10002" ) {
					PlayerData.userInfo.cMoney += 20;
				}
				else if( marketItemID == "cash_10003" ) {
					PlayerData.userInfo.cMoney += 30;
				}
				else if( marketItemID == "cash_10004" ) {
					PlayerData.userInfo.cMoney += 50;
				}
				Debug.Log ("PlayerData.saveData.cMoney = " + PlayerData.userInfo.cMoney);

				UI_RobbyMain.instance.UpdateCharcterMoneyInfo();
				
				NGUI_MessageToast.ShowByTable( "IDS_CMONEY_BUY_COMPELTE" );
				PlayerData.SavePlayerInfo();
			},
			
			( string msg ) => {
				Debug.LogError( "UI_DLG_Charge_Cmoney Purchase Failed : " + msg );
			} );
	}
	
	void OnBuyItem_Swarm(int itemListingID)
	{
		SwarmStore.purchaseItemListing(itemListingID, (int ret) => {
			Debug.Log("OnBuyItem_Swarm itemListingID :" + itemListingID);
			Debug.Log("OnBuyItem_Swarm ret :" + ret);	
			// 재화 변경
			if( itemListingID == 1240 ) {
				PlayerData.userInfo.cMoney += 10;
			}
			else if( itemListingID == 1242 ) {
				PlayerData.userInfo.cMoney += 20;
			}
			else if( itemListingID == 1244 ) {
				PlayerData.userInfo.cMoney += 30;
			}
			else if( itemListingID == 1246 ) {
				PlayerData.userInfo.cMoney += 50;
			}
		});
	} 

	void OnBuyItem_Slot1()
	{
		if( PlayerData.instance.use_SwarmShop )
		{
		}
		else
		{
			OnBuyItem_Google( "cash_10001" );
		}
	}
	
	void OnBuyItem_Slot2()
	{
		if( PlayerData.instance.use_SwarmShop )
		{
		}
		else
		{
			OnBuyItem_Google( "cash_10002" );
		}
	}
	
	void OnBuyItem_Slot3()
	{
		if( PlayerData.instance.use_SwarmShop )
		{
		}
		else
		{
			OnBuyItem_Google( "cash_10003" );
		}
	}
	
	void OnBuyItem_Slot4()
	{
		if( PlayerData.instance.use_SwarmShop )
		{
		}
		else
		{
			OnBuyItem_Google( "cash_10004" );
		}
	}
	#endregion System_Functions
	

}
