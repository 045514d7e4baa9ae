/*
 * Shows one skill in the skill dialog with its name, level, bonuses, icon and learn or enchant
 * button, and buys its next level. Create builds the slot from the skill table and the current
 * character's skill system. It stores the current level's data for the name colour and
 * description, and the next level's data for the button. A confirmed purchase spends gMoney,
 * learns the skill, recalculates stats, saves, refreshes the stat and money displays, then calls
 * Create again to show the new level.
 */
using UnityEngine;

public class UI_DLG_Skill_SlotInfo : MonoBehaviour {

	public int				skill_id;

	public UILabel			learnPrice_control;
	public UILabel			learnButtonText_control;
	public GameObject		learnButton_control;

	public UILabel			skillName_control;
	public UILabel			skillDesc_control;
	public UISlicedSprite	skillIcon_control;
	public UISlicedSprite	slotBG_control;


	
	Data_SKILL		curSkillData;
	Data_SKILL		nextSkillData;


	#region System_Functions

	public void OnLearnButtonPress() {

		// nextSkillData stays null until Create finds a next level. At the top level the button is
		// hidden and this field keeps the data it last held.
		if( nextSkillData != null ) {
			// The funds check comes before the confirm dialog. Short of gMoney, the player is
			// offered the charge dialog instead.
			if( nextSkillData.price > PlayerData.userInfo.gMoney ) {
				
				NGUI_MessagePopup.ShowByTable( NGUI_MessagePopup.TYPE.MB_YESNO, "IDS_NOT_ENOUGH_GMONEY", false,
					( bool bRet ) => {
						if( bRet == true )
						{
							UI_DLG_Charge_GMoney.Show();
						}
					} );
				return;
			}

			NGUI_MessagePopup.ShowLearnSkill( DataManager.GetString( "IDS_MSG_LEARN_SKILL" ), nextSkillData,
				( bool bRet ) => {
					
					if( bRet == true ) {
						PlayerData.userInfo.gMoney			-= nextSkillData.price;
						PlayerData.curCharacter.skillSystem.LearnSkill( skill_id.ToString() );
						PlayerData.curCharacter.CalcStat();
						PlayerData.SavePlayerInfo();

						UI_DLG_Stat.instance.UpdateUI();
						UI_RobbyMain.instance.UpdateCharcterMoneyInfo();

						// Rebuilding reads the newly learned level, so the label, description and
						// price all move up one level.
						Create( skill_id );
					}
			
				} 
			);		
		}

	}

	public void Start()
	{
		// The slot stays hidden unless a preset skill_id above 0 lets Create fill and show it.
		gameObject.SetActiveRecursively( false );

		if( skill_id > 0 ) {
			Create( skill_id );
		}
	}

	#endregion System_Functions
	

	public void Create( int _skill_id ) {

		// An unknown id logs an error and leaves the slot hidden and its data unchanged.
		if( DataManager.TABLE_SKILL.ContainsKey( _skill_id ) == false ) {
			Debug.LogError( "UI_DLG_SKILL_SLOTInfo Create Errro id " + _skill_id );
			return;
		}

		gameObject.SetActiveRecursively( true );

		skill_id			= _skill_id;

		// An unlearned skill previews level 1 and offers level 1 for purchase. A learned skill at
		// level 3 offers level 4.
		int nextLv			= 1;
		int curLv			= 0;

		if( PlayerData.curCharacter.skillSystem.IsExist( _skill_id.ToString() ) ) {

			curSkillData	= PlayerData.curCharacter.skillSystem.GetSkillData( skill_id );
			curLv			= curSkillData.lv;
			nextLv			= curLv + 1;

			string skillTypeColor		= getSkillNameColor();
			skillName_control.text		= skillTypeColor + "LV." + curLv + " " + DataManager.GetString( "IDS_SKILLNAME_" + skill_id.ToString() );

			slotBG_control.color		= Color.white;

			learnButtonText_control.text= DataManager.GetString( "IDS_ENCHANT" );
		} else {

			curSkillData	= DataManager.TABLE_SKILL[skill_id][1];

			string skillTypeColor		= getSkillNameColor();
			skillName_control.text		= skillTypeColor + DataManager.GetString( "IDS_SKILLNAME_" + skill_id.ToString() );

			slotBG_control.color		= Color.gray;

			learnButtonText_control.text= DataManager.GetString( "IDS_LEARN" );
		}


		// Desc
		skillDesc_control.text			= getSkillDesc();


		// Learn Button
		if( DataManager.TABLE_SKILL[ skill_id ].ContainsKey( nextLv ) )
		{
			// The button appears only when the table has a row for nextLv. At the top level it is
			// hidden.
			learnButton_control.SetActiveRecursively( true );
			nextSkillData					= DataManager.TABLE_SKILL[ skill_id ][ nextLv ];

			// Shows the price with group separators, so 12500 appears as 12,500 where the culture
			// uses commas.
			learnPrice_control.text			= string.Format( "{0:#,##0}", nextSkillData.price );
		}
		else
		{
			learnButton_control.SetActiveRecursively( false );
		}

		skillIcon_control.spriteName		= "skill_" + skill_id.ToString();
	}

