// The scenes, built in code: each scene's objects with the fields its scripts read, and the prefabs under an inactive root kept across loads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SmoothMoves;
using UnityEngine;

public static class Scenes
{
	public const string First = "_Scene_Splash";
	public static bool cheat;

	// the roots of the scene being built, inactive until it is whole (Awake reads the fields)
	static readonly List<GameObject> building = new List<GameObject>();

	static Transform prefabs;
	static Player[] players;
	static Pet[] pets;
	static UIFont font;
	static GameObject[] npcs, bosses, warnings, drops;
	static GameObject equipSlot, skillSlot, passiveSlot, petSlot, eggSlot, questSlot, boxHit;

	public static void Register()
	{
		GameObject root = new GameObject("Prefabs");
		root.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(root);
		prefabs = root.transform;
		BuildPrefabs();

		Engine.RegisterScene(First, Splash);
		Engine.RegisterScene("_Scene_Robby", Lobby);
		Engine.RegisterScene("_Scene_Loading", Loading);
		Engine.RegisterScene("_Scene_InGame", InGame);
		// the acts' own scenes hold only their backgrounds, which no script reads
		foreach (int act in Acts())
			Engine.RegisterScene("_Scene_InGame_Act" + act, () => { });
	}

	// ---- the scenes ----

	static void Splash()
	{
		Common();
		LoadTables(Add<DataManager>(null));
		Add<SplashScreen>(null);
		Activate();
	}

	static void Lobby()
	{
		Common();
		UI_RobbyMain main = Add<UI_RobbyMain>(null);
		// what a locked character must not reach: the lobby's buttons that start a game, open the skills and the passive skills, and the equipment
		UI_RobbyCharacter characters = Nest(Add<UI_RobbyCharacter>(null, init: c => c.lockDisabledObjects = new[] { "GameStartButton", "SkillButton", "CharacterButton" }
			.Select(b => Obj(b, main.transform)).ToArray(), n: Jobs().Count), "buyButton_control", "buyButtonPrice_control", "buyButtonPriceIcon_control");
		Add<UI_DLG_Stat>(null);
		characters.lockDisabledObjects = characters.lockDisabledObjects.Append(Add<UI_DLG_Equip>(null, n: 4).gameObject).ToArray();
		Add<UI_DLG_EquipChange>(null, c => c.itemSlotItem = equipSlot);
		Add<UI_DLG_Story>(null);
		Add<UI_DLG_Skill>(null, c => c.skillSlotItem = skillSlot);
		Add<UI_DLG_Character>(null, c => c.skillSlotItem = passiveSlot);
		Add<UI_DLG_Pet>(null, c =>
		{
			c.slotPetPrefab = petSlot;
			c.slotEggPrefab = eggSlot;
			c.scrollGrid = Add<UIGrid>(c.transform, "scrollGrid");
			c.slotIncubator = Add<UI_DLG_Pet_IncubatingSlot>(c.scrollGrid.transform, "Incubator", s =>
			{
				s.gameObject.AddComponent<UIPanel>();
				s.slotList = Enumerable.Range(1, MyEggSystem.EGG_MAX_GRADE).Select(g =>
					Nest(Add<UI_DLG_Pet_IncubatingSlotGrade>(s.transform, "Grade" + g, e => e.grade = g), "object_Price", "control_PirceText")).ToArray();
			});
		});
		Add<UI_DLG_Quest>(null, c => c.slotItemPrefab = questSlot);
		Add<UI_DLG_SelectMap>(null, c => Set(c, "actList", Acts().Select(act =>
			Add<UI_DLG_SelectMap_ActUnit>(c.transform, "Act" + act, u =>
			{
				Set(u, "stage_CategoryNum", act);
				Set(u, "colorEnable", Color.white);
				Set(u, "colorDisable", Color.gray);
			})).ToArray()));
		Nest(Add<UI_DLG_StartGame>(null, c =>
		{
			Set(c, "actList", Acts().Select(act => Add<UI_DLG_StartGame_Act>(c.transform, "Act" + act, a =>
			{
				Set(a, "stageCategory", act);
				Set(a, "bossUnitList", Rows("STAGE").Where(r => Int(r, 1) == act).Select(r =>
					Add<UI_DLG_StartGame_Act_BossUnit>(a.transform, "Stage" + r[0], u => Set(u, "stageID", Int(r, 0)), 1)).ToArray());
			})).ToArray());
			c.itemList = Rows("ITEM_PLAY").OrderBy(r => Int(r, 1)).Select(r =>
				Add<UI_DLG_StartGame_PlayItem>(c.transform, "Item" + r[1], i => i.itemID = Int(r, 0))).ToArray();
		}), "itemUseButton_control", "itemUseButton_text_control");
		Add<UI_DLG_Charge_CMoney>(null);
		Add<UI_DLG_Charge_GMoney>(null);
		Add<UI_DLG_Charge_SMoney>(null, n: 4);
		Add<NGUI_MessagePopup>(null);
		Add<NGUI_MessageToast>(null);
		Add<gameCheat>(null, c => c.cheat = cheat);
		Add<DestroyAtStart>(null, "EditorOnly");
		Activate();
	}

