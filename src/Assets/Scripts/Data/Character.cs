/*
 * Holds one playable character's progress, equipment slots and derived combat stats, and
 * recomputes those stats from the data tables. CalcStat loads base values for the job and level
 * from TABLE_STAT and resets the additive stats. It then stacks passive skill bonuses, each
 * equipped item with its enchant level, and the current pet, in that order. lv is an input to
 * CalcStat, so a change to exp reaches the stats only after CalcLV updates lv and CalcStat runs
 * again.
 */
using UnityEngine;

public class Character
{

	public bool locked;
	public string name = string.Empty;
	public int job;
	public int exp;
	public int lv;

	private int _stat_maxHp;
	private int _stat_maxSp;
	private int _stat_str;
	private int _stat_con;
	private float _stat_event_magnetic = 4.0f;	// 자석
	private float _stat_event_super = 4.0f;		// 슈퍼버서크
	private float _stat_attackRange;
	private float _stat_attackSpeed = 1.5f;
	private float _stat_knockback = 0.0f;
	private float _stat_piercingChance = 0.0f;
	private int _stat_add_damage;
	private int _stat_add_defense;

	public int slot_weapon;
	public int slot_body;
	public int slot_head;
	public int slot_glove;
	public int slot_shose; // 신발
	public int slot_ring;
	public int slot_amulet;

	public int bestScore;

	public int stat_maxHp 
	{
		get {
			return _stat_maxHp;
		}
	}

	public int stat_maxSp 
	{
		get {
			return _stat_maxSp;
		}
	}

	public int stat_str 
	{
		get {
			return _stat_str;
		}
	}

	public int stat_con 
	{
		get {
			return _stat_con;
		}
	}

	public float stat_event_magnetic 
	{
		get {
			return _stat_event_magnetic;
		}
	}

	public float stat_event_super 
	{
		get {
			return _stat_event_super;
		}
	}
	
	public float stat_attackRange 
	{
		get {
			return _stat_attackRange;
		}
	}

	public float stat_attackSpeed 
	{
		get {
			return _stat_attackSpeed;
		}
	}

	public float stat_knockback 
	{
		get {
			return _stat_knockback;
		}
	}

	public float stat_piercingChance 
	{
		get {
			return _stat_piercingChance;
		}
	}

	public int stat_add_damage 
	{
		get {
			return _stat_add_damage;
		}
	}

	public int stat_add_defense 
	{
		get {
			return _stat_add_defense;
		}
	}

	/// <summary>
	/// Takes the first entry, in TABLE_LV.Values enumeration order, whose exp exceeds the
	/// character's exp, and sets lv one below it. With lv 1 at 0, lv 2 at 100 and lv 3 at 250, exp
	/// 120 gives lv 2. If no entry exceeds exp, lv keeps its old value.
	/// </summary>
	public void CalcLV() {
		foreach(var lvData in DataManager.TABLE_LV.Values) {
			if(lvData.exp > exp) {
				lv = lvData.lv-1;
				break;
			}
		}
	}

	public void CalcStat() {

		// If there is no row for this job and level, the method returns before touching any stat
		// and the previous results stay in place; each check logs the level value.
		if(!DataManager.TABLE_STAT.ContainsKey(job)) {
			Debug.LogError("CalcStat JOB ERROR : " + lv);
			return;
		}	
		if(!DataManager.TABLE_STAT[job].ContainsKey(lv)) {
			Debug.LogError("CalcStat JOB ERROR : " + lv);
			return;
		}


		Data_STAT statData = DataManager.TABLE_STAT[job][lv];
		_stat_con = statData.con;
		_stat_maxHp = statData.maxHp;
		_stat_maxSp = statData.maxSp;
		_stat_str = statData.str;
		_stat_event_magnetic = statData.event_magnetic;   // 자석
		_stat_event_super = statData.event_super;    //슈퍼버서크

		// Default
		_stat_attackSpeed = 0.3f;
		_stat_knockback = 0.0f;
		_stat_piercingChance = 0.0f;
		_stat_add_damage = 0;
		_stat_add_defense = 0;

		// Bonuses are added after the reset above, so repeated CalcStat calls do not pile them up.
		CalcPassive();
	
		// Slots are applied in this order. attackSpeed is replaced rather than added, so the last
		// of these items with a positive attackSpeed decides its value.
		addStatFromItem(slot_weapon);
		addStatFromItem(slot_body);
		addStatFromItem(slot_glove);
		addStatFromItem(slot_head);
		addStatFromItem(slot_shose);
		addStatFromItem(slot_amulet);
		addStatFromItem(slot_ring);

		// The pet bonus comes from the globally selected pet, not from anything stored on this
		// character.
		addStatFromPet(PlayerData.petSystem.GetCurPetData());
	}

