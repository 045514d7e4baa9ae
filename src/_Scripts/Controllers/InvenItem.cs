// an item in the inventory (saved)
public class InvenItem
{
	public int id;
	public int cnt;
	public int enchantCnt;
}
