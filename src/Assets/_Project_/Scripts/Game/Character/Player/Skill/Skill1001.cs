/*
 * Starts each child projectile one at a time, each shrinking from a stretched scale, with interval
 * seconds between starts.
 */
using UnityEngine;
using System.Collections;

public class Skill1001 : MonoBehaviour
{
	PlayerProjectile_Skill[] skillList;
	public float			 interval	 = 0.1f;

	void Awake()
	{
		// Cached once in Awake, so children added later are never fired.
		skillList	 = GetComponentsInChildren< PlayerProjectile_Skill >();
	}

	public IEnumerator AttackStart( int skillID )
	{
		foreach ( PlayerProjectile_Skill skill in skillList )
		{
			skill.AttackStart( skillID );
			iTween.ScaleFrom( skill.gameObject, new Vector3( 10, 3, 0 ), 0.3f );
			yield return new WaitForSeconds( interval );
		}
	}
}