	private void addStatFromItem(int itemID)
	{
		// An empty slot or an id unknown to TABLE_ITEM adds nothing. The item must also be in the
		// inventory under its id as a string.
		if(!DataManager.TABLE_ITEM.ContainsKey(itemID)) {
			return;
		}
		Data_ITEM_EQUIP equipData = DataManager.TABLE_ITEM_EQUIP[itemID];
		if(equipData == null) {
			return;
		}

		Data_ITEM itemData = DataManager.TABLE_ITEM[itemID];
		if(itemData == null) {
			return;
		}

		InvenItem invenData = PlayerData.inventory.GetItem(itemID.ToString());
		if(invenData == null) {
			Debug.LogError("addStatFromItem Error item : " + itemID + " is not have inventory");
			return;
		}

		// 강화
		if(DataManager.TABLE_ITEM_ENCHANT.ContainsKey(equipData.equiptype)) {
			if(DataManager.TABLE_ITEM_ENCHANT[equipData.equiptype].ContainsKey(invenData.enchantCnt)) {
				Data_ITEM_ENCHANT enchantStat = DataManager.TABLE_ITEM_ENCHANT[equipData.equiptype][invenData.enchantCnt];
				_stat_con += enchantStat.add_con;
				_stat_str += enchantStat.add_str;
			}
		}

		if (equipData.attackSpeed > 0) {
			_stat_attackSpeed = equipData.attackSpeed;
		}
		if (equipData.knockback > 0) {
			_stat_knockback += equipData.knockback;
		}
		if(equipData.piercingChance > 0) {
			_stat_piercingChance += equipData.piercingChance;
		}
		// These flat bonuses are added whatever their sign, while knockback and piercing chance
		// above are added only when positive.
		_stat_con += equipData.add_con;
		_stat_str += equipData.add_str;
		_stat_maxHp += equipData.add_maxHp;
		_stat_event_magnetic += equipData.event_magnetic;   // 자석
		_stat_event_super += equipData.event_super;    //슈퍼버서크
	}


	private void addStatFromPet(Data_PET petData) {
		if(petData == null) {
			return;
		}

		_stat_maxHp += petData.add_hp;
		_stat_con += petData.add_con;
		_stat_str += petData.add_str;
	}

	private void CalcPassive() {
		// Skills are read from PlayerData's current character, not from this instance, and only
		// skills whose data row has the passive type count.
		foreach(Skill skill in PlayerData.curCharacter.skillSystem.skillList.Values)
		{
			Data_SKILL skillinfo = PlayerData.curCharacter.skillSystem.GetSkillData(skill.id, skill.lv);
			if (skillinfo == null) continue;
			
			if (skillinfo.type != (int) SkillSystem.TYPE_SKILL.PASSIVE)
				continue;
			
			if (skillinfo.add_str != 0)
				_stat_str += skillinfo.add_str;
			if (skillinfo.add_con != 0)
				_stat_con += skillinfo.add_con;
			if (skillinfo.add_damage != 0)
				_stat_add_damage += skillinfo.add_damage;
			if (skillinfo.add_defense != 0)
				_stat_add_defense += skillinfo.add_defense;
			if (skillinfo.add_knockback != 0)
				_stat_knockback += skillinfo.add_knockback;
			if (skillinfo.add_piercingChance != 0)
				_stat_piercingChance += skillinfo.add_piercingChance;
			if (skillinfo.add_maxHp != 0)
				_stat_maxHp += skillinfo.add_maxHp;
			if (skillinfo.add_event_magnetic != 0)
				_stat_event_magnetic += skillinfo.add_event_magnetic;
			if (skillinfo.add_event_super != 0)
				_stat_event_super += skillinfo.add_event_super;
		}
	}

	/// <summary>
	/// Only the weapon, body, ring and amulet slots are assigned here, and the stats are not
	/// recalculated.
	/// </summary>
	public void Equip(int itemID)
	{
		// inventory 에 아이템이 있는지 체크
		InvenItem itemData = PlayerData.inventory.GetItem(itemID.ToString());
		if(itemData == null) {
			Debug.LogError("PlayerCharacter Equip Error item is not exist in inventory");
			return;
		}
		if(!DataManager.TABLE_ITEM.ContainsKey(itemData.id)) {
			Debug.LogError("PlayerCharacter Equip Error item is not exist in DataTable : id " + itemData.id);
			return;
		}

		// 슬롯에 장비 넣기
		Data_ITEM_EQUIP equipData = DataManager.TABLE_ITEM_EQUIP[itemID];
		if(equipData.equiptype == (int)EQUIP_TYPE.WEAPON) {
			slot_weapon = itemID;
		} else if(equipData.equiptype == (int)EQUIP_TYPE.BODY) {
			slot_body = itemID;
		} else if(equipData.equiptype == (int)EQUIP_TYPE.RING) {
			slot_ring = itemID;
		} else if(equipData.equiptype == (int)EQUIP_TYPE.AMULET) {
			slot_amulet = itemID;
		}
	}

	public bool IsEquip(int itemID)
	{
		if(slot_weapon == itemID || slot_body == itemID ||
		   slot_ring == itemID || slot_amulet == itemID) {
			return true;
		}	

		return false;
	}

	public QuestSystem quest = new QuestSystem();
	public SkillSystem skillSystem = new SkillSystem();
	public InventorySystem inventory = new InventorySystem();

}
