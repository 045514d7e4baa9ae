/*
 * Tints a boss unit's map sprites white when its stage is enabled and black otherwise; Init stores
 * the flag, then redraws.
 */
using UnityEngine;

public class UI_DLG_StartGame_Act_BossUnit : MonoBehaviour 
{
	#region Inspector Private Data
	[SerializeField] private int stageID;
	[SerializeField] private UISlicedSprite[] mapObjectList; 
	#endregion
	
	private bool _bEnable;
	
	public int StageID
	{
		get
		{ return stageID; }
	}
	
	public void Init( bool bEnable )
	{
		Debug.Log( "UI BossUnit : Init : enable = " + bEnable.ToString() );
		_bEnable = bEnable;
		UpdateUI();
	}
	
	public void UpdateUI()
	{
		foreach( UISlicedSprite unit in mapObjectList )
		{
			// Every sprite gets the same colour.
			Color c = _bEnable ? Color.white : Color.black;
			Debug.Log( "UI BossUnit : Init : enable = " + c.ToString() );
			unit.color = c;
		}
	}
}
