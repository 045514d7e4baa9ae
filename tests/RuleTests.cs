// The rules the jobs rest on, in-process against the game's classes: damage and stats, prices, enchanting,
// the popup queue, quests, stages, drops, eggs and the save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	[Fact]
	public void DamageIsAttackLessHalfDefensePlusTheLevelGapAndAtLeastOne()
	{
		Assert.Equal(6 * 2 + 3, BattleSystem.get_AttackPower(6, 3));
		Assert.Equal(15 - 7 / 2 + 3 - 1, BattleSystem.get_Damage(15, 3, 7, 1));
		Assert.Equal(1, BattleSystem.get_Damage(2, 1, 40, 5));
	}

	[Fact]
	public void StatsAddUpLevelEquipmentEnchantmentPassiveSkillAndPet()
	{
		Character c = PlayerData.curCharacter;
		c.CalcStat();
		// job 1 lv 1 (100 hp, 5 str, 5 con) with 11001 (+2 str, speed 0.3, knock-back 0.5) and 13001 (+20 hp, +2 con); the active 1001 adds nothing
		Assert.Equal((120, 7, 7, 0), (c.stat_maxHp, c.stat_str, c.stat_con, c.stat_add_damage));
		Assert.Equal((0.3f, 0.5f), (c.stat_attackSpeed, c.stat_knockback));

		PlayerData.inventory.AddItem("16001", 1);
		c.Equip(16001);
		PlayerData.inventory.GetItem("11001").enchantCnt = 1;
		c.CalcStat();
		Assert.Equal(16001, c.slot_ring);
		Assert.Equal((130, 9, 9), (c.stat_maxHp, c.stat_str, c.stat_con));

		c.skillSystem.LearnSkill("1003");
		c.skillSystem.LearnSkill("1003");
		PlayerData.petSystem.AddPet(60001);
		PlayerData.petSystem.curPetSN = 0;
		c.CalcStat();
		Assert.Equal(2, c.skillSystem.GetSkill("1003").lv);
		Assert.Equal((130 + 20 + 10, 9 + 2 + 1, 9 + 2 + 1), (c.stat_maxHp, c.stat_str, c.stat_con));

		c.exp = 60;
		c.CalcLV();
		c.CalcStat();
		Assert.Equal(3, c.lv);
		Assert.Equal((180, 14, 14), (c.stat_maxHp, c.stat_str, c.stat_con));

		// a worn item that is not owned adds nothing
		PlayerData.inventory.RemoveItem("13001", 1);
		c.CalcStat();
		Assert.Equal((160, 14, 12), (c.stat_maxHp, c.stat_str, c.stat_con));
		Assert.Contains(log, l => l.StartsWith("[Error] addStatFromItem Error item : 13001"));
	}

	[Theory]
	[InlineData(11002, 0, "gold", "UI_DLG_Charge_GMoney")]
	[InlineData(17001, 0, "crystals", "UI_DLG_Charge_CMoney")]
	[InlineData(17002, 0, "social points", "UI_DLG_Charge_SMoney")]
	[InlineData(11003, 1000, "another character", null)]
	[InlineData(11002, 1000, "level is too low", null)]
	[InlineData(16001, 1000, null, null)]
	public void BuyingChecksMoneyJobAndLevelAndSaysWhatIsMissing(int item, int gMoney, string text, string charge)
	{
		NGUI_MessagePopup popup = Popup();
		Make<UI_DLG_Charge_GMoney>();
		Make<UI_DLG_Charge_CMoney>();
		Make<UI_DLG_Charge_SMoney>().slotList = Enumerable.Range(0, 4).Select(i => Make<UISlicedSprite>()).ToArray();
		PlayerData.userInfo.gMoney = gMoney;

		Assert.Equal(text == null, PlayerData.CanBuyItem(DataManager.TABLE_ITEM[item]));
		Assert.Equal(text != null, popup.gameObject.activeSelf);
		if (text == null)
			return;
		Assert.Contains(text, popup.text_control.text);
		Assert.Equal(charge != null, popup.noButton_control.activeSelf);
		popup.OnYes();
		string[] charges = { "UI_DLG_Charge_GMoney", "UI_DLG_Charge_CMoney", "UI_DLG_Charge_SMoney" };
		Assert.Equal(charge, charges.SingleOrDefault(name => GameObject.Find(name) != null));
	}

	[Fact]
	public void EnchantingSucceedsAtTheGradesChanceUpToTheLastGrade()
	{
		InvenItem item = PlayerData.inventory.GetItem("11001");
		int wins = 0;
		for (int i = 0; i < 200; i++)
		{
			item.enchantCnt = 0;
			PlayerData.inventory.EnchantItem(11001, ok => wins += ok && item.enchantCnt == 1 ? 1 : 0);
		}
		Assert.InRange(wins, 120, 160);		// grade 1: 0.7
		Assert.Equal(200 - wins, log.Count(l => l == "[Error] Item Enchant Failed"));

		item.enchantCnt = 3;
		PlayerData.inventory.EnchantItem(11001, ok => Assert.Fail("no grade 4"));
		Assert.Equal(3, item.enchantCnt);
	}

	[Fact]
	public void PopupsWaitTheirTurnAndAResultFromADelegateComesAtOnce()
	{
		NGUI_MessagePopup popup = Popup();
		var answers = new List<string>();
		NGUI_MessagePopup.ShowByString(NGUI_MessagePopup.TYPE.MB_YESNO, "A", false, yes =>
		{
			answers.Add("A " + yes);
			NGUI_MessagePopup.ShowByString(NGUI_MessagePopup.TYPE.MB_YES, "result of A", true, null);
		});
		NGUI_MessagePopup.ShowBuy("B", "gMoney", 1500, yes => answers.Add("B " + yes));
		Assert.Equal(("A", true, false), (popup.text_control.text, popup.noButton_control.activeSelf, popup.priceText_control.gameObject.activeSelf));

		popup.OnYes();
		Assert.Equal(("result of A", false), (popup.text_control.text, popup.noButton_control.activeSelf));
		popup.OnYes();
		Assert.Equal(("B", "1,500", "gMoney"), (popup.text_control.text, popup.priceText_control.text, popup.priceIcon_control.spriteName));
		popup.OnNo();
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal(new[] { "A True", "B False" }, answers);
	}

	[Fact]
	public void EachQuestTypeCountsItsOwnEventAndAQuestOpensAfterTheOneItNeeds()
	{
		QuestSystem q = new QuestSystem();
		q.BuildWatingList();
		q.BuildRunningList(1, 1);
		Assert.Equal("1234567", string.Concat(q.runningList.Keys.OrderBy(k => k)));

		var done = new List<int>();
		var counts = new List<int>();
		Action<Quest_Running> running = r => counts.Add(r.cnt);
		q.OnMonsterKill(101, 2, running, done.Add);
		q.OnMonsterKill(901, 1, running, done.Add);
		q.OnMonsterKill(101, 1, running, done.Add);
		q.OnItemGet(30001, 1, running, done.Add);
		q.OnCheckLevelUp(1, done.Add);
		q.OnCheckLevelUp(2, done.Add);
		q.OnCheckDistance(499, done.Add);
		q.OnCheckDistance(500, done.Add);
		q.OnCheckCoinGet(4, running, done.Add);
		q.OnCheckCoinGet(1, running, done.Add);
		q.OnStarGet(1, running, done.Add);
		Assert.Equal(new[] { 7, 1, 2, 3, 4, 5, 6 }, done);
		Assert.Equal(new[] { 2, 4 }, counts);
		Assert.Empty(q.runningList);

		q.BuildWatingList();
		q.BuildRunningList(1, 1);
		Assert.Equal(new[] { "8" }, q.runningList.Keys);
	}

	[Fact]
	public void ABossKillClearsItsStageOpensTheNextAndClearsTheActAtItsEnd()
	{
		StageSystem s = new StageSystem();
		s.AddNewStage(1001);
		var cleared = new List<int>();
		var acts = new List<int>();
		s.OnBossNpcKill(902, d => cleared.Add(d.id), acts.Add);
		s.OnBossNpcKill(901, d => cleared.Add(d.id), acts.Add);
		Assert.Equal(new[] { 1001 }, cleared);
		Assert.True(s.IsClearStage(1001) && s.IsOpenStage(1002) && !s.IsClearStage(1002));
		Assert.Empty(acts);
		Assert.False(s.IsOpenCategory(2));

		s.OnBossNpcKill(901, d => cleared.Add(d.id), acts.Add);
		s.OnBossNpcKill(901, d => cleared.Add(d.id), acts.Add);
		Assert.Equal(new[] { 1001, 1002 }, cleared);
		Assert.Equal(new[] { 1 }, acts);
		Assert.True(s.IsOpenStage(2001) && s.IsOpenCategory(2) && !s.IsOpenStage(2002));
	}

	[Fact]
	public void DropsFollowTheTableWeightsAndEarlyGamesGetTheGiftDrop()
	{
		Make<BGManager>().posList = Enumerable.Range(0, 5).Select(i => new GameObject("Lane" + i).transform).ToArray();
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		GameObject generator = new GameObject("DropItemGenerator");
		generator.SetActive(false);
		generator.AddComponent<DropItemGenerator>().dropItemList = Enum.GetValues<DropItemGenerator.Type>().Select(t =>
		{
			GameObject p = new GameObject("Drop_" + t);
			p.transform.parent = prefabs.transform;
			p.AddComponent<DropItem>().dropItemType = t;
			p.AddComponent<PackedSprite>();
			p.AddComponent<BoxCollider>();
			return p;
		}).ToArray();
		generator.SetActive(true);
		NPC npc = Make<NPC>();
		PlayStatus.itemBoxCount.Reset();
		Func<DropItemGenerator.Type, int> count = t => Engine.Roots().Count(go => go.activeSelf && go.GetComponent<DropItem>()?.dropItemType == t);

		// a player of fewer than 10 games with no egg: 10, 10 and 100 coins and an item box
		DropItemGenerator.instance.CreateDropItem(npc, 1);
		Assert.Equal((2, 1, 1), (count(DropItemGenerator.Type.Coin_10), count(DropItemGenerator.Type.Coin_100), count(DropItemGenerator.Type.EVENT_ITEMBOX)));

		// table 1: one coin 70%, two coins 30%
		DropItemGenerator.instance.DestroyAll();
		PlayerData.userInfo.playCount = 10;
		for (int i = 0; i < 200; i++)
			DropItemGenerator.instance.CreateDropItem(npc, 1);
		Assert.InRange(count(DropItemGenerator.Type.Coin_10), 240, 280);
		Assert.Equal(0, count(DropItemGenerator.Type.Coin_100));
	}

	[Fact]
	public void AnEggHatchesOnceItsGradesTimeHasPassedAndGivesAPetOfItsGrade()
	{
		MyEggSystem eggs = PlayerData.eggSystem;
		eggs.Add(1);
		eggs.Add(4);
		Assert.True(eggs.StartIncubating(4));
		Assert.False(eggs.StartIncubating(1));		// one incubator
		MyEgg egg = eggs.eggIncubatingList.Single();

		var hatched = new List<MyEgg>();
		egg.startIncubatingDate = DateTime.Now.AddMinutes(-59).ToString();
		eggs.CheckIncubatingTimer(hatched.AddRange);
		Assert.Empty(hatched);
		egg.startIncubatingDate = DateTime.Now.AddMinutes(-61).ToString();
		eggs.CheckIncubatingTimer(hatched.AddRange);
		Assert.Equal(new[] { egg }, hatched);
		Assert.True(eggs.StartIncubating(1));

		PlayerData.petSystem.AddPetRandom(egg.grade);
		Assert.Equal(60004, PlayerData.petSystem.petList.Values.Single().id);
	}

	[Fact]
	public void TheSaveIsEncryptedAndReadsBackWhole()
	{
		string dir = Directory.CreateTempSubdirectory("dk-save").FullName;
		Character c = PlayerData.curCharacter;
		c.exp = 25;
		PlayerData.inventory.GetItem("11001").enchantCnt = 2;
		c.skillSystem.LearnSkill("1003");
		c.quest.BuildWatingList();
		c.quest.BuildRunningList(1, 1);
		c.quest.OnMonsterKill(101, 2, r => { }, i => { });
		PlayerData.userInfo.gMoney = 1234;
		PlayerData._stageSystem.AddNewStage(1001);
		PlayerData._stageSystem.SetCompleteStage(1001);

		var chars = new LocalSaveObject<CharacterSystem>(dir + "/_characterList", true);
		chars.Save(PlayerData.charcters);
		Assert.DoesNotContain("slot_weapon", File.ReadAllText(dir + "/_characterList", Encoding.Unicode));
		Assert.Contains("\"slot_weapon\":11001", FileLoader.LoadFile(dir + "/_characterList", true));

		Character back = chars.Load().curCharacter;
		Assert.Equal((1, 25, false, 13001), (back.job, back.exp, back.locked, back.slot_body));
		Assert.Equal(2, back.inventory.GetItem("11001").enchantCnt);
		Assert.Equal(1, back.skillSystem.GetSkill("1003").lv);
		Assert.Equal(2, back.quest.runningList["1"].cnt);
		Assert.Equal(1234, RoundTrip(PlayerData.userInfo, dir + "/_userInfo").gMoney);
		Assert.True(RoundTrip(PlayerData._stageSystem, dir + "/_stageSystem").IsClearStage(1001));

		// nothing saved yet: a new one is written and read
		var none = new LocalSaveObject<UserInfo>(dir + "/none", true);
		Assert.Equal(0, none.Load().gMoney);
		Assert.True(none.IsExist());
		Directory.Delete(dir, true);
	}

	static T RoundTrip<T>(T value, string path) where T : new()
	{
		var save = new LocalSaveObject<T>(path, true);
		save.Save(value);
		return save.Load();
	}

	static NGUI_MessagePopup Popup()
	{
		NGUI_MessagePopup p = Make<NGUI_MessagePopup>();
		p.text_control = Make<UILabel>();
		p.priceText_control = Make<UILabel>();
		p.priceIcon_control = Make<UISprite>();
		p.yesButton_control = new GameObject("yes");
		p.noButton_control = new GameObject("no");
		return p;
	}
}
