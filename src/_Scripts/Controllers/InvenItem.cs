// 인벤토리의 아이템 (저장됨)
public class InvenItem
{
    public int id;
    public int cnt;
    public int enchantCnt;
}
