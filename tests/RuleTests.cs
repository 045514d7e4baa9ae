// The rules the jobs rest on, in-process against the game's classes: damage, prices, enchanting,
// the popup queue, quests, drops and eggs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds only the objects its rule touches, with the Make and Engine helpers from
/// GameTest, and then reads the result back from game state, the popup's controls or the log list.
/// </summary>
public class RuleTests : GameTest
{
	[Fact]
	public void DamageIsAttackLessHalfDefensePlusTheLevelGapAndAtLeastOne()
	{
		Assert.Equal(6 * 2 + 3, BattleSystem.get_AttackPower(6, 3));
		// With arguments (15, 3, 7, 1): 15 less 7 / 2, which is 3 in integer division, plus the
		// gap 3 - 1 gives 14.
		Assert.Equal(15 - 7 / 2 + 3 - 1, BattleSystem.get_Damage(15, 3, 7, 1));
		// 2 - 40 / 2 + (1 - 5) is -22, so the damage is raised to the floor of 1.
		Assert.Equal(1, BattleSystem.get_Damage(2, 1, 40, 5));
	}

	/// <summary>
	/// The first three rows have no money and name a currency and the charge dialog for it; the
	/// next two are refused with money in hand and offer no dialog; the last is bought.
	/// </summary>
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
		// All three charge dialogs exist before the check, so the last assertion can demand that
		// exactly the matching one, or none, is found by name after yes.
		Make<UI_DLG_Charge_GMoney>();
		Make<UI_DLG_Charge_CMoney>();
		Make<UI_DLG_Charge_SMoney>().slotList = Enumerable.Range(0, 4).Select(i => Make<UISlicedSprite>()).ToArray();
		PlayerData.userInfo.gMoney = gMoney;

