// 배운 스킬 (저장됨)
public class Skill
{
    public int id;
    public int lv;
}
