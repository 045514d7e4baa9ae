/*
 * Loads the game's design tables from CSV text assets set in the inspector into static
 * dictionaries, and looks up localized strings. Load runs each per-table loader once. Every loader
 * reads its asset with a CsvReader, walks rows from 0 up to rowIndex, pulls cells left to right
 * with a running column counter and adds one record object per row. Several tables nest a second
 * dictionary keyed by level or grade. Because the tables and the dataLoad flag are static, the
 * loaded data is shared by every caller and is not tied to this component's lifetime.
 */
using UnityEngine; 
using System.Collections.Generic;
using System;



public class DataManager : MonoBehaviour {
	
	
	/// <summary>
	/// Overwritten by each Awake, so it points at the last instance that woke.
	/// </summary>
	public static DataManager instance = null;
	
	/// <summary>
	/// Set by Load before any table is read, so later calls return at once; a loader that throws
	/// leaves the flag true with the tables partly filled, and later calls still return without
	/// reloading.
	/// </summary>
	public static bool dataLoad = false;
	public const bool useLocalization = true;

	/// <summary>
	/// Each TextAsset field is the CSV source for the static table declared beside it; the key
	/// columns are noted at each loader.
	/// </summary>
	public TextAsset TextAsset_LV;
	public static Dictionary <int, Data_LV> TABLE_LV = new Dictionary<int, Data_LV>();
	
	public TextAsset TextAsset_STAT;
	/// <summary>
	/// Outer key job, inner key level.
	/// </summary>
	public static Dictionary <int, Dictionary<int, Data_STAT>> TABLE_STAT = new Dictionary <int, Dictionary<int, Data_STAT>>();

	public TextAsset TextAsset_STRING;
	public static Dictionary <string, Data_STRING> TABLE_STRING = new Dictionary<string, Data_STRING>();
	
	public TextAsset TextAsset_NPC;
	public static Dictionary <int, Data_NPC> TABLE_NPC = new Dictionary<int, Data_NPC>();

	public TextAsset TextAsset_BOXTABLE;
	public static Dictionary <int, Data_BOXTABLE> TABLE_BOXTABLE = new Dictionary<int, Data_BOXTABLE>();

	public TextAsset TextAsset_DROPTABLE;
	public static Dictionary <int, Data_DROPTABLE> TABLE_DROPTABLE = new Dictionary<int, Data_DROPTABLE>();
	
	public TextAsset TextAsset_DROPITEM;
	public static Dictionary <int, Data_DROPITEM> TABLE_DROPITEM = new Dictionary<int, Data_DROPITEM>();
	
	public TextAsset TextAsset_ITEM;
	public static Dictionary <int, Data_ITEM> TABLE_ITEM = new Dictionary<int, Data_ITEM>();
	
	public TextAsset TextAsset_ITEM_EQUIP;
	public static Dictionary <int, Data_ITEM_EQUIP> TABLE_ITEM_EQUIP = new Dictionary<int, Data_ITEM_EQUIP>();

	public TextAsset TextAsset_ITEM_PLAY;
	public static Dictionary <int, Data_ITEM_PLAY> TABLE_ITEM_PLAY = new Dictionary<int, Data_ITEM_PLAY>();

	public TextAsset TextAsset_ITEM_COINPACK;
	public static Dictionary <int, Data_ITEM_COINPACK> TABLE_ITEM_COINPACK = new Dictionary<int, Data_ITEM_COINPACK>();

	public TextAsset TextAsset_ITEM_ENCHANT;
	/// <summary>
	/// Outer key item type, inner key grade.
	/// </summary>
	public static Dictionary <int, Dictionary<int, Data_ITEM_ENCHANT>> TABLE_ITEM_ENCHANT = new Dictionary<int, Dictionary<int, Data_ITEM_ENCHANT>>();

	public TextAsset TextAsset_SKILL;
	/// <summary>
	/// Outer key skill id, inner key level.
	/// </summary>
	public static Dictionary <int, Dictionary<int, Data_SKILL>> TABLE_SKILL = new Dictionary<int, Dictionary<int, Data_SKILL>>();

