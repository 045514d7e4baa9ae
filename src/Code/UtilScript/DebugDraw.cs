/*
 * Marks a spot in the editor with an icon gizmo and removes itself once the game plays; its static
 * helper draws an X around a transform.
 */
using UnityEngine;

[AddComponentMenu("Game/Util/Render/DebugDraw")]
[ExecuteInEditMode]
public class DebugDraw : MonoBehaviour {

	public Color color;
	public string icon;


	void Start () {
	
	}

	void Update () {	
		if( Application.isPlaying ) {
			Destroy( this );
		}
	}

	/// <summary>
	/// len is half the X's width: at (2,3) with len 1 the lines run from (1,4) to (3,2) and from
	/// (1,2) to (3,4), with z set to 0.
	/// </summary>
	public static void DebugDrawPos( Transform tran, Color color , float len ) {
		Vector3 v1 = new Vector3( tran.position.x - len , tran.position.y + len, 0 );
		Vector3 v2 = new Vector3( tran.position.x + len , tran.position.y - len, 0 );
		Debug.DrawLine( v1, v2, color );
		
		Vector3 v3 = new Vector3( tran.position.x - len , tran.position.y - len, 0 );
		Vector3 v4 = new Vector3( tran.position.x + len , tran.position.y + len, 0 );
		Debug.DrawLine( v3, v4, color );
	}

	public void OnDrawGizmos() {
		Gizmos.DrawIcon( transform.position, icon );
	}

}
