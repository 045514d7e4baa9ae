/*
 * Two helpers over an object's direct children: one sets each child active or inactive, the other
 * detaches and destroys each.
 */
using UnityEngine;

public static class TransformUtils {

	public static void SetActivateChild(GameObject obj, bool active) {
		Transform t = obj.transform;
		for (int i = 0; i < t.childCount; i++) {
			t.GetChild(i).gameObject.SetActive(active);
		}
	}

	// detached first, so the parent is empty at once
	public static void RemoveAllChild(GameObject obj) {
		Transform t = obj.transform;
		// The loop counts down because each detach shifts the indices of the remaining children.
		for (int i = t.childCount - 1; i >= 0; i--) {
			Transform child = t.GetChild(i);
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}
}
