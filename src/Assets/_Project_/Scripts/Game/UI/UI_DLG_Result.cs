/*
 * Shows the end-of-run result dialog and, with parallel coroutines, counts up the score, reveals
 * stars, then ticks gold and experience into the player's totals. Show freezes game speed and
 * stops audio before the coroutines start. Best score and stars are written at once, and gold and
 * experience only after their animations finish. OnClose passes control to the quest result
 * dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_DLG_Result : MonoBehaviour
{
	public static UI_DLG_Result instance;

	public GameObject[] starObjectList;
	public UILabel control_totalScore;
	public UILabel control_bestScore;
	public UILabel control_getGMoney;
	public UILabel control_tatalGMoney;
	public UISlider control_expProgress;
	public UISlicedSprite control_lvUp;
	public UILabel control_userLV;

	public GameObject button_goToNext;

	void	   Awake()
	{
		instance	 = this;

		this.transform.localPosition	 = Vector3.zero;
		// The dialog starts hidden and is shown later through Show via the static instance.
		this.gameObject.SetActiveRecursively( false );
	}

	public void	   Show()
	{
		AdmobManager.instance.ShowAds();

		this.gameObject.SetActiveRecursively( true );
		// Stays hidden until showScore finishes, about 4 seconds later, so the player cannot leave
		// before the score is saved.
		button_goToNext.SetActiveRecursively( false );

		GameManager.instance.SetGameSpeedScale( 0.0f );
		AudioController.StopAll();

		int score		 = PlayStatus.GetScore();
		PlayerData.curCharacter.bestScore	 = Mathf.Max( score, PlayerData.curCharacter.bestScore );
		control_bestScore.text	 = string.Format( "{0:#,##0}", PlayerData.curCharacter.bestScore );

		foreach ( GameObject obj in starObjectList )
			obj.SetActiveRecursively( false );
		StartCoroutine( showScore() );
		StartCoroutine( showStar() );
		StartCoroutine( showGMoney() );
		StartCoroutine( showExp() );
	}

	IEnumerator		   showGMoney()
	{
		yield return new WaitForSeconds( 1.0f );

		float getMoney	 = PlayStatus.getMoney.GetInt();
		float haveMoney	 = PlayerData.userInfo.gMoney;
		// Display only: 30 steps of a tenth of a second move the earned amount into the total on
		// screen. For example, 300 earned moves 10 per step.
		float addMoney	 = getMoney / 30.0f;


		for ( int i = 0; i < 30; i++ )
		{
			getMoney	-= addMoney;
			haveMoney	+= addMoney;

			control_tatalGMoney.text	 = string.Format( "{0:#,##0}", ( int )haveMoney );
			this.control_getGMoney.text	 = string.Format( "{0:#,##0}", ( int )getMoney );

			yield return new WaitForSeconds( 0.1f );
		}

		// The real balance is changed only here, with the integer amount, which avoids float drift
		// from the display loop.
		PlayerData.userInfo.gMoney	+= PlayStatus.getMoney.GetInt();
	}

	IEnumerator		   showExp()
	{
		control_userLV.text	 = PlayerData.curCharacter.lv.ToString() + "LV";

		yield return new WaitForSeconds( 2.0f );

		control_lvUp.gameObject.SetActiveRecursively( false );
		float curExp	 = PlayerData.curCharacter.exp;
		int getExp		 = PlayStatus.getExp.GetInt();
		// With no experience gained, the level-up mark stays hidden and the bar is not changed.
		if ( getExp == 0 )
			yield break;
		float addExp	 = getExp / 30.0f;
		int lvBefore	 = PlayerData.curCharacter.lv;
		for ( int i = 0; i < 30; ++i )
		{
			curExp	+= addExp;

			int lv	 = lvBefore;
			// Climbs while the next level's threshold is already reached; requiring lv + 2 in the
			// table keeps the lv + 1 lookups below valid at the top level.
			while ( DataManager.TABLE_LV.ContainsKey( lv + 2 ) && DataManager.TABLE_LV[ lv + 1 ].exp <= curExp )
				++lv;

			int curLevelTotalExp	 = DataManager.TABLE_LV[ lv + 1 ].exp - DataManager.TABLE_LV[ lv ].exp;
			int curProgressExp		 = DataManager.TABLE_LV[ lv + 1 ].exp - ( int )curExp;

			// Fraction through the current level. For example, with thresholds 100 and 200 and 150
			// experience, the rate is 1 - 50/100 = 0.5.
			float rate	 = 1.0f - ( float )curProgressExp/( float )curLevelTotalExp;

			control_expProgress.sliderValue	 = rate;

			yield return new WaitForSeconds( 0.1f );
		}

		// Stored experience and level are recomputed from the table only after the bar animation
		// ends.
		PlayerData.curCharacter.exp	+= getExp;
		PlayerData.curCharacter.CalcLV();
		PlayerData.curCharacter.CalcStat();

		if ( PlayerData.curCharacter.lv != lvBefore )
			control_lvUp.gameObject.SetActiveRecursively( true );
		control_userLV.text	 = PlayerData.curCharacter.lv.ToString() + "LV";
	}

	IEnumerator		   showScore()
	{
		AudioController.Play( "ui_quest_clear" );
		this.transform.localScale	 = Vector3.zero;
		iTween.ScaleTo( this.gameObject, Vector3.one, 0.5f );

		float score		 = PlayStatus.GetScore();
		// 100 steps with a 0.01-second wait each, so the count takes at least 100 frames.
		float scoreAdd	 = score / 100;
		float scoreCur	 = 0.0f;
		for ( int i = 0; i < 100; ++i )
		{
			scoreCur += scoreAdd;
			control_totalScore.text	 = string.Format( "{0:#,##0}", ( int )scoreCur );
			yield return new WaitForSeconds( 0.01f );
			if ( !AudioController.IsPlaying( "ui_pointup" ) )
				AudioController.Play( "ui_pointup" );
		}
		// Sets the exact total, since the summed float steps may not land exactly on it.
		control_totalScore.text	 = string.Format( "{0:#,##0}", ( int )score );

		yield return new WaitForSeconds( 3.0f );

		// Submits the score only outside the editor, with a board chosen by level band (below 11,
		// or below 50); level 50 and above submits nothing.
		if ( !Application.isEditor )
		{
			if ( PlayerData.curCharacter.lv < 11 )
				HeyzapLib.submitScore( score.ToString(), score.ToString(), "fUu" );
			else
			if ( PlayerData.curCharacter.lv < 50 )
				HeyzapLib.submitScore( score.ToString(), score.ToString(), "fce" );
		}

		button_goToNext.SetActiveRecursively( true );

		PlayerData.SavePlayerInfo();
	}

	IEnumerator		   showStar()
	{
		yield return new WaitForSeconds( 1.5f );

		int score		 = PlayStatus.GetScore();
		int starCount	 = PlayStatus.GetStar( score );

		PlayerData.userInfo.stars += starCount;
		PlayerData.SavePlayerInfo();

		// Reveals starCount stars up to 2 and stops early. For example, starCount 2 shows indices
		// 0 and 1 and breaks at 2, while 3 or more shows every entry.
		for ( int i = 0; i < starObjectList.Length; ++i )
		{
			if ( i == 0 && 0 == starCount )
				break;
			if ( i == 1 && 1 == starCount )
				break;
			if ( i == 2 && 2 == starCount )
				break;

			GameObject obj	 = starObjectList[ i ];
			obj.active	 = true;
			Vector3 scale	 = obj.transform.localScale;
			// Each star starts three times larger and shrinks back to its original local scale.
			obj.transform.localScale	 = scale * 3.0f;
			iTween.ScaleTo( obj, iTween.Hash( "scale", scale, "time", 0.5f, "islocal", true ) );
			AudioController.Play( "ui_star" );
			yield return new WaitForSeconds( 0.3f );
		}
	}

	void	   OnClose()
	{
		UI_DLG_ResultQuest.instance.Show();
		this.gameObject.SetActiveRecursively( false );
	}
}