	public TextAsset TextAsset_PATTER_TREE;
	public static Dictionary <int, Data_PATTERN_TREE> TABLE_PATTERN_TREE = new Dictionary<int, Data_PATTERN_TREE>();

	public TextAsset TextAsset_PATTER;
	public static Dictionary <int, Data_PATTERN> TABLE_PATTERN = new Dictionary<int, Data_PATTERN>();

	public TextAsset TextAsset_QUEST;
	public static Dictionary <int, Data_QUEST> TABLE_QUEST = new Dictionary<int, Data_QUEST>();

	public TextAsset TextAsset_PET;
	public static Dictionary <int, Data_PET> TABLE_PET = new Dictionary<int, Data_PET>();

	public TextAsset TextAsset_PET_STAT;
	/// <summary>
	/// Outer key pet id, inner key level.
	/// </summary>
	public static Dictionary <int, Dictionary<int, Data_PET_STAT>> TABLE_PET_STAT = new Dictionary<int, Dictionary<int, Data_PET_STAT>>();

	public TextAsset TextAsset_STAGE;
	public static Dictionary <int, Data_STAGE> TABLE_STAGE = new Dictionary<int, Data_STAGE>();



	void Awake() {
		// Only registers the instance; the tables stay empty until some caller invokes Load.
		instance = this;
	}
	
	public void Load () {
		if (dataLoad) {
			return;
		}
		dataLoad = true;
		// Each loader fills only its own table and reads no other, so their order does not change
		// the results; a duplicate key in any CSV makes Dictionary.Add throw and skips every
		// loader after it.
		Load_STRING();
		Load_LV();
		Load_STAT();
		Load_NPC();
		Load_BOXTABLE();
		Load_DROPTABLE();
		Load_DROPITEM();
		Load_ITEM();
		Load_ITEM_EQUIP();
		Load_ITEM_PLAY();
		Load_ITEM_ENCHANT();
		Load_ITEM_COINPACK();
		Load_SKILL();
		Load_PATTERN_TREE();
		Load_PATTERN();
		Load_QUEST();
		Load_PET();
		Load_PET_STAT();
		Load_STAGE();

	}



	/// <summary>
	/// Returns the text for ids from the column chosen by the device country code; an unknown id
	/// logs a warning and yields an empty string instead of throwing.
	/// </summary>
	public static string GetString (string ids) {
		if (!TABLE_STRING.ContainsKey(ids)) {
			Debug.LogWarning("GetString ERROR ID : "+ids);
			return string.Empty;
		}
		string result = string.Empty;
		string contry = Android_LocaleInfo.GetContry();
		// Lowercasing makes the match case-insensitive, e.g. "KR" becomes "kr" and picks korean;
		// any code other than kr, jp or cn falls back to english.
		contry = contry.ToLower();
		if (contry == "kr") {
			result = TABLE_STRING[ids].korean;
		} else if (contry == "jp") {
			result = TABLE_STRING[ids].japan;
		} else if (contry == "cn") {
			result = TABLE_STRING[ids].china;
		} else {
			result = TABLE_STRING[ids].english;
		}
		
		return result;
	}