	static void Loading()
	{
		Add<LoadingScene>(null, c => Set(c, "actNpcList", Acts().Select(act =>
			Add<UISprite>(c.transform, "Act" + act + "Npc", s => s.spriteName = "npc_act" + act).gameObject).ToArray()));
		Activate();
	}

	static void InGame()
	{
		Add<GameManager>(null);
		Common();
		Add<BGManager>(null, c =>
		{
			c.posList = Enumerable.Range(0, 5).Select(i => At(Obj("Lane" + i, c.transform), -4, 4 - 2 * i)).ToArray();
			c.layers = Enumerable.Range(0, 2).Select(i => Add<Renderer>(c.transform, "Layer" + i)).ToArray();
		});
		Add<NPCGenerator>(null, c =>
		{
			c.npcList = npcs;
			c.bossNpcList = bosses;
			c.warningList = warnings;
		});
		Add<DropItemGenerator>(null, c => c.dropItemList = drops);
		Add<UI_PlayerInfo>(null, n: 6).stageClearTextControl.gameObject.AddComponent<NGUI_TweenPlay>();
		Add<UI_SkillSlotEvent>(null, n: 3);
		// the move keys: the lower and upper half of a 480x320 screen, away from the play field
		Add<UI_MoveKeyEvent>(null, c =>
		{
			At(c.transform, 0, 0, 100);
			c.uiCamera = Add<Camera>(c.transform, "uiCamera");
			At(c.uiCamera.transform, 0, 0, -10);
			c.moveUpCollider = Add<BoxCollider>(c.transform, "moveUpCollider", b => b.size = new Vector3(480, 160, 1));
			At(c.moveUpCollider.transform, 240, 240);
			c.moveDownCollider = Add<BoxCollider>(c.transform, "moveDownCollider", b => b.size = new Vector3(480, 160, 1));
			At(c.moveDownCollider.transform, 240, 80);
		});
		Add<UI_PauseBtnEvent>(null);
		Add<UI_DLG_Pause>(null);
		Add<UI_DLG_Result>(null, c => c.starObjectList = Enumerable.Range(0, 3).Select(i =>
			Add<UISprite>(c.transform, "starObjectList", s => s.spriteName = "star").gameObject).ToArray());
		Add<UI_DLG_ResultQuest>(null, c => c.slotItemPrefab = questSlot);
		UI_DLG_ResultItemBox box = Add<UI_DLG_ResultItemBox>(null, c => c.effectBoxHit = boxHit);
		Nest(box, "itemBoxGroup", "itemCount", "itemDurability", "itemCurabilitySlider");
		Nest(box, "itemGetGroup", "itemGetICON", "itemName");
		Add<NGUI_MessagePopup>(null);
		Add<gameCheat>(null, c => c.cheat = cheat);
		Activate();
	}

	// PlayerData and the ads, in every scene that has the player
	static void Common()
	{
		Add<PlayerData>(null, c =>
		{
			c.playersPrefab = players;
			c.petsPrefab = pets;
			c.uiFont = font;
		});
		Add<AdmobManager>(null);
	}

	// ---- the prefabs ----

