using UnityEngine;

/// <summary>
/// Destroys its whole GameObject in Start, so the object lasts only until its first active frame.
/// </summary>
public class DestroyAtStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Destroy ( gameObject );
	}
	

}