	void Load_LV() {
		Debug.Log("Load_LV");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_LV);
		
		
		// rowIndex serves as the row count; c restarts at 0 for every row, so the order of reads
		// must match the CSV column order exactly, here column 0 lv and column 1 exp.
		for (int rows = 0 ; rows < r.rowIndex; rows ++) {
			Data_LV d = new Data_LV();
			int c = 0;
			d.lv = r.GetNumber(rows, c++);
			d.exp = r.GetNumber(rows, c++);
			// Keyed by level; a repeated level throws.
			TABLE_LV.Add(d.lv, d);
		}


	}
	//Level 	Step	Max HP	Max SP	Strength	Concentration	Magnetic event (s)	Super event (s)
	
	void Load_STAT() {
		Debug.Log("Load_STAT");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_STAT);
		
		
		for (int rows = 0 ; rows < r.rowIndex; rows ++) {
			int c = 0;
			Data_STAT d = new Data_STAT();
			d.lv = r.GetNumber(rows, c++);
			d.job = r.GetNumber(rows, c++);
			d.maxHp = r.GetNumber(rows, c++);
			d.maxSp = r.GetNumber(rows, c++);
			d.str = r.GetNumber(rows, c++);
			d.con = r.GetNumber(rows, c++);
			// Columns 0 to 5 are read as integers, 6 and 7 as floats.
			d.event_magnetic = r.GetFloat(rows, c++);
			d.event_super = r.GetFloat(rows, c++);
			
			// The first row of a job creates its inner dictionary and later rows add levels to it;
			// a repeated job and level pair throws.
			if (!TABLE_STAT.ContainsKey(d.job)) {
				TABLE_STAT.Add(d.job, new Dictionary<int, Data_STAT>());
			}
			TABLE_STAT[d.job].Add(d.lv, d);
		}
	}
	
	


	
	void Load_STRING () {
		Debug.Log("Load_STRING");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_STRING);
		for (int rows = 0; rows < r.rowIndex; rows++) {
			Data_STRING d = new Data_STRING();
			int c = 0;
			// Column 0 is the key; columns 1 to 4 are Korean, English, Japanese and Chinese text
			// in that order, which decides what GetString returns for each country.
			d.id = r.GetString(rows, c++);
			d.korean = r.GetString(rows, c++);
			d.english = r.GetString(rows, c++);
			d.japan = r.GetString(rows, c++);
			d.china = r.GetString(rows, c++);
			
			TABLE_STRING.Add(d.id, d);
		}
	}
	

	void Load_NPC () {
		Debug.Log("Load_NPC");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_NPC);
		
		
		for (int rows = 0 ; rows < r.rowIndex; rows ++) {
			int c = 0;
			Data_NPC d = new Data_NPC();
			d.id = r.GetNumber(rows, c++);
			d.type = r.GetNumber(rows, c++);
			d.lv = r.GetNumber(rows, c++);
			d.attack_type = r.GetNumber(rows, c++);
			d.move_type = r.GetNumber(rows, c++);
			d.hp = r.GetNumber(rows, c++);
			d.str = r.GetNumber(rows, c++);
			d.con = r.GetNumber(rows, c++);
			// Twelve columns; moveSpeed (column 8) and resist_knockback (column 10) are floats and
			// the rest integers. dropTable is stored as a plain number, with no check here against
			// another table.
			d.moveSpeed = r.GetFloat(rows, c++);
			d.dropTable = r.GetNumber(rows, c++);
			d.resist_knockback = r.GetFloat(rows, c++);
			d.exp = r.GetNumber(rows, c++);
			
			TABLE_NPC.Add(d.id, d);
		}
	}


	void Load_BOXTABLE () {
		Debug.Log("Load_BOXTABLE");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_BOXTABLE);
		
		
		for (int rows = 0 ; rows < r.rowIndex; rows ++) {
			Data_BOXTABLE d = new Data_BOXTABLE();
			int c = 0;
			// Columns 0 to 3 hold id, grade, job and percentage.
			d.id = r.GetNumber(rows, c++);
			d.grade = r.GetNumber(rows, c++);
			d.job = r.GetNumber(rows, c++);
			d.percentage = r.GetFloat(rows, c++);
			d.ItemID = new int[Data_BOXTABLE.ITEMID_COUNT];
			d.ItemPercentage = new float[Data_BOXTABLE.PERCENTAGE_COUNT];
			// Only ITEMID_COUNT/2 = 5 ids are read, from columns 4 to 8, and PERCENTAGE_COUNT/2 =
			// 5 percentages from columns 9 to 13; array slots 5 to 9 keep their default 0.
			for (int i = 0; i < Data_BOXTABLE.ITEMID_COUNT/2; i++) {
				d.ItemID[i] = r.GetNumber(rows, c++);
			}
			for (int i = 0; i < Data_BOXTABLE.PERCENTAGE_COUNT/2; i++) {
				d.ItemPercentage[i] = r.GetFloat(rows, c++);
			}
			
			TABLE_BOXTABLE.Add(d.id, d);
		}
	}


	void Load_DROPTABLE () {
		Debug.Log("Load_DROPTABLE");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_DROPTABLE);
		
		
		for (int rows = 0 ; rows < r.rowIndex; rows ++) {
			Data_DROPTABLE d = new Data_DROPTABLE();
			int c = 0;
			d.id = r.GetNumber(rows, c++);
			d.dropItemID = new int[Data_DROPTABLE.DROPITEMID_COUNT];
			d.percentage = new float[Data_DROPTABLE.PERCENTAGE_COUNT];
			// All five ids come first, then all five percentages, so dropItemID[i] comes from
			// column 1+i and percentage[i] from column 6+i.
			for (int i = 0; i < Data_DROPTABLE.DROPITEMID_COUNT; i++) {
				d.dropItemID[i] = r.GetNumber(rows, c++);
			}
			for (int i = 0; i < Data_DROPTABLE.PERCENTAGE_COUNT; i++) {
				d.percentage[i] = r.GetFloat(rows, c++);
			}
			
			TABLE_DROPTABLE.Add(d.id, d);
		}
	}
	
	
	
	void Load_DROPITEM () {
		Debug.Log("Load_DROPITEM");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_DROPITEM);
		
		
		for (int rows = 0 ; rows < r.rowIndex; rows ++) {
			Data_DROPITEM d = new Data_DROPITEM();
			int c = 0;
			d.id = r.GetNumber(rows, c++);
			d.gMoney = new int[Data_DROPITEM.MAX_GMONEY_COUNT];
			// Five gMoney values fill columns 1 to 5, which puts itemBox_per at column 6,
			// itemBox_grade at 7 and the four event chances at 8 to 11.
			for (int i = 0; i < Data_DROPITEM.MAX_GMONEY_COUNT; i++) {
				d.gMoney[i] = r.GetNumber(rows, c++);
			}
			d.itemBox_per = r.GetFloat(rows, c++);
			d.itemBox_grade = r.GetNumber(rows, c++);
			d.event_super_per = r.GetFloat(rows, c++);
			d.event_magnetic_per = r.GetFloat(rows, c++);
			d.event_coin_per = r.GetFloat(rows, c++);
			d.event_powerup_per = r.GetFloat(rows, c++);
			
			TABLE_DROPITEM.Add(d.id, d);
		}
	}



	void Load_ITEM () {
		Debug.Log("Load_ITEM");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_ITEM);
		
		
		for (int rows = 0 ; rows < r.rowIndex; rows ++) {
			int c = 0;
			Data_ITEM d = new Data_ITEM();
			// Nine integer columns, read in the order assigned here.
			d.id = r.GetNumber(rows, c++);
			d.type = r.GetNumber(rows, c++);
			d.grade = r.GetNumber(rows, c++);
			d.limit_lv = r.GetNumber(rows, c++);
			d.limit_job = r.GetNumber(rows, c++);
			d.price_gMoney = r.GetNumber(rows, c++);
			d.price_cMoney = r.GetNumber(rows, c++);
			d.price_sMoney = r.GetNumber(rows, c++);
			d.price_sell = r.GetNumber(rows, c++);
			
			TABLE_ITEM.Add(d.id, d);
		}
	}
	

	void Load_ITEM_EQUIP () {
		Debug.Log("Load_ITEM_EQUIP");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_ITEM_EQUIP);
		
		
		for (int rows = 0 ; rows < r.rowIndex; rows ++) {
			int c = 0;
			Data_ITEM_EQUIP d = new Data_ITEM_EQUIP();
			d.id = r.GetNumber(rows, c++);
			d.equiptype = r.GetNumber(rows, c++);
			d.useSkill = r.GetNumber(rows, c++);
			// attackSpeed and the last four fields are read as floats; the other six columns as
			// integers.
			d.attackSpeed = r.GetFloat(rows, c++);
			d.add_maxHp = r.GetNumber(rows, c++);
			d.add_str = r.GetNumber(rows, c++);
			d.add_con = r.GetNumber(rows, c++);
			d.event_magnetic = r.GetFloat(rows, c++);
			d.event_super = r.GetFloat(rows, c++);
			d.knockback = r.GetFloat(rows, c++);
			d.piercingChance = r.GetFloat(rows, c++);
			
			TABLE_ITEM_EQUIP.Add(d.id, d);
		}
}


