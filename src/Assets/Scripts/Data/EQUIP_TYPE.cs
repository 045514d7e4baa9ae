// ITEM_EQUIP's equiptype
public enum EQUIP_TYPE
{
	WEAPON = 1,
	BODY = 3,
	RING = 6,
	AMULET = 7,
}
