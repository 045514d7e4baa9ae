/*
 * Formats the in-game HUD: level, HP and SP bars with "cur/max" text, distance, score, money and
 * boxes collected, play-item icons, and stage or act clear banners. Other code reaches it through
 * the static instance set in Awake. Start resets the counters to zero.
 */
using UnityEngine;

public class UI_PlayerInfo : MonoBehaviour {
	
	public UILabel lvControl;
	public UISlider hpConrol;
	public UISlider spControl;	
	public UILabel hpTextControl;	
	public UILabel distanceTextControl;	
	public UILabel spTextControl;
	public UILabel moneyGetTextControl;
	public UILabel boxGetTextControl;
	public UILabel scoreTextControl;
	public UILabel stageClearTextControl;
	
	public static UI_PlayerInfo instance;
	
	public UISlicedSprite[] playItems;
	
	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		
		UpdateDistance(0.0f);
		UpdateScore(0);
		UpdateGetMoney(0);
		UpdateGetBox(0);
	}
	
	public void UpdateHP(int cur , int max) {
		
		
		// The slider gets cur/max as a fraction; 30 of 120 HP gives 0.25 and the text "30/120".
		float _rate = (float)cur / (float)max;
		this.hpConrol.sliderValue = _rate;
		this.hpTextControl.text =  cur.ToString() + "/" + max.ToString();
		
	}
	public void UpdateSP(int cur , int max) {
		
		float _rate = (float)cur / (float)max;
		this.spControl.sliderValue = _rate;
		this.spTextControl.text = cur.ToString() + "/" + max.ToString();
		
	}
	
	public void UpdateLv(int lv)
	{
		lvControl.text = lv.ToString();
	}
	
	public void UpdateDistance(float distance)
	{
		// The distance is truncated, not rounded, then grouped in thousands: 12345.7 becomes
		// "12,345m".
		distanceTextControl.text = string.Format("{0:#,##0}m" , (int)distance);
	}
	
	public void UpdateScore(int score)
	{
		// Same grouping; 1234 shows as "Score : 1,234".
		scoreTextControl.text = string.Format("Score : {0:#,##0}" , score);
	}
	public void UpdateGetMoney(int money)
	{
		moneyGetTextControl.text = string.Format("{0:#,##0}" , money);
	}
	
	public void UpdateGetBox(int box)
	{
		boxGetTextControl.text = box.ToString();
	}
	
	public void UpdatePlayItems()
	{
		for( int _i=0; _i < playItems.Length; _i++)
		{
			// Matched by index with UI_DLG_StartGame.use_playItem, which must hold at least
			// playItems.Length flags; an unused item is greyed out.
			playItems[_i].color = UI_DLG_StartGame.use_playItem[_i] ? Color.white : Color.gray;
		}
	}
	
	public void UpdateStageClear(int stage)
	{
		// Stage clear and act clear share one label, so the latest call overwrites the text.
		stageClearTextControl.GetComponent<NGUI_TweenPlay>().Play();
		stageClearTextControl.text = stage.ToString() + " Stage Clear";
	}
	
	public void UpdateActClear(int act)
	{
		stageClearTextControl.GetComponent<NGUI_TweenPlay>().Play();
		stageClearTextControl.text = act.ToString() + " Act Clear";
		
	}
}
