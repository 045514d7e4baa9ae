/*
 * Fires one level variant of a skill: lvList is indexed by skillLV - 1, so skillLV must run from 1
 * to lvList.Length. The chosen object is activated at the player's projectile start point and
 * receives AttackStart with skillID.
 */
using UnityEngine;

public class PlayerSkillObject : MonoBehaviour
{
	public int		   skillID;
	public GameObject[] lvList;

	public void		   Shot( int skillLV )
	{
		lvList[ skillLV - 1 ].active	 = true;
		lvList[ skillLV - 1 ].transform.parent	 = this.transform;

		lvList[ skillLV - 1 ].transform.position	 = GameManager.player.projectileStartPos.position;

		lvList[ skillLV - 1 ].SendMessage( "AttackStart", skillID );
	}
}