	static void BuildPrefabs()
	{
		// the UI's font, with one for each language (filled as widgets), kept across loads
		NGUI_FontLocalization fonts = Add<NGUI_FontLocalization>(null, "UIFont");
		font = fonts.gameObject.AddComponent<UIFont>();
		UnityEngine.Object.DontDestroyOnLoad(fonts.gameObject);

		// the resource that PlayerData instantiates: a blank AudioSource for every sound the game plays
		SoundManager sound = Add<SoundManager>(prefabs, "AudioController");
		Transform bgm = Obj("BGM", sound.transform).transform, effect = Obj("Effect", sound.transform).transform;
		foreach (string s in new[] { "bgm_lobby", "bgm_stage_1" })
			Add<AudioSource>(bgm, s);
		foreach (string s in new[] { "box_damage", "ui_pointup", "ui_quest_clear", "ui_star", "boss_appearance", "boss_attack", "boss_dead",
			"boss_dead2", "meteo_shot", "monster_damage", "player_attack", "player_itemget", "player_move", "player_skill_start", "warning" })
			Add<AudioSource>(effect, s);
		Engine.RegisterResource("AudioController", sound.gameObject);

		// the UI slots that the dialogs fill their lists with
		var equip = Add<UI_DLG_EquipChange_SlotInfo>(prefabs, "EquipSlot");
		Nest(equip, "buyButton_control", "buyButtonText_control");
		Nest(equip, "itemEnchantObj", "itemEnchantLv_control");
		equipSlot = Nest(equip, "itemLimitLVObj", "itemLimitLV_control").gameObject;
		skillSlot = SkillSlot(prefabs, "SkillSlot").gameObject;
		passiveSlot = Add<UI_DLG_Character_SlotInfo>(prefabs, "PassiveSlot", c =>
		{
			SkillSlot(c.transform, "Skill1");
			SkillSlot(c.transform, "Skill2");
		}).gameObject;
		petSlot = Nest(Add<UI_DLG_Pet_PetSlotInfo>(prefabs, "PetSlot", c => c.gameObject.AddComponent<UIPanel>(), 5), "object_btn_use", "control_btnText_use").gameObject;
		eggSlot = Add<UI_DLG_Pet_EggSlotInfo>(prefabs, "EggSlot").gameObject;
		eggSlot.GetComponent<UI_DLG_Pet_EggSlotInfo>().control_egg.gameObject.AddComponent<iTweenEvent>();
		questSlot = Add<UI_DLG_Quest_SlotInfo>(prefabs, "QuestSlot").gameObject;
		questSlot.AddComponent<BoxCollider>().size = new Vector3(400, 100, 1);
		boxHit = Add<ParticleSystem>(prefabs, "BoxHitEffect").gameObject;

		// the shots: the player's for power 0-4 (one more sprite each), the NPCs', the pet's
		PackedSprite shotSprite = Sprite(prefabs, "ShotSprite");
		GameObject[] shots = Enumerable.Range(0, 5).Select(i => Add<PlayerProjectile>(prefabs, "Shot" + i, p =>
		{
			p.spriteImg = shotSprite;
			Box(p.gameObject, 1, 0.5f);
			for (int k = 0; k <= i; k++)
				At(Obj("Sprite", p.transform), 0, 0.1f * k);
		}).gameObject).ToArray();
		GameObject npcShot = Box(Add<NPCProjectile>(prefabs, "NpcShot").gameObject, 0.5f, 0.5f);
		GameObject petShot = Box(Add<PetProjectile>(prefabs, "PetShot").gameObject, 0.5f, 0.5f);
		GameObject death = Add<ParticleSystem>(prefabs, "DeathEffect").gameObject;

		players = Jobs().Select(job => MakePlayer(job, shots)).ToArray();

		pets = Rows("PET").Select(r => NoHpBar(Add<Pet>(prefabs, "Pet" + r[0], p =>
		{
			p.petID = Int(r, 0);
			p.tag = "PET";
			p.projectileList = new[] { petShot };
			p.gameObject.AddComponent<SmoothMoveToTarget>();
			Box(p.gameObject, 1, 1);
			p.petAnimation = Add<BoneAnimation>(p.transform, "Body");
			At(Obj("projectileStartPos", p.petAnimation.transform), 0.5f, 0);
		}))).ToArray();

		// NPCs by id, type 10 the bosses
		var list = new List<GameObject>();
		var bossList = new List<GameObject>();
		foreach (string[] r in Rows("NPC"))
		{
			bool boss = Int(r, 1) == 10;
			Action<NPC> init = n =>
			{
				n.npcID = Int(r, 0);
				n.tag = "NPC";
				n.attackSpeed = boss ? 1.5f : 2.0f;
				n.projectileList = new[] { npcShot };
				n.deathEffect = death.GetComponent<ParticleSystem>();
				n.gameObject.AddComponent<PackedSprite>();
				n.gameObject.AddComponent<Renderer>();
				Box(n.gameObject, boss ? 2 : 1, boss ? 1.5f : 1);
			};
			NPC npc = boss ? Add<BossNPC>(prefabs, "Boss" + r[0], init) : Add<NPC>(prefabs, "NPC" + r[0], init);
			At(npc.projectileStartPos, -1, 0);
			At(npc.transform, 10, 0);	// where the generator brings NPCs in (its regenPosition): an NPC shoots once before it is placed
			(boss ? bossList : list).Add(npc.gameObject);
		}
		npcs = list.ToArray();
		bosses = bossList.ToArray();

		int warningTypes = Math.Max(1, Rows("PATTERN").Max(r => Enumerable.Range(1 + Data_PATTERN.NPC_COUNT, Data_PATTERN.WARNING_COUNT).Max(c => Int(r, c))));
		warnings = Enumerable.Range(1, warningTypes).Select(i => Box(Add<WARNING>(prefabs, "Warning" + i, w =>
		{
			w.tag = "WARNING";
			w.cautionSprite = Sprite(w.transform, "caution");
		}).gameObject, 2, 1)).ToArray();

		drops = Enum.GetValues<DropItemGenerator.Type>().Select(t => Box(Add<DropItem>(prefabs, "Drop_" + t, d =>
		{
			d.dropItemType = t;
			d.tag = "DROPITEM";
			if (t == DropItemGenerator.Type.Coin_10 || t == DropItemGenerator.Type.Coin_100)
				d.gameObject.layer = LayerMask.NameToLayer("DROPITEM_COIN");
			d.gameObject.AddComponent<PackedSprite>();
			d.gameObject.AddComponent<Renderer>();
		}).gameObject, 1, 1)).ToArray();
	}

