/*
 * Drives the lobby screen: Awake publishes the component as a static instance, Start runs Init to
 * fill the currency and star labels, refresh the stat and equipment dialogs, show ads and start
 * lobby music, and the button callbacks open dialogs or change settings kept in PlayerData.
 */
using UnityEngine;


public class UI_RobbyMain : MonoBehaviour {

	public static UI_RobbyMain instance;
	public UILabel cMoney_control;
	public UILabel gMoney_control;
	public UILabel sMoney_control;
	public UILabel stars_control;
	public UICheckbox sound_control;

	public GameObject button_Swarm;

	
	#region UNITY FUNCTION


	void Awake (){
		instance = this;
	}

	void Start () {
		Init ();
	}
	
	#endregion
	
	#region BUTTON CALLBACK
	

	public void OnGameStartPress() {
		UI_DLG_SelectMap.instance.Show();
	}
	
	public void OnCMoneyChargePress() {
		UI_DLG_Charge_CMoney.Show();
	}
	
	public void OnGMoneyChargePress() {
		UI_DLG_Charge_GMoney.Show();
	}

	public void OnSMoneyChargePress() {
		UI_DLG_Charge_SMoney.Show();
	}

	
	/// <summary>
	/// Volume acts as a two-state toggle: any value above zero becomes 0, anything else 1; the
	/// setting is saved before the music is switched, then StopAll runs when muted and the lobby
	/// track plays otherwise.
	/// </summary>
	public void OnSoundOnOffPress() {
		if( PlayerData.userInfo.bgmSoundVolume > 0 )	PlayerData.userInfo.bgmSoundVolume = 0f;
		else PlayerData.userInfo.bgmSoundVolume = 1f;

		PlayerData.SavePlayerInfo();
		AudioController.EnableMusic(PlayerData.userInfo.bgmSoundVolume == 1);


		if( PlayerData.userInfo.bgmSoundVolume == 0f ) {
			AudioController.StopAll();
		} else {
			AudioController.PlayMusic("bgm_lobby");
		}
	}
	
	public void OnExitGamePress() {
		Application.Quit();
	}


	
	public void OnSkillPress() {

		UI_DLG_Skill.instance.Show();
	}

	public void OnCharacterPress() {
		UI_DLG_Character.instance.Show();
	}

	public void OnPetPress() {
		UI_DLG_Pet.instance.Show();
	}

	public void OnQuestPress() {
		UI_DLG_Quest.instance.Show();
	}



	/// <summary>
	/// Picks a leaderboard ID by level: below 11 uses the first, 11 to 49 the second, and at 50 or
	/// above no board is shown.
	/// </summary>
	public void OnLeaderBoard() {
		if (PlayerData.curCharacter.lv < 11)
        {
            HeyzapLib.showLeaderboards("fUu");
        }
        else if (PlayerData.curCharacter.lv < 50)
        {
            HeyzapLib.showLeaderboards("fce");
        }
	}
	public void OnSwarmPress() {

	}

    public void OnHeyzapCheckin()
    {
        HeyzapLib.checkin();
    }

	public void Init() {
		UpdateCharcterMoneyInfo();
		UI_DLG_Stat.instance.UpdateUI();
		UI_DLG_Equip.instance.UpdateUI_EquipSlot();
		AdmobManager.instance.ShowAds();
		UI_RobbyCharacter.instance.Init();


		UpdateSwarmUI();
		AudioController.PlayMusic("bgm_lobby");
	}


	public void UpdateSwarmUI() {
	}
	
	public void UpdateCharcterMoneyInfo() {
		gMoney_control.text = PlayerData.userInfo.gMoney.ToString();
		cMoney_control.text = PlayerData.userInfo.cMoney.ToString();
		sMoney_control.text = PlayerData.userInfo.sMoney.ToString();
		stars_control.text = PlayerData.userInfo.stars.ToString();
		// The checkbox starts checked when music is muted, that is when the volume is exactly 0.
		sound_control.startsChecked = (PlayerData.userInfo.bgmSoundVolume == 0f);
	}
	#endregion
	
}