void Load_ITEM_PLAY () {
	Debug.Log("Load_ITEM_PLAY");
	CsvReader r = new CsvReader ();
	r.LoadCsvFromTextAsset(TextAsset_ITEM_PLAY);
	
	
	for (int rows = 0 ; rows < r.rowIndex; rows ++) {
		int c = 0;
		Data_ITEM_PLAY d = new Data_ITEM_PLAY();
		d.id = r.GetNumber(rows, c++);
		// Only two columns per row, id and playType.
		d.playType = r.GetNumber(rows, c++);
		
		TABLE_ITEM_PLAY.Add(d.id, d);
	}
}


void Load_ITEM_ENCHANT () {
	Debug.Log("Load_ITEM_ENCHANT");
	CsvReader r = new CsvReader ();
	r.LoadCsvFromTextAsset(TextAsset_ITEM_ENCHANT);
	
	
	for (int rows = 0 ; rows < r.rowIndex; rows ++) {
		int c = 0;
		Data_ITEM_ENCHANT d = new Data_ITEM_ENCHANT();
		// No id column: itemType and grade together form the key, and a repeated pair throws.
		d.itemType = r.GetNumber(rows, c++);
		d.grade = r.GetNumber(rows, c++);
		d.chance = r.GetFloat(rows, c++);
		d.price_gMoney = r.GetNumber(rows, c++);
		d.price_cMoney = r.GetNumber(rows, c++);
		// add_con is read before add_str here, the reverse of the skill loader, so the CSV columns
		// must follow this order.
		d.add_con = r.GetNumber(rows, c++);
		d.add_str = r.GetNumber(rows, c++);
		
		if (!TABLE_ITEM_ENCHANT.ContainsKey(d.itemType)) {
			TABLE_ITEM_ENCHANT.Add(d.itemType, new Dictionary<int, Data_ITEM_ENCHANT>());
		}
		TABLE_ITEM_ENCHANT[d.itemType].Add(d.grade, d);
	}
}


