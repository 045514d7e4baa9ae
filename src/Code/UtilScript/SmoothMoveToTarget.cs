using UnityEngine;

// moves toward the target, covering about deltaTime / time of the way each frame
public class SmoothMoveToTarget : MonoBehaviour {

	public Transform target;
	public float time = 0.1f;

	void Update() {
		if (null == target) {
			return;
		}
		transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime / time);
	}
}
