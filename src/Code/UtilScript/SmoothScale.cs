/*
 * Eases localScale toward target, which starts as the scale at Awake, so nothing changes until
 * target is set.
 */
using UnityEngine;

// scales toward target each frame
public class SmoothScale : MonoBehaviour {

	public Vector3 target;

	void Awake() {
		target = transform.localScale;
	}

	void Update() {
		transform.localScale = Vector3.Lerp(transform.localScale, target, Time.deltaTime * 10f);
	}
}
