/*
 * Marks each boss unit in this act as cleared or not by asking the player's stage system about
 * that unit's stage.
 */
using UnityEngine;

public class UI_DLG_StartGame_Act : MonoBehaviour 
{
	#region Inspector Private Data
	[SerializeField] private int stageCategory;
	[SerializeField] private UI_DLG_StartGame_Act_BossUnit[] bossUnitList;
	#endregion
	
	public int StageCategory
	{
		get
		{ return stageCategory; }
	}
	
	public void Init()
	{
		foreach( UI_DLG_StartGame_Act_BossUnit unit in bossUnitList )
		{
			unit.Init( PlayerData._stageSystem.IsClearStage( unit.StageID ) );	
		}
	}

}