	// a Player for the job: parts with bone animation and sword, buffs and skills of its skills, the shots
	static Player MakePlayer(int job, GameObject[] shots)
	{
		var skills = Rows("SKILL").Where(r => Int(r, 5) == 0 || Int(r, 5) == job).GroupBy(r => Int(r, 0));
		Player p = Add<Player>(prefabs, "Player" + job, c =>
		{
			c.id = job;
			c.tag = "PLAYER";
			c.projectileList = shots;
			Box(c.gameObject, 1.5f, 1);
			PlayerParts parts = Add<PlayerParts>(c.transform, "Parts", s => s.swordObject = Sprite(s.transform, "SwordSprite").gameObject);
			parts.gameObject.AddComponent<BoneAnimation>();
			Obj("Sword", parts.transform);
			Transform buff = Add<PlayerBuff>(c.transform, "Buff").transform;
			Transform skill = Add<PlayerSkill>(c.transform, "Skill").transform;
			foreach (var s in skills)
			{
				int id = s.Key, type = Int(s.First(), 1);
				if (type == 2)
					Add<PlayerBuffObject>(buff, "Buff" + id, b => b.skillID = id);
				// PlayerSkill uses only the skills it has an object for, buffs too; only the active ones shoot
				if (type == 1 || type == 2)
					Add<PlayerSkillObject>(skill, "Skill" + id, o =>
					{
						o.skillID = id;
						o.lvList = s.Select(r => SkillLevel(id, type, Int(r, 2), o.transform)).ToArray();
					});
			}
		});
		NoHpBar(p);
		At(p.projectileStartPos, 1, 0);
		At(p.petPosition, -1.5f, 0.5f);
		return p;
	}

	// only NPCs show an HP bar (BattleUnit allows none)
	static T NoHpBar<T>(T unit) where T : BattleUnit
	{
		UnityEngine.Object.DestroyImmediate(unit.guiHpProgress.gameObject);
		unit.guiHpProgress = null;
		return unit;
	}

	// a skill's level: 1011 an area around the player hit again and again, the others a volley over three lanes;
	// kept far above until its shot puts it at the player
	static GameObject SkillLevel(int id, int type, int lv, Transform parent)
	{
		GameObject go = At(Obj("Lv" + lv, parent), 0, 1000).gameObject;
		if (type != 1)
			return go;
		if (id == 1011)
		{
			go.AddComponent<Skill1011>();
			At(Box(Add<PlayerProjectile_Skill>(go.transform, "Area", s => s.moveSpeed = 0).gameObject, 16, 10).transform, 8, 0);
		}
		else
		{
			go.AddComponent<Skill1001>();
			for (int i = 0; i < 3; i++)
				At(Box(Add<PlayerProjectile_Skill>(go.transform, "Blade", s => { s.range = 15; s.destroyDuration = 1.5f; }).gameObject, 1.5f, 1).transform, 0, 2 * i - 2);
		}
		return go;
	}

