// an opened stage (saved)
public class StageData
{
	public int index;
	public int categoryNum;
	public int serialNum;
	public bool isClear;
}