void Load_ITEM_COINPACK () {
	Debug.Log("Load_ITEM_COINPACK");
	CsvReader r = new CsvReader ();
	r.LoadCsvFromTextAsset(TextAsset_ITEM_COINPACK);
	
	
	for (int rows = 0 ; rows < r.rowIndex; rows ++) {
		int c = 0;
		Data_ITEM_COINPACK d = new Data_ITEM_COINPACK();
		// Three integer columns keyed by id.
		d.id = r.GetNumber(rows, c++);
		d.add_GMoney = r.GetNumber(rows, c++);
		d.add_CMoney = r.GetNumber(rows, c++);
		
		TABLE_ITEM_COINPACK.Add(d.id, d);
	}
}

	
	
	void Load_SKILL () {
		Debug.Log("Load_SKILL");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_SKILL);
		
		
		for (int rows = 0 ; rows < r.rowIndex; rows ++) {
			int c = 0;
			Data_SKILL d = new Data_SKILL();
			// Nineteen columns; as in the pet-stat loader, id repeats across rows with one row per
			// level, and each id and lv pair must be unique.
			d.id = r.GetNumber(rows, c++);
			d.type = r.GetNumber(rows, c++);
			d.lv = r.GetNumber(rows, c++);
			d.useSP = r.GetNumber(rows, c++);
			d.price = r.GetNumber(rows, c++);
			d.limit_job = r.GetNumber(rows, c++);
			d.limit_lv = r.GetNumber(rows, c++);
			d.cooltime = r.GetFloat(rows, c++);
			d.duration = r.GetFloat(rows, c++);
			d.add_damage = r.GetNumber(rows, c++);
			d.add_defense = r.GetNumber(rows, c++);
			d.add_maxHp = r.GetNumber(rows, c++);
			d.add_str = r.GetNumber(rows, c++);
			d.add_con = r.GetNumber(rows, c++);
			d.add_knockback = r.GetFloat(rows, c++);
			d.add_attackSpeed = r.GetFloat(rows, c++);
			d.add_piercingChance = r.GetFloat(rows, c++);
			d.add_event_magnetic = r.GetFloat(rows, c++);
			d.add_event_super = r.GetFloat(rows, c++);
			

			if (!TABLE_SKILL.ContainsKey(d.id)) {
				TABLE_SKILL.Add(d.id, new Dictionary<int, Data_SKILL>());
			}
			TABLE_SKILL[d.id].Add(d.lv, d);
		}
	}


	void Load_PATTERN_TREE () {
		Debug.Log("Load_PATTERN_TREE");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_PATTER_TREE);
		
		
		for (int rows = 0 ; rows < r.rowIndex; rows ++) {
			Data_PATTERN_TREE d = new Data_PATTERN_TREE();
			int c = 0;
			d.id = r.GetNumber(rows, c++);
			d.stageCategoryId = r.GetNumber(rows, c++);
			d.diff_id = r.GetNumber(rows, c++);
			// Columns 3 to 6 are read as distance, gameSpeed, tree_delay and bossNpc; this read
			// sequence, not the field order of Data_PATTERN_TREE where bossNpc is declared first,
			// fixes the CSV layout. Pattern ids follow in columns 7 to 11.
			d.distance = r.GetFloat(rows, c++);
			d.gameSpeed = r.GetFloat(rows, c++);
			d.tree_delay = r.GetFloat(rows, c++);
			d.bossNpc = r.GetNumber(rows, c++);
			d.patt_id = new int[Data_PATTERN_TREE.PATTERN_COUNT];
			for (int i = 0; i < Data_PATTERN_TREE.PATTERN_COUNT; i++) {
				d.patt_id[i] = r.GetNumber(rows, c++);
			}
			
			TABLE_PATTERN_TREE.Add(d.id, d);
		}
	}


	void Load_PATTERN () {
		Debug.Log("Load_PATTERN");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_PATTER);
		
		
		for (int rows = 0 ; rows < r.rowIndex; rows ++) {
			Data_PATTERN d = new Data_PATTERN();
			int c = 0;
			d.id = r.GetNumber(rows, c++);
			d.npc = new int[Data_PATTERN.NPC_COUNT];
			// Five npc ids fill columns 1 to 5 and five warning values columns 6 to 10, so
			// warning[i] comes from column 6+i.
			for (int i = 0; i < Data_PATTERN.NPC_COUNT; i++) {
				d.npc[i] = r.GetNumber(rows, c++);
			}
			d.warning = new int[Data_PATTERN.WARNING_COUNT];
			for (int i = 0; i < Data_PATTERN.WARNING_COUNT; i++) {
				d.warning[i] = r.GetNumber(rows, c++);
			}
			
			TABLE_PATTERN.Add(d.id, d);
		}
	}



	void Load_QUEST () {
		Debug.Log("Load_QUEST");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_QUEST);
		
		
		for (int rows = 0 ; rows < r.rowIndex; rows ++) {
			int c = 0;
			Data_QUEST d = new Data_QUEST();
			d.id = r.GetNumber(rows, c++);
			d.type = r.GetNumber(rows, c++);
			// Ten integer columns; limit_questID, condition_id and reward_item are stored as plain
			// numbers with no lookup in other tables.
			d.limit_questID = r.GetNumber(rows, c++);
			d.limit_lv = r.GetNumber(rows, c++);
			d.limit_job = r.GetNumber(rows, c++);
			d.condition_id = r.GetNumber(rows, c++);
			d.condition_count = r.GetNumber(rows, c++);
			d.reward_gMoney = r.GetNumber(rows, c++);
			d.reward_cMoney = r.GetNumber(rows, c++);
			d.reward_item = r.GetNumber(rows, c++);
			
			TABLE_QUEST.Add(d.id, d);
		}

		
	}


	void Load_PET () {
		Debug.Log("Load_PET");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_PET);
		
		
		for (int rows = 0 ; rows < r.rowIndex; rows ++) {
			int c = 0;
			Data_PET d = new Data_PET();
			d.id = r.GetNumber(rows, c++);
			// hungryMin (column 1) and the two special values (columns 5 and 6) are floats, the
			// rest integers.
			d.hungryMin = r.GetFloat(rows, c++);
			d.add_hp = r.GetNumber(rows, c++);
			d.add_str = r.GetNumber(rows, c++);
			d.add_con = r.GetNumber(rows, c++);
			d.special_coolTimeDown = r.GetFloat(rows, c++);
			d.special_itemGetting = r.GetFloat(rows, c++);
			
			TABLE_PET.Add(d.id, d);
		}
	}


	void Load_PET_STAT () {
		Debug.Log("Load_PET_STAT");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_PET_STAT);
		
		
		for (int rows = 0 ; rows < r.rowIndex; rows ++) {
			int c = 0;
			Data_PET_STAT d = new Data_PET_STAT();
			d.id = r.GetNumber(rows, c++);
			d.lv = r.GetNumber(rows, c++);
			// attackSpeed at column 2 is the only float; rows group by pet id, then level, and a
			// repeated pair throws.
			d.attackSpeed = r.GetFloat(rows, c++);
			d.str = r.GetNumber(rows, c++);
			d.lvUpGMoney = r.GetNumber(rows, c++);
			
			if (!TABLE_PET_STAT.ContainsKey(d.id)) {
				TABLE_PET_STAT.Add(d.id, new Dictionary<int, Data_PET_STAT>());
			}
			TABLE_PET_STAT[d.id].Add(d.lv, d);
		}
	}



	void Load_STAGE () {
		Debug.Log("Load_STAGE");
		CsvReader r = new CsvReader ();
		r.LoadCsvFromTextAsset(TextAsset_STAGE);
		
		
		for (int rows = 0 ; rows < r.rowIndex; rows ++) {
			int c = 0;
			Data_STAGE d = new Data_STAGE();
			d.id = r.GetNumber(rows, c++);
			d.category = r.GetNumber(rows, c++);
			d.serialNum = r.GetNumber(rows, c++);
			d.bossNpcID = r.GetNumber(rows, c++);
			// Kept as the raw cell text; nothing here splits it into separate ids.
			d.nextOpenStageIDs = r.GetString(rows, c++);
			d.reward_gMoney = r.GetNumber(rows, c++);
			d.reward_cmoney = r.GetNumber(rows, c++);
			d.unlock_gMoney = r.GetNumber(rows, c++);
			d.unlock_cMoney = r.GetNumber(rows, c++);
			// Last column of the row, column 9, read as an integer.
			d.startPatternTreeID = r.GetNumber(rows, c++);
			
			TABLE_STAGE.Add(d.id, d);
		}
	}






	
	
}






