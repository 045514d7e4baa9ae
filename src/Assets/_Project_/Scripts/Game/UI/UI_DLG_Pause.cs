/*
 * Single pause dialog: Show activates it and sets game speed to zero, and its handlers restore
 * normal speed, load _Scene_Robby, or show the review.
 */
using UnityEngine;

public class UI_DLG_Pause : MonoBehaviour
{
	public static UI_DLG_Pause instance;

	void	   Awake()
	{
		instance	 = this;

		this.transform.localPosition	 = Vector3.zero;
		this.gameObject.SetActiveRecursively( false );
	}

	public static void Show()
	{
		// Ignored until the dialog's Awake has set the instance.
		if ( null == instance )
			return;

		instance.gameObject.SetActiveRecursively( true );
		GameManager.instance.SetGameSpeedScale( 0.0f );
	}

	void	   OnClose()
	{
		GameManager.instance.SetGameSpeedScale( 1.0f );
		this.gameObject.SetActiveRecursively( false );
	}

	void	   OnResume()
	{
		OnClose();
	}

	void	   OnGotoMain()
	{
		Application.LoadLevelAsync( "_Scene_Robby" );
	}

	void	   OnGotoReview()
	{
		PlayerData.ShowReview();
	}
}
