/*
 * Polls touches every 0.2 seconds while the game is playing and moves the player up or down when a
 * touch ray hits the up or down collider. nTouch remembers the held direction (0 none, 1 up, 2
 * down). It gives that button priority, so a second finger on the other button is ignored until
 * the first one lifts. OnMoveKeyUp and OnMoveKeyDown move the player at once and restart the
 * polling loop.
 */
using UnityEngine;
using System.Collections;

public class UI_MoveKeyEvent : MonoBehaviour
{
	public Camera uiCamera;
	public BoxCollider moveUpCollider;
	public BoxCollider moveDownCollider;

	int nTouch;
	void	   Start()
	{
		StartCoroutine( checkTouch() );
	}

	IEnumerator		   checkTouch()
	{
		yield return new WaitForSeconds( 0.1f );

		while ( true )
		{
			// Outside play, the loop only checks again once a second.
			while ( !GameManager.instance.isPlaying )
				yield return new WaitForSeconds( 1.0f );

			yield return new WaitForSeconds( 0.2f );

			if ( nTouch == 0 )
				CheckTouch_0();
			else
			if ( nTouch == 1 )
				CheckTouch_1();
			else
			if ( nTouch == 2 )
				CheckTouch_2();
		}
	}

	void	   CheckTouch_0()
	{
		foreach ( Touch touch in Input.touches )
		{
			Ray r				 = uiCamera.ScreenPointToRay( touch.position );
			RaycastHit hitInfo;


			// Up is tested before down for each touch, and the first touch hitting either one
			// settles the choice for this poll.
			if ( moveUpCollider.Raycast( r, out hitInfo, 1000.0f ) )
			{
				GameManager.player.MoveUp();
				if ( nTouch == 0 )
					nTouch	 = 1;
				break;
			}

			if ( moveDownCollider.Raycast( r, out hitInfo, 1000.0f ) )
			{
				GameManager.player.MoveDown();
				if ( nTouch == 0 )
					nTouch	 = 2;
				break;
			}
		}
	}

	void	   CheckTouch_1()
	{
		foreach ( Touch touch in Input.touches )
		{
			Ray r				 = uiCamera.ScreenPointToRay( touch.position );
			RaycastHit hitInfo;


			if ( moveUpCollider.Raycast( r, out hitInfo, 1000.0f ) )
			{
				GameManager.player.MoveUp();
				return;
			}
		}

		// No touch on up means up was released, so the state resets and a down touch, if any,
		// takes over.
		nTouch	 = 0;
		foreach ( Touch touch in Input.touches )
		{
			Ray r				 = uiCamera.ScreenPointToRay( touch.position );
			RaycastHit hitInfo;

			if ( moveDownCollider.Raycast( r, out hitInfo, 1000.0f ) )
			{
				GameManager.player.MoveDown();
				nTouch	 = 2;
			}
		}
	}

	void	   CheckTouch_2()
	{
		foreach ( Touch touch in Input.touches )
		{
			Ray r				 = uiCamera.ScreenPointToRay( touch.position );
			RaycastHit hitInfo;

			if ( moveDownCollider.Raycast( r, out hitInfo, 1000.0f ) )
			{
				GameManager.player.MoveDown();
				return;
			}
		}

		// Mirror of CheckTouch_1: down lost its touch, so an up touch may now take over.
		nTouch	 = 0;
		foreach ( Touch touch in Input.touches )
		{
			Ray r				 = uiCamera.ScreenPointToRay( touch.position );
			RaycastHit hitInfo;

			if ( moveUpCollider.Raycast( r, out hitInfo, 1000.0f ) )
			{
				GameManager.player.MoveUp();
				nTouch	 = 1;
			}
		}
	}

	public void	   OnMoveKeyDown()
	{
		GameManager.player.MoveDown();
		nTouch	 = 2;

		// Restarting the loop delays the next poll by about 0.3 seconds (0.1 initial plus 0.2), so
		// the key press is not repeated at once.
		StopAllCoroutines();
		StartCoroutine( checkTouch() );
	}

	public void	   OnMoveKeyUp()
	{
		GameManager.player.MoveUp();
		nTouch	 = 1;

		StopAllCoroutines();
		StartCoroutine( checkTouch() );
	}
}
