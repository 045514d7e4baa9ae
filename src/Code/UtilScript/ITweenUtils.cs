/*
 * Destroys iTween components on an object, and also on its descendants when withChildren is true.
 */
using UnityEngine;

public static class ITweenUtils {

	public static void RemoveAllTweening(GameObject obj, bool withChildren) {
		foreach (iTween tween in obj.GetComponentsInChildren<iTween>()) {
			if (withChildren || tween.gameObject == obj) {
				Object.Destroy(tween);
			}
		}
	}
}