public class Data_LV {
	/// <summary>
	/// One row of the level table, keyed by lv.
	/// </summary>
	public int lv;
	public int exp;
}

public class Data_STAT {
	public int lv;
	public int job;
	public int maxHp;
	public int maxSp;
	public int str;
	public int con;
	public float event_magnetic;
	public float event_super;
}


/// <summary>
/// One row of the string table; GetString returns one of the four language fields by country code.
/// </summary>
public class Data_STRING {
	public string id;
	public string korean;
	public string english;
	public string japan;
	public string china;
}


public class Data_NPC {
	public int id;
	public int type;
	public int lv;
	public int attack_type;
	public int move_type;
	public int hp;
	public int str;
	public int con;
	public float moveSpeed;
	public int dropTable;
	public float resist_knockback;
	public int exp;
}


public class Data_BOXTABLE {
	/// <summary>
	/// Arrays get this length, but Load_BOXTABLE fills only the first half of each.
	/// </summary>
	public const int ITEMID_COUNT = 10;
	public const int PERCENTAGE_COUNT = 10;

	public int id;
	public int grade;
	public int job;
	public float percentage;
	public int[] ItemID;
	public float[] ItemPercentage;
}

public class Data_DROPTABLE {
	/// <summary>
	/// Sets both the array lengths and the number of columns the drop-table loader reads for each
	/// array, so changing either value shifts every later column.
	/// </summary>
	public const int DROPITEMID_COUNT = 5;
	public const int PERCENTAGE_COUNT = 5;
	
	
	public int id;
	public int[] dropItemID;
	public float[] percentage;
}


