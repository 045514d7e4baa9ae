// One test a job of JOBS.md: the host played by a script as a player would type it, checked on what the game then shows.
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Each test starts the built host in its own process through HostRun.Run, from a new temporary
/// save unless one is passed and always with seed 1, so its numbers repeat from run to run. A
/// script line is a command: wait moves the game's clock on by seconds, press calls a method on the
/// object at a path, show prints 'path = value' lines and pos prints 'name at x y', with 'no
/// object: path' when a path finds nothing, gui clicks a cheat-panel button by its label or the
/// label's start, type fills that panel's text field, and touch and release drive the screen.
/// </summary>
public class JobTests
{
	// the lobby after the splash, with the cheat panel's money
	const string Rich = "wait 1\ngui AddGmoeny\ngui AddCmoeny\nwait 0.1\n";

	// act 1 chosen, then started, from the lobby
	const string Act1 = "press UI_RobbyMain/GameStartButton OnGameStartPress\npress UI_DLG_SelectMap/Act1 OnButtonClick\n";
	/// <summary>
	/// Play has no wait in front, so it can follow other lobby steps such as Hatched and UsePet, or
	/// Job20's return from a first run; Start puts before it the one-second wait that reaches the
	/// lobby.
	/// </summary>
	const string Play = Act1 + "press UI_DLG_StartGame OnStartGame\n";
	const string Start = "wait 1\n" + Play;

	// an egg of that grade bought with the cheat's crystals, incubated and hatched at once; the pet dialog stays open
	static string Hatched(int grade)
	{
		// The slot's button is pressed twice: the first press, confirmed with OnYes, buys the egg,
		// and the second starts incubating it, the order Job07 spells out step by step.
		string slot = "press UI_DLG_Pet/scrollGrid/Incubator/Grade" + grade + " OnButtonPress\n";
		// The crystals come first so that the egg and the hatching at once can be paid whatever
		// the script did before; the egg lands in EggSlot(Clone) and the pet in PetSlot(Clone),
		// the slot UsePet then presses.
		return "gui AddCmoeny\nwait 0.1\npress UI_RobbyMain OnPetPress\nwait 0.1\n" + slot + "press NGUI_MessagePopup OnYes\n" + slot
			+ "wait 0.1\npress UI_DLG_Pet/scrollGrid/EggSlot(Clone) OnBirthDirect_Press\npress NGUI_MessagePopup OnYes\nwait 0.1\n";
	}

	// the play item of that type chosen and bought for the run, which puts it in use
	static string Bought(int item)
	{
		// The number picks ItemN on the start dialog: the tests use 0 for the magnet, 1 for the
		// shield that blocks a warning strike and 3 for the revive, going by Job12's item
		// description and the names of Job15 and Job16.
		return "press UI_DLG_StartGame/Item" + item + " OnSelected\npress UI_DLG_StartGame OnBuyItem\npress NGUI_MessagePopup OnYes\n";
	}

	/// <summary>
	/// OnUsePet_Press makes the only hatched pet the one in use (Job07 then reads 'Put away' on
	/// that button), and OnClose shuts the pet dialog that Hatched leaves open.
	/// </summary>
	const string UsePet = "press UI_DLG_Pet/scrollGrid/PetSlot(Clone) OnUsePet_Press\npress UI_DLG_Pet OnClose\n";

	// the cheat panel gives, wears and enchants the copper ring (seed 1: the enchantment succeeds)
	const string Ring = "type 16001\ngui AddItem\nwait 0.1\ngui EquipItem\nwait 0.1\ngui Enchant\nwait 0.1\n";

	/// <summary>
	/// Every test that gives gui or type commands runs through this.
	/// </summary>
	static string Cheat(string script, string save = null) { return HostRun.Run(script, save, "--cheat"); }

