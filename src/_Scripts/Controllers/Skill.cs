// a learnt skill (saved)
public class Skill
{
	public int id;
	public int lv;
}