public class Data_DROPITEM {
	/// <summary>
	/// Sets the gMoney length and how many columns are read for it before itemBox_per.
	/// </summary>
	public const int MAX_GMONEY_COUNT = 5;
	
	
	public int id;
	public int[] gMoney;
	public float itemBox_per;
	public int itemBox_grade;
	public float event_super_per;
	public float event_magnetic_per;
	public float event_coin_per;
	public float event_powerup_per;
}



public class Data_ITEM {
	public int id;
	public int type;
	public int grade;
	public int limit_lv;
	public int limit_job;
	public int price_gMoney;
	public int price_cMoney;
	public int price_sMoney;
	public int price_sell;
}


public class Data_ITEM_EQUIP {
	public int id;
	public int equiptype;
	public int useSkill;
	public float attackSpeed;
	public int add_maxHp;
	public int add_str;
	public int add_con;
	public float event_magnetic;
	public float event_super;
	public float knockback;
	public float piercingChance;
}

public class Data_ITEM_COINPACK {
	public int id;
	public int add_GMoney;
	public int add_CMoney;
}

public class Data_ITEM_PLAY {
	public int id;
	public int playType;
}

public class Data_ITEM_ENCHANT {
	public int itemType;
	public int grade;
	public float chance;
	public int price_gMoney;
	public int price_cMoney;
	public int add_con;
	public int add_str;
}

