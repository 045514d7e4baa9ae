// 열린 스테이지 (저장됨)
public class StageData
{
    public int index;
    public int categoryNum;
    public int serialNum;
    public bool isClear;
}
