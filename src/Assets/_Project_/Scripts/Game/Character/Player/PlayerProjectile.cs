/*
 * Fires a weapon projectile that slides along +x each frame until it passes its range, hits an NPC
 * without piercing, or a 3-second timer runs out, and then asks its owning BattleUnit to remove
 * it. The object is reused: createSprite builds the child sprites once, and each AttackStart
 * resets the sprite tweens, hit list, distance and timer. Each NPC is hit at most once per shot,
 * keyed by its data id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerProjectile : MonoBehaviour
{
	public int				   id;
	bool					   init	 = false;
	float					   range;
	float					   curRange;
	BattleUnit				   parent;
	public PackedSprite		   spriteImg;
	bool					   _createSprite	 = false;
	/// <summary>
	/// NPC data ids already hit during the current shot; cleared on every AttackStart.
	/// </summary>
	HashSet< int >			   hitNPCList	 = new HashSet< int >();
	Vector3					   initScale		 = Vector3.one;
	List< PackedSprite >	   imgSprite		 = new List< PackedSprite >();

	void					   Awake()
	{
		// Root scale captured once, later used as the target scale for each child sprite's grow
		// tween.
		initScale	 = this.transform.localScale;
	}

	/// <summary>
	/// Runs once per object because of the flag: adds one copy of spriteImg under each child
	/// transform. Call it before AttackStart, or imgSprite stays empty and nothing animates.
	/// </summary>
	public void	   createSprite()
	{
		if ( _createSprite )
			return;
		_createSprite	 = true;

		for ( int i = 0; i < this.transform.childCount; i++ )
		{
			GameObject obj	 = Instantiate( spriteImg.gameObject ) as GameObject;
			obj.transform.parent		 = this.transform.GetChild( i );
			obj.transform.localPosition		 = Vector3.zero;
			imgSprite.Add( obj.GetComponent< PackedSprite >() );
		}
	}

	void	   Start()
	{
	}

	void	   Update()
	{
		if ( !init )
			return;

		Vector3 pos	 = this.transform.position;

		// Speed is 10 units per second times the game speed, so a gameSpeed of 0 freezes the shot
		// and its distance count.
		float	delta	 = Time.deltaTime * 10.0f * GameManager.instance.gameSpeed;
		pos.x	+= delta;
		curRange	+= delta;

		this.transform.position	 = pos;

		// With no parent set, nothing ends the flight here and only a hit or the timer can remove
		// it.
		if ( curRange > range && null != parent )
			parent.destroyProjectile( this.gameObject, id );
	}

	public void	   AttackStart( BattleUnit _parent, int _weaponID, float _range )
	{
		foreach ( PackedSprite sprite in imgSprite )
		{
			// Clears tweens left over from a previous use so the fade and scale below start fresh.
			ITweenUtils.RemoveAllTweening( sprite.gameObject, true );

			sprite.renderer.material.color		 = new Color( 0.5f, 0.5f, 0.5f, 0.0f );
			iTween.ColorTo( sprite.gameObject, new Color( 0.5f, 0.5f, 0.5f, 1.0f ), 0.3f );


			sprite.transform.localScale		 = Vector3.zero;
			iTween.ScaleTo( sprite.gameObject, initScale, 0.5f );


			sprite.PlayAnim( _weaponID.ToString() );
		}

		hitNPCList.Clear();

		parent	 = _parent;
		range	 = _range;
		curRange	 = 0.0f;
		init		 = true;

		// The coroutine is started by name, so stopping it by name first cancels the previous
		// shot's timer on a reused projectile.
		StopCoroutine( "timeout" );
		StartCoroutine( "timeout" );
	}

	IEnumerator			   timeout()
	{
		yield return new WaitForSeconds( 3.0f );

		if ( null != parent )
			parent.destroyProjectile( this.gameObject, id );
	}

	void	   OnTriggerEnter( Collider col )
	{
		if ( col.gameObject.tag == "NPC" )
		{
			int npcID	 = 0;
			// A tagged object with neither NPC nor BossNPC keeps id 0, so such objects share one
			// hit slot.
			if ( null != col.gameObject.GetComponent< NPC >() )
				npcID	 = col.gameObject.GetComponent< NPC >().npcData.id;
			else if ( null != col.gameObject.GetComponent< BossNPC >() )
				npcID	 = col.gameObject.GetComponent< BossNPC >().npcData.id;

			if ( hitNPCList.Contains( npcID ) )
				return;


			hitNPCList.Add( npcID );
			GameManager.player.OnNPCHit( col.gameObject, 0 );

			float rand = Random.Range( 0.0f, 1.0f );
			// A roll below the piercing chance lets the shot continue; for example a chance of
			// 0.25 passes through about one hit in four.
			if ( rand < PlayerData.curCharacter.stat_piercingChance )
				return;

			DestroyProjectile();
		}
	}

	public void	   DestroyProjectile()
	{
		if ( null != parent )
			parent.destroyProjectile( this.gameObject, id );
	}
}