public class Data_SKILL {
	public int id;
	public int type;
	public int lv;
	public int useSP;
	public int price;
	public int limit_job;
	public int limit_lv;
	public float cooltime;
	public float duration;
	public int add_damage;
	public int add_defense;
	public int add_maxHp;
	public int add_str;
	public int add_con;
	public float add_knockback;
	public float add_attackSpeed;
	public float add_piercingChance;
	public float add_event_magnetic;
	public float add_event_super;
}


public class Data_PATTERN_TREE {
	/// <summary>
	/// Sets the patt_id length and the number of pattern columns read per row.
	/// </summary>
	public const int PATTERN_COUNT = 5;
	
	
	public int id;
	public int stageCategoryId;
	public int diff_id;
	public float distance;
	public float gameSpeed;
	public int bossNpc;
	public float tree_delay;
	public int[] patt_id;
}

public class Data_PATTERN {
	/// <summary>
	/// Each sets an array length and a column count in Load_PATTERN; changing NPC_COUNT shifts
	/// where the warning columns start.
	/// </summary>
	public const int NPC_COUNT = 5;
	public const int WARNING_COUNT = 5;
	
	public int id;
	public int[] npc;
	public int[] warning;
}



public class Data_QUEST {
	public int id;
	public int type;
	public int limit_questID;
	public int limit_lv;
	public int limit_job;
	public int condition_id;
	public int condition_count;
	public int reward_gMoney;
	public int reward_cMoney;
	public int reward_item;
}

public class Data_PET {
	public int id;
	public float hungryMin;
	public int add_hp;
	public int add_str;
	public int add_con;
	public float special_coolTimeDown;
	public float special_itemGetting;
}

public class Data_PET_STAT {
	public int id;
	public int lv;
	public float attackSpeed;
	public int str;
	public int lvUpGMoney;
}


public class Data_STAGE {
	public int id;
	public int category;
	public int serialNum;
	public int bossNpcID;
	/// <summary>
	/// Raw text from the CSV cell, not parsed into numbers.
	/// </summary>
	public string nextOpenStageIDs;
	public int reward_gMoney;
	public int reward_cmoney;
	public int unlock_gMoney;
	public int unlock_cMoney;
	public int startPatternTreeID;
}
