/*
 * Runs a singleton dialog with four ways to earn sMoney: a Facebook request, a one-time like, a
 * wall post and a review. Awake registers the instance and hides the dialog, so Show does nothing
 * until then. Each reward raises PlayerData.userInfo.sMoney, saves with SavePlayerInfo and then
 * refreshes the lobby money display, in that order.
 */
using UnityEngine;


public class UI_DLG_Charge_SMoney : MonoBehaviour {

	public static UI_DLG_Charge_SMoney instance;
	public UISlicedSprite [] slotList;

	void Awake() {
		instance = this;
		transform.localPosition = Vector3.zero;
		gameObject.SetActiveRecursively( false );

		FacebookManager.dialogCompletedEvent += facebokDialogCompleted;
	}

	void OnDestroy() {
		FacebookManager.dialogCompletedEvent -= facebokDialogCompleted;
	}

	public static void Show() {
		if( null == instance ) 	return;

		instance.gameObject.SetActiveRecursively(true);
		// slotList is zero-based, so element 1 greys the second slot (the like) and element 3
		// greys the fourth (the review) once each has been used.
		instance.slotList[ 1 ].color = (PlayerData.userInfo.fb_like > 0 ? Color.gray : Color.white);
		instance.slotList[ 3 ].color = (PlayerData.userInfo.writeReview  ? Color.gray : Color.white );

	}


	void OnClose() {
		gameObject.SetActiveRecursively( false );
	}

	private void facebokDialogCompleted() {

	}

	void OnBuyItem_Slot1() {
		// The second login check runs right after the login dialog opens, so the request dialog
		// appears on this press only if login already holds by then.
		if( FacebookUtil.IsFacebookLogin() == false ) FacebookUtil.ShowFacebookLoginDialog();
		if (FacebookUtil.IsFacebookLogin())
		{
			FacebookUtil.ShowFacebookRequestDialog("Dragon Knights", string.Empty, (string url) =>
			{
				PlayerData.userInfo.sMoney++;
				PlayerData.SavePlayerInfo();
				UI_RobbyMain.instance.UpdateCharcterMoneyInfo();
			});
		}
	}

	void OnBuyItem_Slot2() {
		// A positive fb_like blocks this handler, so the reward is granted once; the counter rises
		// without waiting for any result from Like.
		if( PlayerData.userInfo.fb_like > 0 )	return;
		FacebookUtil.Like();

		PlayerData.userInfo.fb_like ++;
		PlayerData.userInfo.sMoney ++;
		PlayerData.SavePlayerInfo();
		UI_RobbyMain.instance.UpdateCharcterMoneyInfo();
	}

	void OnBuyItem_Slot3() {
		if( FacebookUtil.IsFacebookLogin() == false ) FacebookUtil.ShowFacebookLoginDialog();
		if( FacebookUtil.IsFacebookLogin() ) FacebookUtil.PostWall( "Dragon Knights" ,()=>
		                                                           {
			PlayerData.userInfo.sMoney ++; 
			PlayerData.SavePlayerInfo();
			UI_RobbyMain.instance.UpdateCharcterMoneyInfo();
		});
	}

	void OnBuyItem_Slot4() {
		if( PlayerData.userInfo.writeReview ) return;

		PlayerData.ShowReview();
		UI_RobbyMain.instance.UpdateCharcterMoneyInfo();
	}


}
