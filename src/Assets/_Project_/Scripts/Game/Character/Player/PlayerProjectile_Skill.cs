/*
 * Moves a skill projectile along +x at moveSpeed and calls the player hit handler for each NPC it
 * touches. It ends by deactivating itself, either after travelling range or after destroyDuration
 * seconds. A later AttackStart reactivates and reuses it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerProjectile_Skill : MonoBehaviour
{
	bool					   init	 = false;
	float					   curRange;
	int						   skillID;

	public float			   destroyDuration;


	public float			   range;

	bool					   _createSprite	 = false;

	public float			   moveSpeed	 = 20.0f;
	/// <summary>
	/// When false, the hit list is not consulted, so the same NPC can be hit again each time it
	/// enters the trigger.
	/// </summary>
	public bool				   checkOverap	 = true;

	HashSet< int >			   hitNPCList	 = new HashSet< int >();
	Vector3					   initLocalPos	 = Vector3.zero;

	public  void	   ClearHitList()
	{
		hitNPCList.Clear();
	}

	void	   Awake()
	{
		initLocalPos	 = this.transform.localPosition;
	}

	public void	   createSprite()
	{
		if ( _createSprite )
			return;
		_createSprite	 = true;
	}

	void	   Update()
	{
		if ( !init )
			return;

		Vector3 pos	 = this.transform.position;

		// Unlike the weapon projectile, this speed is not scaled by the game speed.
		float	delta	 = Time.deltaTime * moveSpeed;
		pos.x	+= delta;
		curRange	+= delta;

		this.transform.position	 = pos;

		if ( curRange > range )
			DestroyProjectile();
	}

	public void	   AttackStart( int _skillID )
	{
		this.gameObject.SetActiveRecursively( true );

		// Only skill 1001 is returned to the local position recorded in Awake before flying.
		if ( 1001 == _skillID )
			this.transform.localPosition	 = initLocalPos;

		hitNPCList.Clear();

		skillID	 = _skillID;
		curRange	 = 0.0f;
		init		 = true;

		// A destroyDuration of zero or less starts no timer, leaving range as the only limit.
		if ( destroyDuration > 0.0f )
		{
			StopCoroutine( "timeOut" );
			StartCoroutine( "timeOut" );
		}
	}

	IEnumerator	   timeOut()
	{
		yield return new WaitForSeconds( destroyDuration );

		DestroyProjectile();
	}


	void	   OnTriggerEnter( Collider col )
	{
		if ( col.gameObject.tag == "NPC" )
		{
			int npcHash	 = 0;
			if ( null != col.gameObject.GetComponent< NPC >() )
				npcHash	 = col.gameObject.GetComponent< NPC >().GetHashCode();
			else if ( null != col.gameObject.GetComponent< BossNPC >() )
				npcHash	 = col.gameObject.GetComponent< BossNPC >().GetHashCode();
			
			if ( checkOverap )
			{
				if ( hitNPCList.Contains( npcHash ) )
					return;
			}

			hitNPCList.Add( npcHash );
			GameManager.player.OnNPCHit( col.gameObject, skillID );
		}
	}

	public void	   DestroyProjectile()
	{
		this.gameObject.SetActiveRecursively( false );
	}
}