	string getSkillNameColor() {

		// This NGUI colour tag is prefixed to the name. Type 2 and PASSIVE each get their own tag,
		// and every other type keeps the red default.
		string color							= "[FF0000]";

		if( curSkillData.type == 2 ) {
			color								= "[0090FF]";
		}
		else if( curSkillData.type == (int)SkillSystem.TYPE_SKILL.PASSIVE ) {
			color								= "[00FF00]";
		}

		return color;
	}

	string getSkillDesc() {

		StringMerge str							= new StringMerge();

		// Lines start with a black colour tag. A type matching none of the three branches gets
		// only this tag.
		str				+= "[000000]";

		if( curSkillData.type == 1 )
		{
			if( curSkillData.add_damage > 0 ) {
				str				+= DataManager.GetString( "IDS_STAT_ADD_DAMAGE" ) + " +" + curSkillData.add_damage;
				str				+= "\n";
			}
			
			if( curSkillData.add_knockback > 0 ) {
				str				+= DataManager.GetString( "IDS_STAT_KNOCKBACK" ) + " +" + curSkillData.add_knockback + "m";
				str				+= "\n";
			}
			
			if( curSkillData.add_attackSpeed > 0 ) {
				// Attack speed is written with a minus sign, unlike the other bonuses.
				str				+= DataManager.GetString( "IDS_STAT_ADD_ATT_SPEED" ) + " -" + curSkillData.add_attackSpeed;
				str				+= "\n";
			}
		}
		else if( curSkillData.type == 2 )
		{
			// For type 2 the duration line is always shown, followed by any positive bonuses.
			str				+= DataManager.GetString( "IDS_STAT_DURATION" ) + " " + curSkillData.duration;
			str				+= "\n";

			if( curSkillData.add_damage > 0 ) {
				str				+= DataManager.GetString( "IDS_STAT_ADD_DAMAGE" ) + " +" + curSkillData.add_damage;
				str				+= "\n";
			}
			
			if( curSkillData.add_defense > 0 ) {
				str				+= DataManager.GetString( "IDS_STAT_ADD_DEFENSE" ) + " +" + curSkillData.add_defense;
				str				+= "\n";
			}
			
			if( curSkillData.add_knockback > 0 ) {
				str				+= DataManager.GetString( "IDS_STAT_KNOCKBACK" ) + " +" + curSkillData.add_knockback + "m";
				str				+= "\n";
			}
			
			if( curSkillData.add_attackSpeed > 0 ) {
				str				+= DataManager.GetString( "IDS_STAT_ADD_ATT_SPEED" ) + " -" + curSkillData.add_attackSpeed;
				str				+= "\n";
			}  
		}
		else if( curSkillData.type == (int)SkillSystem.TYPE_SKILL.PASSIVE ) //! 패시브
		{
			if( curSkillData.add_str > 0 ) {
				str				+= DataManager.GetString( "IDS_STAT_STR" ) + " +" + curSkillData.add_str;
				str				+= "\n";
			}
			
			if( curSkillData.add_con > 0 ) {
				str				+= DataManager.GetString( "IDS_STAT_CON" ) + " +" + curSkillData.add_con;
				str				+= "\n";
			}
			
			if( curSkillData.add_maxHp > 0 ) {
				str				+= DataManager.GetString( "IDS_STAT_HP" ) + " +" + curSkillData.add_maxHp;
				str				+= "\n";
			}
			
			if( curSkillData.add_piercingChance > 0 ) {
				// Piercing chance is shown as "+%" followed by the value.
				str				+= DataManager.GetString( "IDS_STAT_PIERCING" ) + " +%" + curSkillData.add_piercingChance;
				str				+= "\n";
			}
			
			if( curSkillData.add_event_magnetic > 0 ) {
				str				+= DataManager.GetString( "IDS_STAT_MAGNETIC" ) + " +" + curSkillData.add_event_magnetic;
				str				+= "\n";
			}
			
			if( curSkillData.add_event_super > 0 ) {
				str				+= DataManager.GetString( "IDS_STAT_SUPER" ) + " +" + curSkillData.add_event_super;
				str				+= "\n";
			}

			if( curSkillData.add_attackSpeed > 0 ) {
				str				+= DataManager.GetString( "IDS_STAT_ADD_ATT_SPEED" ) + " -" + curSkillData.add_attackSpeed;
				str				+= "\n";
			}
		}
		



		return str.text;
	}

}