	[Fact]
	public void Job01_ANewPlayerStartsInTheLobbyWithTheFirstCharacter()
	{
		// A new player with no save: the lobby, the skill dialog and the act list are read without
		// any cheat.
		string o = HostRun.Run(@"wait 1
			show
			press UI_RobbyMain/SkillButton OnSkillPress
			show UI_DLG_Skill/scrollGrid/SkillSlot(Clone)[0]/skillName_control
			press UI_RobbyMain/GameStartButton OnGameStartPress
			show UI_DLG_SelectMap/Act1");
		// A fresh save holds no gold and no stars.
		Assert.Contains("UI_RobbyMain/gMoney_control = 0", o);
		Assert.Contains("UI_RobbyMain/stars_control = 0", o);
		// The Knight's base stats with only the starting equipment; Job04's comment gives the 120
		// HP and the 7 strength and constitution behind them.
		Assert.Contains("UI_DLG_Stat/stat_att = 15", o);
		Assert.Contains("UI_DLG_Stat/stat_hp = 120", o);
		// The two starting pieces fill slots 0 and 1; slot 2 is the ring slot that Job02 and Job05
		// fill with item_16001.
		Assert.Contains("UI_DLG_Equip/equipSlotIconList[0] = item_11001", o);
		Assert.Contains("UI_DLG_Equip/equipSlotIconList[1] = item_13001", o);
		Assert.Contains("UI_DLG_Story/characterName_control = Knight", o);
		Assert.Contains("UI_DLG_Story/characterStory_control = A young knight", o);
		// Only the text is matched, because the slot's full value carries a colour tag in front,
		// as Job06 shows for Sword Wave at LV.2.
		Assert.Contains("LV.1 Sword Wave", o);
		// Act 1 starts unlocked: nothing under it is named lockImage.
		Assert.DoesNotContain("UI_DLG_SelectMap/Act1/lockImage", o);
	}

	[Fact]
	public void Job02_ProgressIsSavedEncryptedAndLoadedBack()
	{
		// A save folder of the test's own, shared by both host runs; HostRun deletes only folders
		// it creates itself, so this one is deleted at the end.
		string save = Directory.CreateTempSubdirectory("dk-save").FullName;
		Cheat(Rich + @"press UI_DLG_Equip OnEquipChange_Ring
			press UI_DLG_EquipChange/scrollGrid/EquipSlot(Clone) OnBuyButtonPress
			press NGUI_MessagePopup OnYes
			press UI_DLG_EquipChange/scrollGrid/EquipSlot(Clone) OnChangeEquipPress
			press UI_RobbyCharacter OnCharacterSlotRightPress
			press UI_RobbyCharacter OnCharacterSlotLeftPress", save);
		// The user-info file, read as UTF-16 text, must not show the field name gMoney, which a
		// save written as readable JSON would contain.
		Assert.DoesNotContain("gMoney", File.ReadAllText(Path.Combine(save, "_userInfo"), System.Text.Encoding.Unicode));
		// a save from before the third job was in the game
		var characters = new LocalSaveObject<CharacterSystem>(Path.Combine(save, "_characterList"), true);
		CharacterSystem saved = characters.Load();
		// Dropping key "3" makes the saved list look like one from before the third character; the
		// next run must still reach the Ranger two steps to the right.
		saved.charList.Remove("3");
		characters.Save(saved);

		string o = HostRun.Run("wait 1\nshow\npress UI_RobbyCharacter OnCharacterSlotRightPress\npress UI_RobbyCharacter OnCharacterSlotRightPress\nshow UI_DLG_Story", save);
		// 800 is the cheat's 1000 gold less the ring's 200 (Job05 ends at 700 after a further 100
		// for the enchantment); the 100 crystals are AddCmoeny's, untouched.
		Assert.Contains("UI_RobbyMain/gMoney_control = 800", o);
		Assert.Contains("UI_RobbyMain/cMoney_control = 100", o);
		Assert.Contains("UI_DLG_Equip/equipSlotIconList[2] = item_16001", o);
		// The worn ring survives the reload: 130 is the base 120 plus the ring's 10.
		Assert.Contains("UI_DLG_Stat/stat_hp = 130", o);
		Assert.Contains("UI_DLG_Story/characterName_control = Ranger", o);
		Directory.Delete(save, true);
	}

	[Fact]
	public void Job03_StepThroughTheCharactersAndBuyALockedOne()
	{
		const string StartAndEquip = "press UI_RobbyMain/GameStartButton OnGameStartPress\npress UI_DLG_Equip OnEquipChange_Ring\n";
		// One step right reaches the locked Mage; before she is bought the start button and the
		// Equip dialog are missing, after buying they are there, and one more step right reaches a
		// third character whose buy button only answers that it comes later.
		string o = Cheat(Rich + "press UI_RobbyCharacter OnCharacterSlotRightPress\nshow UI_RobbyCharacter/buyButton_control\n" + StartAndEquip
			+ @"press UI_RobbyCharacter OnCharacterBuyPress
			press NGUI_MessagePopup OnYes
			show UI_RobbyCharacter/buyButton_control
			show UI_DLG_Story/characterName_control
			" + StartAndEquip + @"show UI_DLG_SelectMap/Act1
			show UI_DLG_EquipChange/scrollGrid/EquipSlot(Clone)/itemIcon_control
			press UI_RobbyCharacter OnCharacterSlotRightPress
			press UI_RobbyCharacter OnCharacterBuyPress
			show NGUI_MessagePopup/text_control");
		Assert.Contains("UI_RobbyCharacter/buyButton_control/buyButtonPrice_control = 500", o);
		// The first show of the buy button prints its two child lines and the one after the
		// purchase prints none, so the count stays at 2.
		Assert.Equal(2, o.Split('\n').Count(l => l.StartsWith("UI_RobbyCharacter/buyButton_control/")));	// before the purchase only
		Assert.Contains("UI_DLG_Story/characterName_control = Mage", o);
		// the Mage not bought can't be started or equipped; bought, she can
		Assert.Equal(new[] { "no object: UI_RobbyMain/GameStartButton", "no object: UI_DLG_Equip", "no object: UI_RobbyCharacter/buyButton_control" },
			o.Split('\n').Where(l => l.StartsWith("no object")));
		// The three misses above are checked as the whole filtered list, in order, so any other
		// 'no object' line fails the test; these two lines come from the second StartAndEquip,
		// after the purchase.
		Assert.Contains("UI_DLG_SelectMap/Act1/", o);
		Assert.Contains("EquipSlot(Clone)/itemIcon_control = item_16001", o);
		Assert.Contains("NGUI_MessagePopup/text_control = Coming in a later update", o);
	}

	[Fact]
	public void Job04_TheStatsAddEquipmentEnchantmentPassiveSkillAndPet()
	{
		// Ring gives, wears and enchants item 16001, type 1003 with LearnSkill learns the passive
		// Iron Body, and Hatched(1) with UsePet puts the grade 1 egg's Baby Dragon in use.
		string o = Cheat("wait 1\n" + Ring + "type 1003\ngui LearnSkill\n" + Hatched(1) + UsePet + @"press UI_RobbyCharacter OnCharacterSlotRightPress
			press UI_RobbyCharacter OnCharacterSlotLeftPress
			show UI_DLG_Stat");
		// 120 hp, 7 str, 7 con; ring +10/+1/+1, its enchantment +1/+1, Iron Body +10/+1/+1, Baby Dragon +10/+1/+1
		Assert.Contains("UI_DLG_Stat/stat_hp = 150", o);
		// Attack 23 is Job01's 15 plus 8 for the four added points of strength; the HP is 120 plus
		// three times 10, the enchantment adding none.
		Assert.Contains("UI_DLG_Stat/stat_att = 23", o);
		Assert.Contains("UI_DLG_Stat/stat_def = 11", o);
	}

	[Fact]
	public void Job05_BuyWearAndEnchantEquipment()
	{
		// The ring is first tried with no gold ('Not enough gold', then OnNo), then bought with
		// the cheat's gold and worn, and bought again from the same slot, which then enchants it.
		string o = Cheat(@"wait 1
			press UI_DLG_Equip OnEquipChange_Ring
			press UI_DLG_EquipChange/scrollGrid/EquipSlot(Clone) OnBuyButtonPress
			show NGUI_MessagePopup/text_control
			press NGUI_MessagePopup OnNo
			gui AddGmoeny
			wait 0.1
			press UI_DLG_EquipChange/scrollGrid/EquipSlot(Clone) OnBuyButtonPress
			show NGUI_MessagePopup
			press NGUI_MessagePopup OnYes
			press UI_DLG_EquipChange/scrollGrid/EquipSlot(Clone) OnChangeEquipPress
			show UI_DLG_Equip/equipSlotIconList[2]
			show UI_DLG_Stat/stat_hp
			press UI_DLG_EquipChange/scrollGrid/EquipSlot(Clone) OnBuyButtonPress
			press NGUI_MessagePopup OnYes
			show NGUI_MessagePopup/text_control
			press NGUI_MessagePopup OnYes
			show UI_DLG_EquipChange
			show UI_RobbyMain/gMoney_control");
		Assert.Contains("NGUI_MessagePopup/text_control = Not enough gold", o);
		Assert.Contains("NGUI_MessagePopup/text_control = Copper Ring - buy this item?", o);
		Assert.Contains("UI_DLG_Equip/equipSlotIconList[2] = item_16001", o);
		Assert.Contains("UI_DLG_Stat/stat_hp = 130", o);
		Assert.Contains("NGUI_MessagePopup/text_control = The enchantment succeeded!", o);
		Assert.Contains("itemEnchantLv_control = +1", o);
		// 1000 gold less 200 for the ring and 100 for the enchantment; seed 1 makes the
		// enchantment succeed.
		Assert.Contains("UI_RobbyMain/gMoney_control = 700", o);
	}

	[Fact]
	public void Job06_LearnAndLevelUpActiveBuffAndPassiveSkills()
	{
		// Slot [1] is tried before there is gold, then learned; slot [0], the Sword Wave that
		// Job01 shows at LV.1, is raised to LV.2; the Character dialog's first passive slot learns
		// Iron Body.
		string o = Cheat(@"wait 1
			press UI_RobbyMain/SkillButton OnSkillPress
			press UI_DLG_Skill/scrollGrid/SkillSlot(Clone)[1] OnLearnButtonPress
			show NGUI_MessagePopup/text_control
			press NGUI_MessagePopup OnNo
			gui AddGmoeny
			wait 0.1
			press UI_DLG_Skill/scrollGrid/SkillSlot(Clone)[1] OnLearnButtonPress
			press NGUI_MessagePopup OnYes
			press UI_DLG_Skill/scrollGrid/SkillSlot(Clone)[0] OnLearnButtonPress
			press NGUI_MessagePopup OnYes
			show UI_DLG_Skill
			press UI_RobbyMain/CharacterButton OnCharacterPress
			press UI_DLG_Character/scrollGrid/PassiveSlot(Clone)/Skill1 OnLearnButtonPress
			press NGUI_MessagePopup OnYes
			show UI_DLG_Character
			show UI_DLG_Stat/stat_hp
			show UI_RobbyMain/gMoney_control");
		Assert.Contains("NGUI_MessagePopup/text_control = Not enough gold", o);
		// The colour tag tells the kind: red for the active Sword Wave, blue for the buff Battle
		// Cry, green for the passive Iron Body, the three kinds the test's name lists.
		Assert.Contains("SkillSlot(Clone)[0]/skillName_control = [FF0000]LV.2 Sword Wave", o);
		Assert.Contains("SkillSlot(Clone)[1]/skillName_control = [0090FF]LV.1 Battle Cry", o);
		Assert.Contains("Skill1/skillName_control = [00FF00]LV.1 Iron Body", o);
		// 130 is 120 plus Iron Body's 10, and 500 gold is what the three purchases leave of the
		// cheat's 1000.
		Assert.Contains("UI_DLG_Stat/stat_hp = 130", o);
		Assert.Contains("UI_RobbyMain/gMoney_control = 500", o);
	}

	[Fact]
	public void Job07_BuyIncubateAndHatchEggsThenUseFeedAndLevelThePet()
	{
		string save = Directory.CreateTempSubdirectory("dk-save").FullName;
		// A grade 1 egg is bought, incubated and hatched at once, the pet used, fed once without
		// stars and once after AddStar, and levelled up; then a grade 4 egg is bought and left
		// incubating, and the saved folder carries it into the second run.
		string o = Cheat(Rich + @"press UI_RobbyMain OnPetPress
			wait 0.1
			press UI_DLG_Pet/scrollGrid/Incubator/Grade1 OnButtonPress
			press NGUI_MessagePopup OnYes
			press UI_DLG_Pet/scrollGrid/Incubator/Grade1 OnButtonPress
			wait 0.1
			show UI_DLG_Pet/scrollGrid/EggSlot(Clone)/control_eggBirthTime
			press UI_DLG_Pet/scrollGrid/EggSlot(Clone) OnBirthDirect_Press
			show NGUI_MessagePopup/text_control
			press NGUI_MessagePopup OnYes
			wait 0.1
			press UI_DLG_Pet/scrollGrid/PetSlot(Clone) OnUsePet_Press
			wait 0.1
			press UI_DLG_Pet/scrollGrid/PetSlot(Clone) OnFeed_Press
			show NGUI_MessagePopup/text_control
			press NGUI_MessagePopup OnYes
			gui AddStar
			wait 0.1
			press UI_DLG_Pet/scrollGrid/PetSlot(Clone) OnFeed_Press
			press UI_DLG_Pet/scrollGrid/PetSlot(Clone) OnLVUP_Press
			press NGUI_MessagePopup OnYes
			press NGUI_MessagePopup OnYes
			show UI_DLG_Pet/scrollGrid/PetSlot(Clone)
			press UI_DLG_Pet/scrollGrid/Incubator/Grade4 OnButtonPress
			press NGUI_MessagePopup OnYes
			press UI_DLG_Pet/scrollGrid/Incubator/Grade4 OnButtonPress
			press UI_DLG_Pet OnClose
			press UI_RobbyCharacter OnCharacterSlotRightPress
			press UI_RobbyCharacter OnCharacterSlotLeftPress", save);
		// The prefix 00:04:5 matches any remaining time from 4:50 to 4:59, so the frames that pass
		// after incubation starts don't break it.
		Assert.Contains("control_eggBirthTime = 00:04:5", o);
		Assert.Contains("NGUI_MessagePopup/text_control = Your pet has hatched!", o);
		Assert.Contains("NGUI_MessagePopup/text_control = Not enough stars.", o);
		Assert.Contains("PetSlot(Clone)/control_name = Baby Dragon", o);
		Assert.Contains("PetSlot(Clone)/control_lv = LV2", o);
		Assert.Contains("PetSlot(Clone)/controls_hungry[3] = ball_1_on", o);
		Assert.Contains("PetSlot(Clone)/object_btn_use/control_btnText_use = Put away", o);

		// the grade 4 egg started incubating over an hour ago: the next start hatches it
		string eggs = Path.Combine(save, "_eggSystem");
		// The egg file is read as text with the same true flag it is saved with, every
		// startIncubatingDate in it is set to the invariant-culture form of a time 61 minutes
		// back, and the text is written back.
		string started = System.DateTime.Now.AddMinutes(-61).ToString(System.Globalization.CultureInfo.InvariantCulture);
		FileLoader.SaveFile(eggs, System.Text.RegularExpressions.Regex.Replace(FileLoader.LoadFile(eggs, true),
			"\"startIncubatingDate\":\"[^\"]*\"", "\"startIncubatingDate\":\"" + started + "\""), true);
		o = HostRun.Run("wait 1.5\nshow UI_RobbyMain\npress UI_RobbyMain OnPetPress\nwait 0.1\nshow UI_DLG_Pet/scrollGrid", save);
		// On start the grade 4 egg has hatched into a second pet, in slot [1].
		Assert.Contains("PetSlot(Clone)[1]/control_name = Elder Dragon", o);
		// what the eggs, the hatching at once, the feeding and the level-up cost, as saved
		Assert.Contains("UI_RobbyMain/cMoney_control = 94", o);
		Assert.Contains("UI_RobbyMain/gMoney_control = 900", o);
		Assert.Contains("UI_RobbyMain/stars_control = 9", o);
		Directory.Delete(save, true);
	}

	[Fact]
	public void Job08_TheQuestListShowsTheRunningQuestsAndTheirProgress()
	{
		string o = HostRun.Run("wait 1\npress UI_RobbyMain OnQuestPress\nshow UI_DLG_Quest");
		// Seven quests run, counted by their description lines; Job21 sees two left after five
		// complete.
		Assert.Equal(7, o.Split('\n').Count(l => l.Contains("/questDesc_control = ")));
		// Quest 0 counts Goblin kills: none yet of 3.
		Assert.Contains("QuestSlot(Clone)[0]/questRunningInfo_control = [000000]Defeat [0000FF] [Goblin] [FF0000]0 / [000000]3", o);
		Assert.Contains("QuestSlot(Clone)[3]/reward_ItemIcon_control = item_20001", o);
		Assert.Contains("QuestSlot(Clone)[6]/questDesc_control = Defeat the Orc Chief", o);
	}

	[Fact]
	public void Job09_TheShopExchangesCrystalsAndGivesSocialPointsButNoPaidCrystals()
	{
		// Gold is first bought with no crystals, then with the cheat's; then the crystal pack and
		// the social-point slots are tried, where the paid crystals and the Facebook login only
		// print the calls they would make.
		string o = Cheat(@"wait 1
			press UI_RobbyMain OnGMoneyChargePress
			press UI_DLG_Charge_GMoney OnBuyItem_Slot1
			show NGUI_MessagePopup/text_control
			press NGUI_MessagePopup OnNo
			gui AddCmoeny
			wait 0.1
			press UI_DLG_Charge_GMoney OnBuyItem_Slot1
			press UI_RobbyMain OnCMoneyChargePress
			press UI_DLG_Charge_CMoney OnBuyItem_Slot1
			press UI_RobbyMain OnSMoneyChargePress
			press UI_DLG_Charge_SMoney OnBuyItem_Slot1
			press UI_DLG_Charge_SMoney OnBuyItem_Slot2
			press UI_DLG_Charge_SMoney OnBuyItem_Slot2
			press UI_DLG_Charge_SMoney OnBuyItem_Slot4
			press UI_DLG_Charge_SMoney OnBuyItem_Slot4
			show UI_RobbyMain");
		Assert.Contains("NGUI_MessagePopup/text_control = Not enough crystals", o);
		Assert.Contains("GoogleIABManager.PurchaseProduct cash_10001: unpaid", o);
		Assert.Contains("FacebookUtil.ShowFacebookLoginDialog: refused", o);
		// One crystal buys the 1000 gold, leaving 99 of the cheat's 100, and no paid crystals come
		// in.
		Assert.Contains("UI_RobbyMain/gMoney_control = 1000", o);
		Assert.Contains("UI_RobbyMain/cMoney_control = 99", o);
		Assert.Contains("UI_RobbyMain/sMoney_control = 2", o);
	}

	[Fact]
	public void Job10_SoundOnAndOff()
	{
		string o = HostRun.Run(@"wait 1
			press UI_RobbyMain OnSoundOnOffPress
			show AudioController(Clone)/BGM/bgm_lobby
			press UI_RobbyMain OnSoundOnOffPress
			show AudioController(Clone)/BGM/bgm_lobby");
		// The first press mutes and stops the lobby music; the second plays it again, and as the
		// last command its line comes just before the host's closing 'end: ' line.
		Assert.Contains("bgm_lobby = stopped, muted", o);
		Assert.Contains("bgm_lobby = playing\nend: ", o);
	}

	[Fact]
	public void Job11_LeaderboardsAndCheckIn()
	{
		string o = HostRun.Run("wait 1\npress UI_RobbyMain OnLeaderBoard\npress UI_RobbyMain OnHeyzapCheckin");
		Assert.Contains("HeyzapLib.showLeaderboards fUu", o);
		Assert.Contains("HeyzapLib.checkin", o);
	}

	[Fact]
	public void Job12_ChooseAnActBuyAndUseAPlayItemAndStart()
	{
		// Act 2 is pressed while still locked, then Act 1; item 1 is selected with OnSeleted and
		// an argument, bought, and OnUseItem is pressed twice.
		string o = Cheat(Rich + @"press UI_RobbyMain/GameStartButton OnGameStartPress
			press UI_DLG_SelectMap/Act2 OnButtonClick
			press UI_DLG_SelectMap/Act1 OnButtonClick
			press UI_DLG_StartGame OnSeleted 1
			press UI_DLG_StartGame OnBuyItem
			press NGUI_MessagePopup OnYes
			press UI_DLG_StartGame OnUseItem
			show UI_DLG_StartGame/itemUseButton_control
			show UI_DLG_StartGame/Item1
			press UI_DLG_StartGame OnUseItem
			show UI_DLG_StartGame
			press UI_DLG_StartGame OnStartGame
			wait 2
			show UI_PlayerInfo/playItems[0]
			show UI_PlayerInfo/playItems[1]");
		// A locked act opens no start dialog, so nothing under UI_DLG_StartGame/Act2 is printed.
		Assert.DoesNotContain("UI_DLG_StartGame/Act2", o);
		// Buying puts the item in use, so the first OnUseItem takes it out of use (the button
		// reads 'Use') and the second puts it back ('Put away').
		Assert.Contains("itemUseButton_text_control = Use", o);
		Assert.Contains("UI_DLG_StartGame/itemDesc_control = Blocks one warning strike.", o);
		Assert.Contains("UI_DLG_StartGame/itemCount_control = 1", o);
		Assert.Contains("itemUseButton_text_control = Put away", o);
		// selected both times, in use only the second
		Assert.Equal(2, o.Split('\n').Count(l => l.StartsWith("UI_DLG_StartGame/Item1/itemSelectCheck_control")));
		Assert.Equal(1, o.Split('\n').Count(l => l.StartsWith("UI_DLG_StartGame/Item1/itemUseCheck_control")));
		Assert.Contains("UI_PlayerInfo/playItems[0] =  RGBA(0.500", o);
		// The newline right after '= ' requires the value to be empty.
		Assert.Contains("UI_PlayerInfo/playItems[1] = \n", o);
	}

	[Fact]
	public void Job13_TheLoadingSceneShowsTheActsNpcAndFadesIntoTheGame()
	{
		string o = HostRun.Run(Start + @"wait 0.1
			show
			wait 0.5
			show UI_PlayerInfo/lvControl
			wait 1.5
			show UI_PlayerInfo/lvControl");
		// Only act 1's NPC is on the loading scene, and the player info is missing 0.6 seconds
		// after the start press and there after 2.1.
		Assert.Contains("LoadingScene/Act1Npc = npc_act1", o);
		Assert.DoesNotContain("Act2Npc", o);
		Assert.Contains("no object: UI_PlayerInfo/lvControl", o);
		Assert.Contains("UI_PlayerInfo/lvControl = 1", o);
	}

	[Fact]
	public void Job14_ThePlayerRunsShootsAndChangesLanesWhileWavesCome()
	{
		string o = HostRun.Run(Start + @"wait 3
			pos Player1(Clone)
			show UI_PlayerInfo/distanceTextControl
			press UI_MoveKeyEvent OnMoveKeyDown
			press UI_MoveKeyEvent OnMoveKeyDown
			wait 0.5
			pos Player1(Clone)
			touch 240 240
			wait 0.3
			release
			wait 0.5
			pos Player1(Clone)
			touch 240 80
			wait 0.3
			release
			wait 0.5
			pos Player1(Clone)
			wait 16
			show UI_PlayerInfo/distanceTextControl
			pos Boss901(Clone)");
		// Lanes are 2 apart on y with the top one at 4: two downs take the player from 4.0 to 0.0,
		// the touch at y 240 one lane up to 2.0 and the one at y 80 back to 0.0, so 0.0 is printed
		// twice.
		Assert.Contains("Player1(Clone) at -4.0 4.0", o);
		Assert.Contains("UI_PlayerInfo/distanceTextControl = 130m", o);
		Assert.Equal(2, o.Split('\n').Count(l => l == "Player1(Clone) at -4.0 0.0"));
		Assert.Contains("Player1(Clone) at -4.0 2.0", o);
		Assert.Contains("[Log] ATTACK : 14", o);
		Assert.Contains("[Warning] DAMAGE : ", o);
		// By then the run has reached 1,690 m, where act 1's first boss stands at x 5.0.
		Assert.Contains("UI_PlayerInfo/distanceTextControl = 1,690m", o);
		Assert.Contains("Boss901(Clone) at 5.0", o);
	}

	[Fact]
	public void Job15_PickUpsCoinsABoxSuperAndMagnet()
	{
		string o = HostRun.Run(Start + @"wait 15
			show UI_PlayerInfo/moneyGetTextControl
			show UI_PlayerInfo/boxGetTextControl
			wait 22
			pos Player1(Clone)
			wait 7
			pos Player1(Clone)
			show UI_PlayerInfo/moneyGetTextControl");
		// 40 coins and one box 15 seconds in; later the super state doubles the player's scale,
		// and 7 seconds on the line ends right after the position, with no scale printed.
		Assert.Contains("UI_PlayerInfo/moneyGetTextControl = 40", o);
		Assert.Contains("UI_PlayerInfo/boxGetTextControl = 1", o);
		Assert.Contains("Player1(Clone) at -4.0 4.0 scale 2.0", o);
		Assert.Contains("Player1(Clone) at -4.0 4.0\n", o);
		Assert.Contains("UI_PlayerInfo/moneyGetTextControl = 340", o);

		// the magnet bought for the run ends at the first hit: then only the coins in the player's lane come (120 with it)
		o = Cheat(Rich + Act1 + Bought(0) + @"press UI_DLG_StartGame OnStartGame
			wait 2
			press UI_MoveKeyEvent OnMoveKeyDown
			press UI_MoveKeyEvent OnMoveKeyDown
			wait 10
			show UI_PlayerInfo/moneyGetTextControl");
		Assert.Contains("[Warning] DAMAGE : ", o);
		// The trailing newline makes 10 exact, so that 100 or 120 don't match.
		Assert.Contains("UI_PlayerInfo/moneyGetTextControl = 10\n", o);
	}

	[Fact]
	public void Job16_TheShieldTakesAWarningTheReviveSavesOnceAndDeathEndsTheRun()
	{
		// Items 1 and 3 are bought; four downs take the player to the bottom lane, 4 - 4 x 2 =
		// -4.0, then three ups leave them one lane below the top until the run ends.
		string o = Cheat(Rich + Act1 + Bought(1) + Bought(3) + @"press UI_DLG_StartGame OnStartGame
			wait 2
			press UI_MoveKeyEvent OnMoveKeyDown
			press UI_MoveKeyEvent OnMoveKeyDown
			press UI_MoveKeyEvent OnMoveKeyDown
			press UI_MoveKeyEvent OnMoveKeyDown
			wait 12
			show UI_PlayerInfo/playItems[1]
			pos Player1(Clone)
			press UI_MoveKeyEvent OnMoveKeyUp
			press UI_MoveKeyEvent OnMoveKeyUp
			press UI_MoveKeyEvent OnMoveKeyUp
			wait 60
			show UI_PlayerInfo/hpTextControl
			show UI_PlayerInfo/playItems[3]
			wait 40
			show UI_PlayerInfo/hpTextControl
			show UI_PlayerInfo/distanceTextControl
			show UI_DLG_Result/control_totalScore");
		Assert.Contains("UI_PlayerInfo/playItems[1] =  RGBA(0.500", o);
		Assert.Contains("Player1(Clone) at -4.0 -4.0", o);
		Assert.Contains("[Warning] DAMAGE : ", o);
		// The shield, greyed to 0.5, is spent on the first warning; the revive is spent later, and
		// the HP reads 116 of 120, then 96 at the end.
		Assert.Contains("UI_PlayerInfo/hpTextControl = 116/120", o);
		Assert.Contains("UI_PlayerInfo/playItems[3] =  RGBA(0.500", o);
		// past the act's third boss (4,500 m) and difficulty 4's tree without a boss (6,000 m), stopped by difficulty 5's boss;
		// the player has not moved since, so the idle warning strikes: dead at once, the HP label as it was
		Assert.Contains("UI_PlayerInfo/distanceTextControl = 7,980m", o);
		Assert.Contains("UI_PlayerInfo/hpTextControl = 96/120", o);
		Assert.Contains("UI_DLG_Result/control_totalScore = ", o);
	}

	// a first run of act 1 in the middle lane: both bosses die, then the player (seed 1)
	const string MiddleLane = Start + "wait 2\npress UI_MoveKeyEvent OnMoveKeyDown\npress UI_MoveKeyEvent OnMoveKeyDown\n";

	[Fact]
	public void Job17_TheBossClearsTheStageThenTheActAndOpensTheNext()
	{
		// In the middle lane the run meets the boss at 1,690 m, clears stage 1 and then act 1, and
		// after the result and item box the act list shows act 2 open and act 3 locked.
		string o = HostRun.Run(MiddleLane + @"wait 18
			show UI_PlayerInfo/distanceTextControl
			pos Boss901(Clone)
			wait 15
			show UI_PlayerInfo/stageClearTextControl
			wait 40
			show UI_PlayerInfo/stageClearTextControl
			wait 10
			press UI_DLG_Result/button_goToNext OnClose
			wait 30
			press UI_DLG_ResultItemBox OnClose
			wait 1
			press UI_RobbyMain/GameStartButton OnGameStartPress
			show UI_DLG_SelectMap
			press UI_DLG_SelectMap/Act1 OnButtonClick
			show UI_DLG_StartGame/Act1");
		Assert.Contains("UI_PlayerInfo/distanceTextControl = 1,690m", o);
		Assert.Contains("Boss901(Clone) at 5.0 0.0", o);
		Assert.Contains("UI_PlayerInfo/stageClearTextControl = 1 Stage Clear", o);
		Assert.Contains("BossNpc : dead : clearStageID  = 2", o);
		Assert.Contains("UI_PlayerInfo/stageClearTextControl = 1 Act Clear", o);
		Assert.DoesNotContain("UI_DLG_SelectMap/Act2/lockImage", o);
		Assert.Contains("UI_DLG_SelectMap/Act3/lockImage", o);
		// The trailing newline requires Stage1002's map object list to be empty.
		Assert.Contains("UI_DLG_StartGame/Act1/Stage1002/mapObjectList = \n", o);
	}

	[Fact]
	public void Job18_SkillsInPlaySpendSpHitHarderAndCoolDown()
	{
		// Battle Cry is learned and a pet put in use before the run; skill slot 1 is pressed
		// twice, 5.3 seconds apart, and slot 2 once.
		string o = Cheat(@"wait 1
			type 1002
			gui LearnSkill
			" + Hatched(1) + UsePet + Play + @"wait 3
			show UI_SkillSlotEvent
			press UI_SkillSlotEvent OnSkillSlot1_Press
			wait 1
			show UI_PlayerInfo/spTextControl
			wait 4.3
			press UI_SkillSlotEvent OnSkillSlot1_Press
			wait 2
			show UI_PlayerInfo/spTextControl
			press UI_SkillSlotEvent OnSkillSlot2_Press
			wait 1
			pos Player1(Clone)/Buff/Buff1002/buffEffect
			show UI_SkillSlotEvent
			wait 6
			pos Player1(Clone)/Buff/Buff1002/buffEffect");
		// The newline right after the name means no tint yet; once slot 2 has been pressed its
		// icon reads tinted RGBA(1, 0, 0, 1).
		Assert.Contains("UI_SkillSlotEvent/skillSlot[0] = skill_1001\n", o);
		Assert.Contains("UI_SkillSlotEvent/skillSlot[1] = skill_1002\n", o);
		Assert.Contains("UI_PlayerInfo/spTextControl = 20/30", o);
		Assert.Contains("[Log] ATTACK : 43", o);
		Assert.Contains("UI_PlayerInfo/spTextControl = 13/30", o);
		// The buff effect sits on the player in the top lane, at -4.0 4.0, and is gone 6 seconds
		// later.
		Assert.Contains("Player1(Clone)/Buff/Buff1002/buffEffect at -4.0 4.0", o);
		Assert.Contains("UI_SkillSlotEvent/skillSlot[1] = skill_1002 RGBA(1.000, 0.000, 0.000, 1.000)", o);
		Assert.Contains("[Log] ATTACK : 21", o);
		Assert.Contains("no object: Player1(Clone)/Buff/Buff1002/buffEffect", o);
	}

	[Fact]
	public void Job19_ThePetFollowsShootsAndFetchesCoins()
	{
		string o = Cheat("wait 1\n" + Hatched(4) + UsePet + Play + @"wait 3
			pos Pet60004(Clone)
			wait 5
			show UI_PlayerInfo/moneyGetTextControl
			press UI_MoveKeyEvent OnMoveKeyDown
			wait 1
			pos Pet60004(Clone)");
		// The grade 4 pet keeps 1.5 behind and 0.5 above the player: -5.5 4.5 against -4.0 4.0,
		// then -5.5 2.5 after one lane down.
		Assert.Contains("Pet60004(Clone) at -5.5 4.5", o);
		Assert.Contains("[Log] PET ATTACK : ", o);
		Assert.Contains("UI_PlayerInfo/moneyGetTextControl = 140", o);	// 10 without the fetched coins
		Assert.Contains("Pet60004(Clone) at -5.5 2.5", o);
	}

	[Fact]
	public void Job20_PauseResumeReviewAndBackToTheLobby()
	{
		string o = HostRun.Run(Start + @"wait 3
			press UI_PauseBtnEvent Pause
			show UI_PlayerInfo/distanceTextControl
			wait 3
			show UI_PlayerInfo/distanceTextControl
			press UI_DLG_Pause OnResume
			wait 1
			show UI_PlayerInfo/distanceTextControl
			wait 15
			press UI_PauseBtnEvent Pause
			press UI_DLG_Pause OnGotoReview
			press UI_DLG_Pause OnGotoMain
			wait 1
			show UI_RobbyMain/sMoney_control
			" + Play + @"wait 2.5
			pos Boss901(Clone)");
		// 130 m before and after 3 paused seconds, and 230 m one second after resuming.
		Assert.Equal(2, o.Split('\n').Count(l => l == "UI_PlayerInfo/distanceTextControl = 130m"));
		Assert.Contains("UI_PlayerInfo/distanceTextControl = 230m", o);
		Assert.Contains("Application.OpenURL market://", o);
		Assert.Contains("UI_RobbyMain/sMoney_control = 1", o);
		Assert.Contains("no object: Boss901(Clone)", o);	// the second run starts from 0 m, not at the first one's boss
	}

	[Fact]
	public void Job21_TheResultCountsScoreMoneyExperienceQuestsAndItemBoxesAndSavesThem()
	{
		string o = HostRun.Run(MiddleLane + @"wait 80
			show UI_DLG_Result
			press UI_DLG_Result/button_goToNext OnClose
			wait 0.5
			show UI_DLG_ResultQuest
			wait 20
			press UI_DLG_ResultItemBox OnHit
			press UI_DLG_ResultItemBox OnHit
			press UI_DLG_ResultItemBox OnHit
			press UI_DLG_ResultItemBox OnHit
			press UI_DLG_ResultItemBox OnHit
			press UI_DLG_ResultItemBox OnHit
			press UI_DLG_ResultItemBox OnHit
			press UI_DLG_ResultItemBox OnHit
			press UI_DLG_ResultItemBox OnHit
			show UI_DLG_ResultItemBox
			press UI_DLG_ResultItemBox OnHit
			wait 0.1
			show UI_DLG_ResultItemBox
			wait 3.5
			show UI_DLG_ResultItemBox
			press UI_DLG_ResultItemBox OnClose
			wait 1
			show UI_RobbyMain
			show UI_DLG_Stat/chracterLV
			press UI_RobbyMain OnPetPress
			wait 0.1
			show UI_DLG_Pet/scrollGrid/Incubator/Grade1/count_control
			press UI_DLG_Pet OnClose
			press UI_RobbyMain OnQuestPress
			show UI_DLG_Quest");
		Assert.Contains("UI_DLG_Result/starObjectList = star", o);
		// On a first run the score is also the best score.
		Assert.Contains("UI_DLG_Result/control_totalScore = 2,567", o);
		Assert.Contains("UI_DLG_Result/control_bestScore = 2,567", o);
		Assert.Contains("UI_DLG_Result/control_tatalGMoney = 699", o);
		Assert.Contains("UI_DLG_Result/control_lvUp = ", o);
		Assert.Contains("UI_DLG_Result/control_userLV = 3LV", o);
		// The quest number is the fourth word of a line such as '[Log] [ Quest 5 ] ... Complete',
		// index 3 after the split; all five must complete, in this order.
		Assert.Equal(new[] { 5, 6, 4, 3, 7 }, o.Split('\n').Where(l => l.StartsWith("[Log] [ Quest ") && l.Contains(" Complete "))
			.Select(l => int.Parse(l.Split(' ')[3])));
		Assert.Contains("QuestSlot(Clone)/questRunningInfo_control = [000000]Coins [FF0000]5 / [000000]5", o);
		// Nine hits leave the box at 9/10; the tenth opens it to a Common Egg, with the count at
		// 1/2.
		Assert.Contains("itemBoxGroup/itemDurability = 9/10", o);
		Assert.Contains("itemGetGroup/itemName = Common Egg", o);
		Assert.Contains("itemBoxGroup/itemCount = 1/2", o);
		Assert.Contains("UI_RobbyMain/gMoney_control = 1400", o);
		Assert.Contains("UI_RobbyMain/cMoney_control = 5", o);
		Assert.Contains("UI_RobbyMain/stars_control = 1", o);
		Assert.Contains("UI_DLG_Stat/chracterLV = LV3", o);
		Assert.Contains("Incubator/Grade1/count_control = 1", o);
		Assert.Contains("QuestSlot(Clone)[0]/questRunningInfo_control = [000000]Defeat [0000FF] [Goblin] [FF0000]2 / [000000]3", o);
		// Two of Job08's seven quests remain after the five completed.
		Assert.Equal(2, o.Split('\n').Count(l => l.StartsWith("UI_DLG_Quest/") && l.Contains("/questDesc_control")));
	}

	[Theory]
	[InlineData("kr", "기사", "kr")]
	[InlineData("jp", "ナイト", "jp")]
	[InlineData("cn", "骑士", "cn")]
	[InlineData("fr", "Knight", "en")]
	public void Job22_StringsAndFontInThePhonesLanguage(string country, string knight, string font)
	{
		// --country sets the phone's country, which picks the strings and the font; fr, not among
		// the others, falls back to English.
		string o = HostRun.Run("wait 1\nshow UI_DLG_Story\nshow UIFont", null, "--country", country);
		Assert.Contains("UI_DLG_Story/characterName_control = " + knight, o);
		Assert.Contains("UIFont = font_" + font + "\n", o);
	}

	[Fact]
	public void Job23_AdsShowAndHideAtTheirMoments()
	{
		string o = HostRun.Run(Start + @"wait 2
			press UI_MoveKeyEvent OnMoveKeyDown
			press UI_MoveKeyEvent OnMoveKeyDown
			press UI_MoveKeyEvent OnMoveKeyDown
			press UI_MoveKeyEvent OnMoveKeyDown
			wait 20
			press UI_DLG_Result/button_goToNext OnClose
			wait 10");
		// The AdmobManager calls in order, each name cut from between 'CallStatic ' and the first
		// '('.
		Assert.Equal(new[] { "Init", "ShowAds", "ShowAds", "HideAds", "ShowAds", "ShowFullAds", "ShowAds" },
			o.Split('\n').Where(l => l.Contains("AdmobManager.CallStatic ")).Select(l => l.Split("CallStatic ")[1].Split('(')[0]));
	}

	[Fact]
	public void Job24_TheCheatPanelInTheLobbyAndInPlay()
	{
		string o = Cheat(@"wait 1
			gui AddStar
			gui AddGmoeny
			gui AddCmoeny
			gui AddSmoeny
			" + Ring + @"type 1002
			gui LearnSkill
			wait 0.1
			press UI_RobbyCharacter OnCharacterSlotRightPress
			press UI_RobbyCharacter OnCharacterSlotLeftPress
			press UI_RobbyMain OnGMoneyChargePress
			press UI_DLG_Charge_GMoney OnBuyItem_Slot1
			press UI_DLG_Charge_GMoney OnClose
			show UI_RobbyMain
			show UI_DLG_Equip/equipSlotIconList[2]
			show UI_DLG_Stat/stat_hp
			press UI_RobbyMain/SkillButton OnSkillPress
			show UI_DLG_Skill/scrollGrid/SkillSlot(Clone)[1]/skillName_control
			press UI_DLG_Skill OnClose
			" + Play + @"wait 3
			gui GetBox
			gui SuperState False
			wait 1
			show UI_PlayerInfo/boxGetTextControl
			show UI_PlayerInfo/distanceTextControl
			gui SpeedUp
			wait 1
			show UI_PlayerInfo/distanceTextControl
			gui SpeedDefault
			wait 10
			show UI_PlayerInfo/hpTextControl
			gui QuestAllComplete
			wait 0.1
			gui Stop
			wait 10
			press UI_DLG_Result/button_goToNext OnClose");
		// 2000 is AddGmoeny's 1000 plus 1000 for the crystal, so giving, wearing and enchanting
		// the ring through the panel cost no gold.
		Assert.Contains("UI_RobbyMain/gMoney_control = 2000", o);	// and 1 crystal exchanged
		Assert.Contains("UI_RobbyMain/cMoney_control = 99", o);
		Assert.Contains("UI_RobbyMain/sMoney_control = 100", o);
		Assert.Contains("UI_RobbyMain/stars_control = 10", o);
		Assert.Contains("UI_DLG_Equip/equipSlotIconList[2] = item_16001", o);
		Assert.Contains("[Log] Item Enchant Success", o);
		Assert.Contains("UI_DLG_Stat/stat_hp = 130", o);
		Assert.Contains("SkillSlot(Clone)[1]/skillName_control = [0090FF]LV.1 Battle Cry", o);
		Assert.Contains("UI_PlayerInfo/boxGetTextControl = 1", o);
		Assert.Contains("UI_PlayerInfo/distanceTextControl = 230m", o);
		// 230 m at normal speed, then 510 m one second after SpeedUp.
		Assert.Contains("UI_PlayerInfo/distanceTextControl = 510m", o);
		// 130 is the ring's HP on top of 120, with no damage taken.
		Assert.Contains("UI_PlayerInfo/hpTextControl = 130/130", o);
		Assert.Contains("[Log] [ Quest 1 ] OnMonsterKill Complete", o);
	}

	[Fact]
	public void Job25_ThePetPreviewAndTheEditorOnlyObjectAndCsvFromAFile()
	{
		string o = Cheat(@"wait 0.03
			pos EditorOnly
			wait 0.03
			pos EditorOnly
			wait 1
			" + Hatched(1) + @"pos UI_DLG_Pet/scrollGrid/PetSlot(Clone)/control_CharacterRT/posPivot/Pet60001(Clone)");
		// EditorOnly is there 0.03 seconds in and gone by 0.06.
		Assert.Contains("EditorOnly at 0.0 0.0", o);
		Assert.Contains("no object: EditorOnly", o);
		Assert.Contains("control_CharacterRT/posPivot/Pet60001(Clone) at ", o);

		// The same CSV file is read in-process here, from the Data folder beside the tests.
		var rows = new CsvReader().LoadCsvFromFile(Path.Combine(System.AppContext.BaseDirectory, "Data", "STAGE.txt"));
		Assert.Equal(new[] { "1001", "1", "1", "901", "1002" }, rows[0].Take(5));
		Assert.Equal(6, rows.Count);
	}
}
