/*
 * Starts all child projectiles at once, then for two real-time seconds keeps them active during
 * each checkDelay wait and briefly deactivates them after each wait, clearing their hit lists each
 * time. All are left deactivated at the end.
 */
using UnityEngine;
using System.Collections;

public class Skill1011 : MonoBehaviour
{
	PlayerProjectile_Skill[] skillList;
	public float			 checkDelay	 = 0.1f;

	void Awake()
	{
		skillList	 = GetComponentsInChildren< PlayerProjectile_Skill >();
	}

	public IEnumerator AttackStart( int skillID )
	{
		foreach ( PlayerProjectile_Skill skill in skillList )
		{
			skill.gameObject.SetActiveRecursively( true );
			skill.AttackStart( skillID );
			iTween.ScaleFrom( skill.gameObject, new Vector3( 10, 3, 0 ), 0.3f );
		}

		// Measured in unscaled real time, unlike the scaled WaitForSeconds wait inside the loop.
		float endTime	 = Time.realtimeSinceStartup + 2.0f;
		while ( true )
		{
			if ( endTime < Time.realtimeSinceStartup )
				break;

			foreach ( PlayerProjectile_Skill skill in skillList )
				skill.gameObject.SetActiveRecursively( true );
			yield return new WaitForSeconds( checkDelay );
			foreach ( PlayerProjectile_Skill skill in skillList )
			{
				skill.ClearHitList();
				skill.gameObject.SetActiveRecursively( false );
			}
		}

		foreach ( PlayerProjectile_Skill skill in skillList )
			skill.gameObject.SetActiveRecursively( false );
	}
}
