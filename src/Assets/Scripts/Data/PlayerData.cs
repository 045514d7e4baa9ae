/*
 * Holds the game's global player state in static fields and keeps it in step with one save file
 * per part. Start publishes the instance and calls Init. Init creates the save objects, starts the
 * store, data, social and ad services, loads or creates each part, and builds the current
 * character's quest lists. A coroutine turns hatched eggs into pets once per second. CanBuyItem
 * checks the currencies, job and level before BuyItem deducts the prices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserInfo
{

	public int sMoney;
	/// <summary>
	/// Two currencies sit in StringNumber containers and are reached through the int properties
	/// below, which convert on get and set; sMoney is a plain int.
	/// </summary>
	public StringNumber _gMoney = new StringNumber();
	public StringNumber _cMoney = new StringNumber();

	public int gMoney 
	{
		get {
			return _gMoney.GetInt();
		}
		set {
			_gMoney.Set(value);
		}
	}
	public int cMoney 
	{
		get {
			return _cMoney.GetInt();
		}
		set {
			_cMoney.Set(value);
		}
	}


	public int stars;	
	public int playCount; // 게임 실행 횟수
	public bool swarmLogin; // 스와밍 샵 로그인을 승인했는지 여부

	public bool writeReview; // 리뷰를 했는지 여부
	public int fb_writeWall; // 페이스북 국내 포스팅 횟수
	public int fb_like; // 페북 국내 좋아요 횟수
	public int fb_inviteFriend; // 페북 초대 횟수

	/// <summary>
	/// Both volumes start at full, and Init turns music on only when the saved BGM volume is
	/// exactly 1.
	/// </summary>
	public float bgmSoundVolume = 1f;
	public float sfxSoundVolume = 1f;

}

public class PlayerData : MonoBehaviour {

	// save
	public static UserInfo _userInfo = new UserInfo();
	private static LocalSaveObject<UserInfo> _save_userInfo = null;

	public static CharacterSystem _characterList = new CharacterSystem();
	private static LocalSaveObject<CharacterSystem> _save_characterList = null;

	// save
	public static MyPetSystem _petSystem = new MyPetSystem();
	private static LocalSaveObject<MyPetSystem> _save_petSystem = null;

	// save
	public static MyEggSystem _eggSystem = new MyEggSystem();
	private static LocalSaveObject<MyEggSystem> _save_eggSystem = null;

	// save
	public static StageSystem _stageSystem = new StageSystem();
	private static LocalSaveObject<StageSystem> _save_stageSystem = null;

	public static PlayerData instance = null;

	public bool use_SwarmShop = false;
	
	public Player[] playersPrefab;
	public Pet[] petsPrefab;

	public UIFont uiFont;

	static NGUI_MessagePopup.OnCloseDelegate cl = null;
	static NGUI_MessagePopup.OnCloseDelegate cm = null;
	static NGUI_MessagePopup.OnCloseDelegate cn = null;

	private static bool isInit = false;
	public static void Init()
	{
		// isInit becomes true before the data load, so from then on a repeat call returns here
		// even if Init has not finished.
		if(isInit)	// 중복 호출 방지
			return;

		instance.CreateSingleton();

		// Each part has its own encrypted file under the persistent data path, and SavePlayerInfo
		// writes all five.
		_save_userInfo = new LocalSaveObject<UserInfo>(Application.persistentDataPath + "/_userInfo", true);
		_save_characterList = new LocalSaveObject<CharacterSystem>(Application.persistentDataPath + "/_characterList", true);
		_save_petSystem = new LocalSaveObject<MyPetSystem>(Application.persistentDataPath + "/_petSystem", true);
		_save_eggSystem = new LocalSaveObject<MyEggSystem>(Application.persistentDataPath + "/_eggSystem", true);
		_save_stageSystem = new LocalSaveObject<StageSystem>(Application.persistentDataPath + "/_stageSystem", true);

		Debug.Log("Unity PlayerData Init Start");

		Debug.Log("Unity PlayerData Init InAppBillingManager");
		GoogleIABManager.instance.Initialize("YOUR_GOOGLE_PLAY_PUBLIC_KEY", null, null);

		isInit = true;

		Debug.Log("Unity PlayerData Init DataManager");
		// The tables load before LoadPlayerInfo, and the quest lists are built after it, so they
		// use the loaded character's level and job.
		DataManager.instance.Load();

		LoadPlayerInfo();

		Debug.Log("Unity PlayerData Init quest");
		quest.BuildWatingList();
		quest.BuildRunningList(curCharacter.lv, curCharacter.job);

		Debug.Log("Unity PlayerData Init FacebookUtil");
		FacebookUtil.Init();

		Debug.Log("Unity PlayerData Init ChangeFont");
		instance.ChangeFont ();

		if (instance.use_SwarmShop) {
			Debug.Log("Unity PlayerData Init SwarmLoginManager.addLoginListener(");
		}

		Debug.Log("Unity PlayerData Init AdmobManager");
		AdmobManager.instance.Init();
		AdmobManager.instance.ShowAds();

		Debug.Log("Unity PlayerData Init UI_RobbyMain");
		if(null != UI_RobbyMain.instance) {
			UI_RobbyMain.instance.Init();
		}

		AudioController.EnableMusic(userInfo.bgmSoundVolume == 1.0f);
	}

	public void CreateSingleton() {
		// Loads the AudioController prefab from Resources and instantiates it; the new object is
		// not kept in a field.
		GameObject audio = Instantiate(Resources.Load ("AudioController") as GameObject) as GameObject;
	}

	public void ChangeFont() {
		// Passes the device's country code to the font localization component on uiFont.
		string loc = Android_LocaleInfo.GetContry ();
		uiFont.GetComponent<NGUI_FontLocalization> ().SetFont (loc);
	}

	public static UserInfo userInfo
	{
		get {
			return _userInfo;
		}
	}

	public static Character curCharacter
	{
		get {
			return _characterList.curCharacter;
		}
	}

	public static CharacterSystem charcters {
		get{
			return _characterList;
		}
	}

	/// <summary>
	/// quest and inventory follow the current character, while the pet and egg systems are shared
	/// by all characters.
	/// </summary>
	public static QuestSystem quest {
		get{
			return curCharacter.quest;
		}
	}
	
	public static InventorySystem inventory {
		get{
			return curCharacter.inventory;
		}
	}

	public static MyPetSystem petSystem {
		get{
			return _petSystem;
		}
	}

	public static MyEggSystem eggSystem {
		get{
			return _eggSystem;
		}
	}

	public void OnApplicationPause(bool pause) {

		if (pause) {
			AdmobManager.instance.HideAds();
		}
	}

	public void OnApplicationQuit() {
	}

	// Use this for initialization
	void Start () {
		instance = this;
		Init();

		StartCoroutine(timerCheck());
	}

	IEnumerator timerCheck()
	{
		while(true) {

			// 부화완료 체크
			eggSystem.CheckIncubatingTimer((List<MyEgg> retList) => {
				// Each hatched egg becomes a random pet of that egg's grade, the pet dialog
				// refreshes if it is open, and everything is saved; an empty list does nothing.
				if(retList.Count == 0)
					return;

				NGUI_MessageToast.ShowByTable("IDS_PET_BIRTH_SUCCESS");

				foreach(MyEgg egg in retList) {
					petSystem.AddPetRandom(egg.grade);
				}

				if(null != UI_DLG_Pet.instance) {
					UI_DLG_Pet.instance.UpdateAllSlot();
				}

				SavePlayerInfo();
			});

			// 사료 타이머
			petSystem.CheckFeedTimer((List<MyPet> retList) => {
				if(retList.Count == 0)
					return;
			});

			yield return new WaitForSeconds(1.0f);
		}
	}

	public static void ShowReview() {
		
		// The reward of 1 sMoney is granted and saved only on the first call, but the store page
		// opens every time.
		if(userInfo.writeReview == false) {
			userInfo.writeReview = true;
			userInfo.sMoney += 1;
			SavePlayerInfo();
		}
		
		Application.OpenURL("market://details?id=com.example.sampleapp");
	}

	public static void SavePlayerInfo() {
		SavePlayerInfo (false);
	}

	public static void SavePlayerInfo(bool saveServer) {

		// Every part is written in full on each call.
		_save_userInfo.Save (_userInfo);
		_save_characterList.Save (_characterList);
		_save_eggSystem.Save (_eggSystem);
		_save_petSystem.Save (_petSystem);
		_save_stageSystem.Save (_stageSystem);

	}

	private static void LoadPlayerInfo() {

		// With no user file, CreateCharacter(1) adds a character to the default list and only
		// userInfo is saved. If a character list file exists, the loaded list then replaces that
		// default list.
		if(_save_userInfo.IsExist()) {

			_userInfo = _save_userInfo.Load();
			charcters.CheckCharacter();

		} else {

			charcters.CheckCharacter();
			charcters.CreateCharacter(1);

			_save_userInfo.Save(_userInfo);
		}

		if(_save_characterList.IsExist()) {

			_characterList = _save_characterList.Load();
			charcters.CheckCharacter();

		} else {
			_save_characterList.Save(_characterList);
		}

		if(_save_eggSystem.IsExist()) {

			_eggSystem = _save_eggSystem.Load();
			
		} else {
			_save_eggSystem.Save(_eggSystem);
		}

		if(_save_petSystem.IsExist()) {

			_petSystem = _save_petSystem.Load();

		} else {

			_save_petSystem.Save(_petSystem);
		}

		if(_save_stageSystem.IsExist()) {
			
			_stageSystem = _save_stageSystem.Load();
			
		} else {
			
			// A new stage system starts with stage 1001 before its first save.
			_stageSystem.AddNewStage(1001);
			_save_stageSystem.Save(_stageSystem);
		}
	}	

	public static void Save_UserInfo_To_Server (string field, string data) {
	}

	public static void Restore_UserInfo_From_Server () {
	}

	public static bool CanBuyItem(Data_ITEM itemData)
	{
		// The checks run in order: gMoney, cMoney, sMoney, job, level. The first failure shows a
		// popup and returns false, and a price or limit of zero skips its check. For example,
		// price_gMoney 500 with 300 held fails here, and choosing yes opens the gMoney charge
		// dialog.
		if (itemData.price_gMoney > 0 && itemData.price_gMoney > userInfo.gMoney) {

			NGUI_MessagePopup.ShowByTable(NGUI_MessagePopup.TYPE.MB_YESNO, "IDS_NOT_ENOUGH_GMONEY", false, (bool bRet) => {
				if(bRet) {
					UI_DLG_Charge_GMoney.Show();
				}
			});
			return false;
		}

		if(itemData.price_cMoney > 0 && itemData.price_cMoney > userInfo.cMoney) {

			NGUI_MessagePopup.ShowByTable(NGUI_MessagePopup.TYPE.MB_YESNO, "IDS_NOT_ENOUGH_CMONEY", false, (bool bRet) => {
				if(bRet) {
					UI_DLG_Charge_CMoney.Show();
				}
			});
			return false;
		}

		if(itemData.price_sMoney > 0 && itemData.price_sMoney > userInfo.sMoney) {

			NGUI_MessagePopup.ShowByTable(NGUI_MessagePopup.TYPE.MB_YESNO, "IDS_NOT_ENOUGH_SMONEY", false, (bool bRet) => {
				if(bRet) {
					UI_DLG_Charge_SMoney.Show();
				}
			});
			return false;
		}

		if (itemData.limit_job > 0 && itemData.limit_job != curCharacter.job) {
			NGUI_MessagePopup.ShowByTable(NGUI_MessagePopup.TYPE.MB_YES, "IDS_NOT_MATCH_JOB");
			return false;
		}

		if (itemData.limit_lv > 0 && itemData.limit_lv > curCharacter.lv) {
			NGUI_MessagePopup.ShowByTable(NGUI_MessagePopup.TYPE.MB_YES, "IDS_NOT_ENOUGH_LV");
			return false;
		}

		return true;
	}

	public static void BuyItem(Data_ITEM itemData)
	{
		// All three prices are subtracted without checking balances, so CanBuyItem has to pass
		// first.
		userInfo.gMoney -= itemData.price_gMoney;
		userInfo.cMoney -= itemData.price_cMoney;
		userInfo.sMoney -= itemData.price_sMoney;
		
		SavePlayerInfo();
	}

}