		Assert.Equal(text == null, PlayerData.CanBuyItem(DataManager.TABLE_ITEM[item]));
		// The popup opens exactly when the purchase is refused.
		Assert.Equal(text != null, popup.gameObject.activeSelf);
		if (text == null)
			return;
		Assert.Contains(text, popup.text_control.text);
		// Only a money shortfall shows the no button; the other refusals are yes-only notices.
		Assert.Equal(charge != null, popup.noButton_control.activeSelf);
		popup.OnYes();
		string[] charges = { "UI_DLG_Charge_GMoney", "UI_DLG_Charge_CMoney", "UI_DLG_Charge_SMoney" };
		// SingleOrDefault throws if more than one dialog is found, and a null charge means none
		// may be found.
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
			// A try counts as a win only when the callback reports success and the count has moved
			// from 0 to 1.
			PlayerData.inventory.EnchantItem(11001, ok => wins += ok && item.enchantCnt == 1 ? 1 : 0);
		}
		// 200 tries at 0.7 expect 140 wins, and the range allows 20 either way.
		Assert.InRange(wins, 120, 160);		// grade 1: 0.7
		// Each failed try must write the error line once.
		Assert.Equal(200 - wins, log.Count(l => l == "[Error] Item Enchant Failed"));

		// At the last grade the callback must not run and the count must stay at 3.
		item.enchantCnt = 3;
		PlayerData.inventory.EnchantItem(11001, ok => Assert.Fail("no grade 4"));
		Assert.Equal(3, item.enchantCnt);
	}

	[Fact]
	public void PopupsWaitTheirTurnAndAResultFromADelegateComesAtOnce()
	{
		NGUI_MessagePopup popup = Popup();
		var answers = new List<string>();
		// A's callback queues a popup with the flag set, which the test expects to appear before
		// B, although B was queued earlier.
		NGUI_MessagePopup.ShowByString(NGUI_MessagePopup.TYPE.MB_YESNO, "A", false, yes =>
		{
			answers.Add("A " + yes);
			NGUI_MessagePopup.ShowByString(NGUI_MessagePopup.TYPE.MB_YES, "result of A", true, null);
		});
		NGUI_MessagePopup.ShowBuy("B", "gMoney", 1500, yes => answers.Add("B " + yes));
		// B waits while A shows; a yes/no popup shows its no button and hides the price.
		Assert.Equal(("A", true, false), (popup.text_control.text, popup.noButton_control.activeSelf, popup.priceText_control.gameObject.activeSelf));

		popup.OnYes();
		Assert.Equal(("result of A", false), (popup.text_control.text, popup.noButton_control.activeSelf));
		popup.OnYes();
		// 1500 is shown with a thousands separator, and the icon's sprite name is the currency
		// string passed in.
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
		// The keys are strings, so the ordinal order of single digits gives "1234567".
		Assert.Equal("1234567", string.Concat(q.runningList.Keys.OrderBy(k => k)));

		var done = new List<int>();
		var counts = new List<int>();
		Action<Quest_Running> running = r => counts.Add(r.cnt);
		// The run expects done to fill in the order 7, 1 to 6, and counts to get only 2 from the
		// kills of 101 and 4 from the coins. The level check finishes at 2, not 1, and the
		// distance check at 500, not 499.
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
		// Finishing all seven quests leaves nothing running.
		Assert.Empty(q.runningList);

		q.BuildWatingList();
		q.BuildRunningList(1, 1);
		// Rebuilding opens only quest 8, which waited on the ones just finished.
		Assert.Equal(new[] { "8" }, q.runningList.Keys);
	}

	[Fact]
	public void DropsFollowTheTableWeightsAndEarlyGamesGetTheGiftDrop()
	{
		Make<BGManager>().posList = Enumerable.Range(0, 5).Select(i => new GameObject("Lane" + i).transform).ToArray();
		// The prefab parent and the generator start inactive, so no component's Awake runs until
		// dropItemList is filled and the templates never act as live drops.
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
		// The item box counter is reset so that the early-game gift box can drop.
		PlayStatus.itemBoxCount.Reset();
		// Only active root objects are counted, which leaves out the templates under Prefabs.
		Func<DropItemGenerator.Type, int> count = t => Engine.Roots().Count(go => go.activeSelf && go.GetComponent<DropItem>()?.dropItemType == t);

		// a player of fewer than 10 games with no egg: 10, 10 and 100 coins and an item box
		DropItemGenerator.instance.CreateDropItem(npc, 1);
		Assert.Equal((2, 1, 1), (count(DropItemGenerator.Type.Coin_10), count(DropItemGenerator.Type.Coin_100), count(DropItemGenerator.Type.EVENT_ITEMBOX)));

		// table 1: one coin 70%, two coins 30%
		DropItemGenerator.instance.DestroyAll();
		// Ten games ends the early-game gift, so the table weights alone decide the drops.
		PlayerData.userInfo.playCount = 10;
		for (int i = 0; i < 200; i++)
			DropItemGenerator.instance.CreateDropItem(npc, 1);
		// 200 drops averaging 1.3 coins expect 260, with a range of 20 either way.
		Assert.InRange(count(DropItemGenerator.Type.Coin_10), 240, 280);
		Assert.Equal(0, count(DropItemGenerator.Type.Coin_100));
	}

	[Fact]
	public void AnEggDoesNotHatchBeforeItsGradesTime()
	{
		MyEggSystem eggs = PlayerData.eggSystem;
		eggs.Add(4);
		eggs.StartIncubating(4);
		// The start time is written with DateTime.ToString, so it has to be read back in the same
		// culture; 59 minutes is short of this egg's time.
		eggs.eggIncubatingList.Single().startIncubatingDate = DateTime.Now.AddMinutes(-59).ToString();
		var hatched = new List<MyEgg>();
		eggs.CheckIncubatingTimer(hatched.AddRange);
		Assert.Empty(hatched);
	}

	[Fact]
	public void APooledShotGoesBackItselfAndAReusedOneKeepsItsNewTimeout()
	{
		// The GameManager is disabled so that its updates don't run while the engine is stepped.
		Make<GameManager>().enabled = false;
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		GameObject unit = new GameObject("Unit");
		// The unit is inactive while projectileList is set, so BattleUnit's Awake sees the list.
		unit.SetActive(false);
		BattleUnit shooter = unit.AddComponent<BattleUnit>();
		shooter.projectileList = new[] { new GameObject("NPCShot"), new GameObject("PlayerShot"), new GameObject("PetShot") };
		shooter.projectileList[0].AddComponent<NPCProjectile>();
		shooter.projectileList[1].AddComponent<PlayerProjectile>().id = 1;
		shooter.projectileList[2].AddComponent<PetProjectile>();
		foreach (GameObject shot in shooter.projectileList)
			shot.transform.parent = prefabs.transform;
		unit.SetActive(true);

		// the second shot taken out goes back; the first, still flying, is the one DestoryAll takes back
		InstanciatePool pool = new InstanciatePool { prefabObject = shooter.projectileList[0] };
		GameObject first = pool.Instanciate(), second = pool.Instanciate();
		pool.Destroy(second);
		pool.DestoryAll();
		Assert.False(first.activeSelf);
		// The two new shots must be distinct objects, so the pool must not hand out one returned
		// object twice.
		Assert.NotSame(pool.Instanciate(), pool.Instanciate());

		// a shot started again before its three seconds are up lives three seconds from the new start
		NPCProjectile npcShot = shooter.getProjectile(0).GetComponent<NPCProjectile>();
		PlayerProjectile playerShot = shooter.getProjectile(1).GetComponent<PlayerProjectile>();
		PetProjectile petShot = shooter.getProjectile(2).GetComponent<PetProjectile>();
		npcShot.AttackStart(shooter, 0, 1000);
		playerShot.AttackStart(shooter, 0, 1000);
		petShot.AttackStart(shooter, 0, 1000);
		// The shots start at 0 and again at 2. At 4 each is still alive, though the first start
		// would have ended it at 3, and at 5.5 each is past 2 + 3.
		Engine.Run(2);
		npcShot.AttackStart(shooter, 0, 1000);
		playerShot.AttackStart(shooter, 0, 1000);
		petShot.AttackStart(shooter, 0, 1000);
		Engine.Run(2);
		Assert.True(npcShot.gameObject.activeSelf && playerShot.gameObject.activeSelf && petShot.gameObject.activeSelf);
		Engine.Run(1.5f);
		Assert.False(npcShot.gameObject.activeSelf || playerShot.gameObject.activeSelf || petShot.gameObject.activeSelf);
	}

	[Fact]
	public void ASkillLearnedAtALevelStartsThere()
	{
		SkillSystem skills = PlayerData.curCharacter.skillSystem;
		skills.LearnSkill("1011", 2);
		Assert.Equal(2, skills.GetSkill("1011").lv);
	}

	[Fact]
	public void AStageWithNoNextStageOrAMissingOneOpensWhatExists()
	{
		// The stage table is shared, so the original value is saved here and restored in the
		// finally block.
		Data_STAGE last = DataManager.TABLE_STAGE[3002];
		string next = last.nextOpenStageIDs;
		var cleared = new List<int>();
		try
		{
			last.nextOpenStageIDs = "";
			PlayerData._stageSystem.OpenNextStage(3002, cleared.Add);
			// 9999 is not in the table and must be skipped while 1002 still opens.
			last.nextOpenStageIDs = "9999,1002";
			PlayerData._stageSystem.OpenNextStage(3002, cleared.Add);
		}
		finally
		{
			last.nextOpenStageIDs = next;
		}
		Assert.NotNull(PlayerData._stageSystem.GetStageData(1002));
		// Over both calls, the callback runs once, with 3.
		Assert.Equal(new[] { 3 }, cleared);
	}

	/// <summary>
	/// Builds a popup with its own label, price label, icon and buttons, so that a test can read
	/// what it shows.
	/// </summary>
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
