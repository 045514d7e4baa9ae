/*
 * Fills a stat panel from the current character in PlayerData. UpdateUI first has the character
 * recalculate its stats. It then writes the level, name, an experience bar, and attack and defense
 * from BattleSystem plus the character's add values. Four fractional stats are formatted by
 * getFloatStr. Show and Hide act through the static instance set in Awake and do nothing before it
 * exists.
 */
using UnityEngine;

public class UI_DLG_Stat : MonoBehaviour {
	
	public static UI_DLG_Stat instance;
	
	public UILabel stat_att;
	public UILabel stat_def;
	public UILabel stat_hp;
	
	public UILabel stat_knockback;
	public UILabel stat_attackSpeed;
	
	public UILabel stat_super;
	public UILabel stat_magnetic;
	
	public UISlider stat_exp;
	
	
	public UILabel chracterName;
	public UILabel chracterLV;
	
	void Awake() {
		instance = this;
		
		transform.localPosition = Vector3.zero;
		gameObject.SetActiveRecursively(true);
	}
	
	public static void Show() {
		if (null== instance) return;
		instance.gameObject.SetActiveRecursively(true);
	}
	
	public static void Hide() {
		if (null== instance) return;
		instance.gameObject.SetActiveRecursively(false);
	}
		
	private void OnClose() {
		Hide();
	}
	
	public void UpdateUI() {
		
		PlayerData.curCharacter.CalcStat();
		
		chracterLV.text = "LV" +  PlayerData.curCharacter.lv.ToString();
		chracterName.text = PlayerData.curCharacter.name;
		
		if (DataManager.TABLE_LV.ContainsKey(PlayerData.curCharacter.lv+1)) {
			// Fraction of the next level's required exp: exp 50 against a lv+1 entry of 200 gives
			// 0.5. With no lv+1 entry the bar is shown full.
			stat_exp.sliderValue = (float)PlayerData.curCharacter.exp / (float)DataManager.TABLE_LV[PlayerData.curCharacter.lv+1].exp;
		} else {
			// 最高Level...
			stat_exp.sliderValue =  1.0f;
		}
		
		int att = BattleSystem.get_AttackPower( PlayerData.curCharacter.stat_str, PlayerData.curCharacter.lv );
		att += PlayerData.curCharacter.stat_add_damage;
		this.stat_att.text = att.ToString();
		
		int def = BattleSystem.get_DefensePower( PlayerData.curCharacter.stat_con );
		def += PlayerData.curCharacter.stat_add_defense;
		this.stat_def.text = def.ToString();
		
		this.stat_hp.text = PlayerData.curCharacter.stat_maxHp.ToString();
		this.stat_knockback.text = getFloatStr(PlayerData.curCharacter.stat_knockback);
		this.stat_attackSpeed.text = getFloatStr(PlayerData.curCharacter.stat_attackSpeed);
		this.stat_magnetic.text = getFloatStr(PlayerData.curCharacter.stat_event_magnetic);
		this.stat_super.text = getFloatStr(PlayerData.curCharacter.stat_event_super);
	}
	
	private string getFloatStr( float fValue ) {
		// Keeps one decimal place by truncating. 1.25 becomes 12 and is shown as "1.2", while 0.5
		// becomes 5 and takes the else branch to give "0.5".
		int _value = (int)(fValue * 10.0f);
		
		if (_value >= 10) {
			return ( _value.ToString().ToCharArray()[0] + "." + _value.ToString().ToCharArray()[1] );
		} else {
			return ( "0" + "." +  _value.ToString().ToCharArray()[0]);
		}
	}
}