	static UI_DLG_Skill_SlotInfo SkillSlot(Transform parent, string name)
	{
		return Nest(Add<UI_DLG_Skill_SlotInfo>(parent, name), "learnButton_control", "learnPrice_control", "learnButtonText_control");
	}

	// ---- building blocks ----

	// moves the children made for those fields into the group object (a button and its label)
	static T Nest<T>(T c, string group, params string[] fields) where T : Component
	{
		Transform g = Child(c.transform, group);
		foreach (string f in fields)
			Child(c.transform, f).parent = g;
		return c;
	}

	static Transform Child(Transform t, string name)
	{
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).name == name)
				return t.GetChild(i);
		return null;
	}

	static void Activate()
	{
		foreach (GameObject go in building)
			go.SetActive(true);
		building.Clear();
	}

	static GameObject Obj(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent == null)
		{
			go.SetActive(false);
			building.Add(go);
		}
		else
			go.transform.parent = parent;
		return go;
	}

	// a component on a new object (a scene root where parent is null), set up by init, then its empty widget fields filled
	static T Add<T>(Transform parent, string name = null, Action<T> init = null, int n = 0) where T : Component
	{
		T c = Obj(name ?? typeof(T).Name, parent).AddComponent<T>();
		init?.Invoke(c);
		Fill(c, n);
		return c;
	}

	static T Add<T>(Transform parent, Action<T> init) where T : Component { return Add(parent, null, init); }

	static readonly Type[] gameWidgets = { typeof(HPProgressBar), typeof(SmoothScale), typeof(UI_DLG_Pet_RenderTexture) };

	// each serialized widget field still null (arrays: n of them) gets a child named after the field
	static void Fill(Component c, int n)
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				bool widget = e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e)
					&& (e.Assembly != typeof(PlayerData).Assembly || gameWidgets.Contains(e));
				if (!widget || f.GetValue(c) != null || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
					continue;
				if (!f.FieldType.IsArray)
				{
					f.SetValue(c, Make(e, f.Name, c.transform));
					continue;
				}
				Array a = Array.CreateInstance(e, n);
				for (int i = 0; i < n; i++)
					a.SetValue(Make(e, f.Name, c.transform), i);
				f.SetValue(c, a);
			}
	}

	static object Make(Type type, string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		if (type == typeof(GameObject))
			return go;
		if (type == typeof(Transform))
			return go.transform;
		var c = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
		Fill(c, 0);
		return c;
	}

	static void Set(object o, string field, object value)
	{
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
	}

	static Transform At(Transform t, float x, float y, float z = 0)
	{
		t.localPosition = new Vector3(x, y, z);
		return t;
	}

	static Transform At(GameObject go, float x, float y) { return At(go.transform, x, y); }

	static GameObject Box(GameObject go, float w, float h)
	{
		go.AddComponent<BoxCollider>().size = new Vector3(w, h, 1);
		return go;
	}

	static PackedSprite Sprite(Transform parent, string name)
	{
		PackedSprite s = Add<PackedSprite>(parent, name);
		s.gameObject.AddComponent<Renderer>();
		return s;
	}

	// ---- the data tables ----

	// each TextAsset_ field gets the table of its name (PATTER is PATTERN); the tests load theirs so too
	public static void LoadTables(DataManager data)
	{
		foreach (FieldInfo f in typeof(DataManager).GetFields().Where(f => f.FieldType == typeof(TextAsset)))
			f.SetValue(data, Table(f.Name.Substring("TextAsset_".Length).Replace("PATTER", "PATTERN")));
	}

	static TextAsset Table(string name) { return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name + ".txt"))); }

	static List<string[]> Rows(string table) { return new CsvReader().LoadCsvFromTextAsset(Table(table)); }

	static int Int(string[] row, int col) { return col < row.Length && row[col] != "" ? int.Parse(row[col]) : 0; }

	static List<int> Jobs() { return Rows("STAT").Select(r => Int(r, 1)).Distinct().ToList(); }

	static IEnumerable<int> Acts() { return Rows("STAGE").Select(r => Int(r, 1)).Distinct().OrderBy(a => a); }
}
